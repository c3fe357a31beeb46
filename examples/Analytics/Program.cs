// The host's part of the analytics binding: init, a session with events and user data, and what
// the agent's Java side (the stand-in) received.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Com.Talvivik.Android;
using Talvivik.Analytics;

var context = new Application ();
TalvivikAgent.Init (context, "EXAMPLE-KEY");
// The handler is attached before OnStartSession is called, so a start raised by that call reaches
// it.
TalvivikAgent.SessionStarted += (sender, e) => Console.WriteLine ("session started: " + TalvivikAgent.SessionId);
TalvivikAgent.OnStartSession (context);

var parameters = new Dictionary<string, string> { ["level"] = "3" };
// Each LogEvent form returns a TalvivikEventRecordStatus, printed here by name: plain, with
// parameters, timed, and syndication.
Console.WriteLine ("plain: " + TalvivikAgent.LogEvent ("opened").Name ());
Console.WriteLine ("with parameters: " + TalvivikAgent.LogEvent ("level_done", parameters).Name ());
Console.WriteLine ("timed: " + TalvivikAgent.LogEvent ("playing", true).Name ());
// Closes the timed event begun just above, matched by its name.
TalvivikAgent.EndTimedEvent ("playing");
Console.WriteLine ("syndication: " + TalvivikAgent.LogEvent (TalvivikSyndicationEventName.Share, "post-7", parameters).Name ());

// The user data is set while the session is still open, before OnEndSession.
TalvivikAgent.SetUserId ("player-1");
TalvivikAgent.SetAge (27);
TalvivikAgent.SetGender (Gender.Female);
TalvivikAgent.SetLocation (60.17f, 24.94f);
TalvivikAgent.OnEndSession (context);

// TalvivikAgentService holds what the agent received, so its fields echo the calls above.
Console.WriteLine ("agent received: key " + TalvivikAgentService.Key + ", session " + TalvivikAgentService.SessionId
	+ " active " + TalvivikAgentService.SessionActive);
// Each event prints its name, then adds its syndication id, timing and parameters only where they
// are set.
foreach (var e in TalvivikAgentService.Events)
	Console.WriteLine ("  event " + e.Name + (e.SyndicationId != null ? " (" + e.SyndicationId + ")" : "")
		+ (e.Timed ? " timed, ended " + e.Ended : "")
		+ (e.Parameters != null ? " {" + string.Join (", ", e.Parameters.Select (p => p.Key + "=" + p.Value)) + "}" : ""));
// Location is enumerated, and its items are printed separated by spaces.
Console.WriteLine ("  user " + TalvivikAgentService.UserId + ", age " + TalvivikAgentService.Age + ", gender " + TalvivikAgentService.Gender
	+ ", location " + string.Join (" ", TalvivikAgentService.Location));
