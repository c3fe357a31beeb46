// Stand-in for the Android device runtime: starts the app's launcher activity, keeps the activity
// and window stacks, delivers lifecycle calls, Back and taps, and records what the app hands to
// the device (intents, sounds, ads, purchase screens) in Printed.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;

namespace Android.App
{
	public static class Host
	{
		public static string DataDir = Path.Combine (AppContext.BaseDirectory, "data");
		public static bool Connected = true;
		public static readonly List<string> Printed = new List<string> ();
		public static Action<string> Output = line => { };
		public static readonly Looper Looper = new Looper ();
		public static Assembly App { get; private set; }
		internal static readonly List<Activity> Activities = new List<Activity> ();
		internal static readonly List<Window> Windows = new List<Window> ();

		public static void Print (string line)
		{
			lock (Printed)
				Printed.Add (line);
			Output (line);
		}

		public static Activity TopActivity => Activities.LastOrDefault (a => !a.IsFinishing);
		public static Window TopWindow => Windows.LastOrDefault ();

		/// Boots the app as Android does: its activity marked MainLauncher is started.
		public static void Launch ()
		{
			Looper.Prepare ();
			Activities.Clear ();
			Windows.Clear ();
			App ??= Directory.GetFiles (AppContext.BaseDirectory, "*.dll").Select (f => Path.GetFileNameWithoutExtension (f))
				.Where (n => !n.StartsWith ("System") && !n.StartsWith ("Microsoft") && !n.StartsWith ("xunit"))
				.Select (n => { try { return Assembly.Load (n); } catch { return null; } })
				.First (a => a != null && LauncherIn (a) != null);
			Application.Context = new Application ();
			Application.Context.StartActivity (new Intent (Application.Context, LauncherIn (App)));
			Looper.Settle ();
		}

		static Type LauncherIn (Assembly a)
		{
			try {
				return a.GetTypes ().FirstOrDefault (t => t.GetCustomAttribute<ActivityAttribute> ()?.MainLauncher == true);
			} catch (ReflectionTypeLoadException) {
				return null;
			}
		}

		/// Stops the app: every activity is paused, stopped and destroyed.
		public static void Stop ()
		{
			foreach (var a in Activities.ToArray ().Reverse ())
				a.Finish ();
			Looper.Settle ();
		}

		internal static void Open (Intent intent)
		{
			var previous = TopActivity;
			previous?.Pause ();
			var activity = (Activity) Activator.CreateInstance (intent.Component);
			activity.Intent = intent;
			Activities.Add (activity);
			Windows.Add (activity.Window);
			activity.Create ();
			activity.Resume ();
			if (previous != null) {
				previous.Stop ();
				if (previous.GetType ().GetCustomAttribute<ActivityAttribute> ()?.NoHistory == true)
					previous.Finish ();
			}
		}

		internal static void Close (Activity activity)
		{
			bool wasTop = activity == Activities.LastOrDefault ();
			if (wasTop)
				activity.Pause ();
			if (activity.State != "stopped")
				activity.Stop ();
			activity.Destroy ();
			Activities.Remove (activity);
			Windows.RemoveAll (w => w.Owner == activity);
			if (wasTop && Activities.Count > 0)
				Activities.Last ().Resume ();
			if (Activities.Count == 0)
				Print ("app closed");
		}

		/// Back: cancels the top dialog, else the top activity's OnBackPressed.
		public static void Back ()
		{
			if (TopWindow?.Dialog != null)
				TopWindow.Dialog.Cancel ();
			else
				TopActivity?.OnBackPressed ();
			Looper.Settle ();
		}

		/// Clicks the visible view with that id name (or number) in the top window.
		public static bool Tap (string name)
		{
			var view = Find (name);
			if (view == null)
				return false;
			view.PerformClick ();
			Looper.Settle ();
			return true;
		}

		public static View Find (string name) => TopWindow == null ? null
			: Walk (TopWindow.DecorView).FirstOrDefault (v => v.IsShown && IdName (v.Id) == name);

		public static IEnumerable<View> Walk (View view)
		{
			yield return view;
			if (view is ViewGroup group)
				foreach (var child in group.Children.ToArray ())
					foreach (var v in Walk (child))
						yield return v;
		}

		static readonly Dictionary<int, string> frameworkIds = new Dictionary<int, string> {
			[AlertDialog.TitleId] = "alertTitle", [AlertDialog.MessageId] = "message", [AlertDialog.Button1] = "button1", [AlertDialog.Button2] = "button2" };

		public static string IdName (int id) => id == View.NoId ? null
			: frameworkIds.TryGetValue (id, out var name) ? name : Android.Content.Res.Resources.EntryName (id) ?? id.ToString ();

		/// The top window's visible views: id name, widget, text.
		public static IEnumerable<string> Screen ()
		{
			var top = TopWindow;
			if (top == null)
				yield break;
			yield return top.Dialog != null ? "[dialog]" : "[" + top.Owner.GetType ().Name + "]";
			foreach (var v in Walk (top.DecorView).Where (v => v.IsShown && v.Id != View.NoId || v is TextView t && t.IsShown && !string.IsNullOrEmpty (t.Text)))
				yield return "  " + v.Describe ();
		}
	}
}
