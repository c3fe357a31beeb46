// The device stand-in: boots the app from its launcher activity, prints what the app hands to
// the device, and reads a person's commands from standard input.
using System;
using Android.App;
using Android.Widget;

Host.Output = line => Console.WriteLine ("> " + line);
Console.WriteLine ("commands: screen, tap NAME, set NAME VALUE, back, wait SECONDS, offline, online, quit");
Run (Host.Launch);
string command;
while (Host.TopActivity != null && (command = Console.ReadLine ()) != null) {
	var words = command.Trim ().Split (' ', StringSplitOptions.RemoveEmptyEntries);
	if (words.Length == 0)
		continue;
	switch (words [0]) {
	case "screen":
		Run (Host.Looper.Settle);
		foreach (var line in Host.Screen ())
			Console.WriteLine (line);
		break;
	case "tap" when words.Length == 2:
		Run (() => { if (!Host.Tap (words [1])) Console.WriteLine ("no visible view " + words [1]); });
		break;
	case "set" when words.Length == 3 && Host.Find (words [1]) is SeekBar bar:
		Run (() => { bar.Progress = int.Parse (words [2]); Host.Looper.Settle (); });
		break;
	case "back":
		Run (Host.Back);
		break;
	case "wait" when words.Length == 2:
		Run (() => Host.Looper.Pump ((int) (double.Parse (words [1]) * 1000)));
		break;
	case "offline":
	case "online":
		Host.Connected = words [0] == "online";
		break;
	case "quit":
		Run (Host.Stop);
		return;
	default:
		Console.WriteLine ("unknown command: " + command);
		break;
	}
}

static void Run (Action action)
{
	try {
		action ();
	} catch (Exception e) {
		Console.WriteLine ("app error: " + e);
	}
}
