/*
 * Calls the TalvivikAgent binding the way app code would, then reads the static fields of
 * TalvivikAgentService to see what arrived on the Java side: strings, maps, nulls, enum results
 * and the listener behind SessionStarted. No fact resets that state. Each fact therefore holds up
 * in any order. It calls Init where the key decides an event's status, takes counts before acting,
 * and reads the newest entry with FindLast or [^1] instead of fixed positions.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Locations;
using Android.Runtime;
using Android.Util;
using Com.Talvivik.Android;
using Talvivik.Analytics;
using Xunit;

/// The binding's jobs, called as a host calls TalvivikAgent; the agent's Java side keeps what it was told.
public class AnalyticsTests
{
	/// <summary>
	/// One Application serves as the Context of every call; the agent's Java side only stores it in
	/// Context.
	/// </summary>
	static readonly Application context = new Application ();
	/// <summary>
	/// Shared by several facts; its single entry, level=3, is what the asserts look for after the
	/// map has passed through the agent.
	/// </summary>
	static readonly Dictionary<string, string> parameters = new Dictionary<string, string> { ["level"] = "3" };

	[Fact]
	public void InitAndSessions ()
	{
		TalvivikAgent.Init (context, "KEY-1");
		TalvivikAgent.SetContinueSessionMillis (30000);
		TalvivikAgent.OnStartSession (context);
		Assert.True (TalvivikAgent.IsSessionActive);
		// The Java side makes the session id from a running session count, so it is compared with
		// the service's value rather than a fixed number that depends on how many sessions earlier
		// facts started.
		Assert.Equal (TalvivikAgentService.SessionId, TalvivikAgent.SessionId);
		TalvivikAgent.OnEndSession (context);
		Assert.False (TalvivikAgent.IsSessionActive);
		TalvivikAgent.OnStartSession (context, "KEY-2");
		Assert.Equal ("KEY-2", TalvivikAgentService.Key);
		// The earlier setting survives the later starts, because starting a session only changes
		// Context, SessionActive, SessionId, Key and calls the listener.
		Assert.Equal (30000, TalvivikAgentService.ContinueSessionMillis);
		Assert.Equal (1, TalvivikAgent.AgentVersion);
		Assert.Equal ("1.0", TalvivikAgent.ReleaseVersion);

		TalvivikAgent.SetSessionOrigin ("store", "2");
		TalvivikAgent.AddOrigin ("ads", "1");
		TalvivikAgent.AddOrigin ("mail", "3", parameters);
		TalvivikAgent.AddSessionProperty ("mode", "quiz");
		Assert.Equal (new [] { "store", "2" }, TalvivikAgentService.SessionOrigin);
		// The cast gives the tuple literal's third element the list's type so Contains can match;
		// addOrigin without a map stores null parameters.
		Assert.Contains (("ads", "1", (IDictionary<string, string>) null), TalvivikAgentService.Origins);
		Assert.Equal ("3", TalvivikAgentService.Origins.FindLast (o => o.Name == "mail").Parameters ["level"]);
		Assert.Equal ("quiz", TalvivikAgentService.SessionProperties ["mode"]);
	}

	[Fact]
	public void EventsReturnTheirStatus ()
	{
		// A key must be set: with Key null every logged event gets FAILED instead of RECORDED.
		TalvivikAgent.Init (context, "KEY-1");
		TalvivikAgent.SetLogEvents (true);
		Assert.Equal ("RECORDED", TalvivikAgent.LogEvent ("a").Name ());
		Assert.Equal ("RECORDED", TalvivikAgent.LogEvent ("b", parameters).Name ());
		Assert.Equal ("RECORDED", TalvivikAgent.LogEvent ("c", parameters, true).Name ());
		// Ending marks the newest timed, not yet ended event named c and adds score to its
		// existing parameters, so both score and level are then present.
		TalvivikAgent.EndTimedEvent ("c", new Dictionary<string, string> { ["score"] = "9" });
		Assert.Equal ("RECORDED", TalvivikAgent.LogEvent ("d", true).Name ());
		TalvivikAgent.EndTimedEvent ("d");
		// The syndication form records the enum's name, SHARE, as the event name and the second
		// argument, post-1, as the syndication id.
		var share = TalvivikAgent.LogEvent (TalvivikSyndicationEventName.Share, "post-1", parameters);
		Assert.Equal (TalvivikEventRecordStatus.Recorded.Name (), share.Name ());
		var c = TalvivikAgentService.Events.FindLast (e => e.Name == "c");
		Assert.True (c.Ended && c.Parameters ["score"] == "9" && c.Parameters ["level"] == "3");
		Assert.True (TalvivikAgentService.Events.FindLast (e => e.Name == "d").Ended);
		Assert.Equal ("post-1", TalvivikAgentService.Events.FindLast (e => e.Name == "SHARE").SyndicationId);

		// With a key set and LogEvents false the status is DISABLED; switching it back afterwards
		// matters because the setting is static and later facts expect RECORDED.
		TalvivikAgent.SetLogEvents (false);
		Assert.Equal (TalvivikEventRecordStatus.Disabled.Name (), TalvivikAgent.LogEvent ("e").Name ());
		TalvivikAgent.SetLogEvents (true);
	}

	[Fact]
	public void ObsoleteFormsStillReachTheAgent ()
	{
		// Read first because other facts may already have counted page views; the assert expects
		// exactly one more.
		int pageViews = TalvivikAgentService.PageViews;
#pragma warning disable 618
		TalvivikAgent.OnPageView ();
		TalvivikAgent.OnEvent ("old");
		TalvivikAgent.OnEvent ("old-params", parameters);
		TalvivikAgent.OnError ("e1", "bad", "Quiz");
		TalvivikAgent.OnError ("e2", "worse", new Java.Lang.Throwable ("boom"));
#pragma warning restore 618
		Assert.Equal (pageViews + 1, TalvivikAgentService.PageViews);
		Assert.Contains (TalvivikAgentService.Events, e => e.Name == "old");
		Assert.Equal ("3", TalvivikAgentService.Events.FindLast (e => e.Name == "old-params").Parameters ["level"]);
		// The Error slot holds whatever third argument came in: the string itself here, the
		// Throwable object in the next case.
		Assert.Equal ("Quiz", TalvivikAgentService.Errors.FindLast (e => e.Id == "e1").Error);
		Assert.Equal ("boom", ((Java.Lang.Throwable) TalvivikAgentService.Errors.FindLast (e => e.Id == "e2").Error).Message);
	}

	[Fact]
	public void UserLocationAndAgentSettings ()
	{
		TalvivikAgent.SetUserId ("player-1");
		TalvivikAgent.SetAge (27);
		TalvivikAgent.SetGender (Gender.Female);
		TalvivikAgent.SetVersionName ("2.1");
		TalvivikAgent.SetReportLocation (true);
		var criteria = new Criteria ();
		TalvivikAgent.SetLocationCriteria (criteria);
		TalvivikAgent.SetLocation (60.5f, 24.25f);
		Assert.Equal (new [] { 60.5f, 24.25f }, TalvivikAgentService.Location);
		TalvivikAgent.ClearLocation ();
		Assert.Null (TalvivikAgentService.Location);
		Assert.Equal (("player-1", 27, (sbyte) Gender.Female, "2.1", true), (TalvivikAgentService.UserId, TalvivikAgentService.Age,
			TalvivikAgentService.Gender, TalvivikAgentService.VersionName, TalvivikAgentService.ReportLocation));
		Assert.Same (criteria, TalvivikAgentService.LocationCriteria);

		TalvivikAgent.SetLogEnabled (true);
		// Android's LogPriority.Warn has the value 5, which is what the assert below expects the
		// agent to have stored.
		TalvivikAgent.SetLogLevel (LogPriority.Warn);
		TalvivikAgent.SetCaptureUncaughtExceptions (true);
		TalvivikAgent.SetPulseEnabled (true);
		Assert.Equal ((true, 5, true, true), (TalvivikAgentService.LogEnabled, TalvivikAgentService.LogLevel,
			TalvivikAgentService.CaptureUncaughtExceptions, TalvivikAgentService.PulseEnabled));
	}

	[Fact]
	public void SessionStartedHandlersShareOneListener ()
	{
		int first = 0, second = 0;
		EventHandler one = (s, e) => first++, two = (s, e) => second++;
		TalvivikAgent.SessionStarted += one;
		// The first handler makes the binding register a listener with the agent; the second must
		// reuse that same object, and removing the last handler must clear it to null.
		var listener = TalvivikAgentService.Listener;
		Assert.NotNull (listener);
		TalvivikAgent.SessionStarted += two;
		Assert.Same (listener, TalvivikAgentService.Listener);
		TalvivikAgent.OnStartSession (context);
		Assert.Equal ((1, 1), (first, second));
		TalvivikAgent.SessionStarted -= one;
		Assert.Same (listener, TalvivikAgentService.Listener);
		TalvivikAgent.SessionStarted -= two;
		Assert.Null (TalvivikAgentService.Listener);
		// No listener is registered any more, so starting a session calls nobody and the counts
		// stay at (1, 1).
		TalvivikAgent.OnStartSession (context);
		Assert.Equal ((1, 1), (first, second));
	}

	[Fact]
	public void NullArgumentsReachTheAgentAsNullWithoutLeaks ()
	{
		TalvivikAgent.SetUserId (null);
		// A null version and a null map must arrive as null rather than as empty values, which the
		// asserts on the last origin check.
		TalvivikAgent.AddOrigin ("x", null, null);
		TalvivikAgent.LogEvent ("nothing", null, false);
		Assert.Null (TalvivikAgentService.UserId);
		Assert.Equal ((null, null), (TalvivikAgentService.Origins [^1].Version, TalvivikAgentService.Origins [^1].Parameters));
		Assert.Null (TalvivikAgentService.Events [^1].Parameters);
		// The count must be back to 0 after these calls, as the fact's name requires of the
		// null-argument paths.
		Assert.Equal (0, JNIEnv.LocalReferenceCount);
	}

	[Fact]
	public void InstallReceiverHandsTheReferrerToTheAgent ()
	{
		// The Java side takes the Intent as the second argument of onReceive and keeps its
		// referrer extra.
		new TalvivikInstallReceiver ().OnReceive (context, new Intent ("com.android.vending.INSTALL_REFERRER").PutExtra ("referrer", "utm_source=quiz"));
		Assert.Equal ("utm_source=quiz", TalvivikAgentService.InstallReferrer);
	}
}
