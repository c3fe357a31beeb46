// Stand-in for the Java side of the analytics agent (the classes of com/talvivik/android): a plain
// analytics service that keeps what it was told, so that the example and the tests can read it
// back, and calls its listener's onSessionStarted when a session starts. Not a rebuild of it.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Runtime;

namespace Com.Talvivik.Android
{
	public static class TalvivikAgentService
	{
		public const string Package = "com/talvivik/android/";

		public sealed class Event
		{
			public string Name, SyndicationId;
			public IDictionary<string, string> Parameters;
			public bool Timed, Ended;
			public string Status;
		}

		public static readonly string [] RecordStatuses = { "RECORDED", "FAILED", "DISABLED" };
		public static readonly string [] SyndicationEventNames = { "SHARE", "LIKE", "COMMENT" };

		public static readonly int AgentVersion = 1;
		public static readonly string ReleaseVersion = "1.0";
		public static object Context;
		public static string Key, SessionId, VersionName, UserId;
		public static bool SessionActive;
		public static int Sessions, PageViews, Age, LogLevel;
		public static long ContinueSessionMillis;
		public static sbyte Gender;
		public static float [] Location;
		public static object LocationCriteria, Listener;
		public static bool ReportLocation, LogEnabled, CaptureUncaughtExceptions, PulseEnabled, LogEvents = true;
		public static string [] SessionOrigin;
		public static string InstallReferrer;
		public static readonly List<(string Name, string Version, IDictionary<string, string> Parameters)> Origins = new ();
		public static readonly Dictionary<string, string> SessionProperties = new ();
		public static readonly List<Event> Events = new ();
		public static readonly List<(string Id, string Message, object Error)> Errors = new ();

		internal static void Load (Dictionary<string, JNIEnv.JavaClass> classes)
		{
			classes [Package + "TalvivikAgent"] = Agent;
			classes [Package + "TalvivikEventRecordStatus"] = (target, member, args) => Constant ("TalvivikEventRecordStatus", RecordStatuses, member);
			classes [Package + "TalvivikSyndicationEventName"] = (target, member, args) => Constant ("TalvivikSyndicationEventName", SyndicationEventNames, member);
			classes [Package + "TalvivikInstallReceiver"] = (target, member, args) =>
				InstallReferrer = ((Intent) args [1]).GetStringExtra ("referrer");
		}

		static JavaEnum Constant (string className, string [] names, string name) =>
			names.Contains (name) ? new JavaEnum (Package + className, name) : throw JNIEnv.NoSuchMember (name);

		static JavaEnum Log (string name, IDictionary<string, string> parameters, bool timed, string syndicationId = null)
		{
			string status = Key == null ? "FAILED" : LogEvents ? "RECORDED" : "DISABLED";
			Events.Add (new Event { Name = name, SyndicationId = syndicationId, Parameters = parameters, Timed = timed, Status = status });
			return Constant ("TalvivikEventRecordStatus", RecordStatuses, status);
		}

		static void EndTimed (string name, IDictionary<string, string> parameters)
		{
			var e = Events.LastOrDefault (t => t.Timed && !t.Ended && t.Name == name);
			if (e == null)
				return;
			e.Ended = true;
			if (parameters != null)
				foreach (var p in parameters)
					(e.Parameters ??= new Dictionary<string, string> ()) [p.Key] = p.Value;
		}

		static void StartSession (object context)
		{
			Context = context;
			SessionActive = true;
			SessionId = (++Sessions).ToString ();
			if (Listener != null)
				JNIEnv.Invoke (Listener, Package + "TalvivikAgentListener", "onSessionStarted", "()V", new object [0]);
		}

		static object Agent (object target, string member, object [] a)
		{
			switch (member) {
			case "getAgentVersion()I": return AgentVersion;
			case "getReleaseVersion()Ljava/lang/String;": return ReleaseVersion;
			case "isSessionActive()Z": return SessionActive;
			case "getSessionId()Ljava/lang/String;": return SessionId;
			case "init(Landroid/content/Context;Ljava/lang/String;)V": Context = a [0]; Key = (string) a [1]; break;
			case "onStartSession(Landroid/content/Context;)V": StartSession (a [0]); break;
			case "onStartSession(Landroid/content/Context;Ljava/lang/String;)V": Key = (string) a [1]; StartSession (a [0]); break;
			case "onEndSession(Landroid/content/Context;)V": SessionActive = false; break;
			case "setContinueSessionMillis(J)V": ContinueSessionMillis = (long) a [0]; break;
			case "setSessionOrigin(Ljava/lang/String;Ljava/lang/String;)V": SessionOrigin = new [] { (string) a [0], (string) a [1] }; break;
			case "addOrigin(Ljava/lang/String;Ljava/lang/String;)V": Origins.Add (((string) a [0], (string) a [1], null)); break;
			case "addOrigin(Ljava/lang/String;Ljava/lang/String;Ljava/util/Map;)V":
				Origins.Add (((string) a [0], (string) a [1], (IDictionary<string, string>) a [2])); break;
			case "addSessionProperty(Ljava/lang/String;Ljava/lang/String;)V": SessionProperties [(string) a [0]] = (string) a [1]; break;
			case "logEvent(Ljava/lang/String;)Lcom/talvivik/android/TalvivikEventRecordStatus;":
				return Log ((string) a [0], null, false);
			case "logEvent(Ljava/lang/String;Z)Lcom/talvivik/android/TalvivikEventRecordStatus;":
				return Log ((string) a [0], null, (bool) a [1]);
			case "logEvent(Ljava/lang/String;Ljava/util/Map;)Lcom/talvivik/android/TalvivikEventRecordStatus;":
				return Log ((string) a [0], (IDictionary<string, string>) a [1], false);
			case "logEvent(Ljava/lang/String;Ljava/util/Map;Z)Lcom/talvivik/android/TalvivikEventRecordStatus;":
				return Log ((string) a [0], (IDictionary<string, string>) a [1], (bool) a [2]);
			case "logEvent(Lcom/talvivik/android/TalvivikSyndicationEventName;Ljava/lang/String;Ljava/util/Map;)Lcom/talvivik/android/TalvivikEventRecordStatus;":
				return Log (((JavaEnum) a [0])?.Name, (IDictionary<string, string>) a [2], false, (string) a [1]);
			case "endTimedEvent(Ljava/lang/String;)V": EndTimed ((string) a [0], null); break;
			case "endTimedEvent(Ljava/lang/String;Ljava/util/Map;)V": EndTimed ((string) a [0], (IDictionary<string, string>) a [1]); break;
			case "onPageView()V": PageViews++; break;
			case "onEvent(Ljava/lang/String;)V": Log ((string) a [0], null, false); break;
			case "onEvent(Ljava/lang/String;Ljava/util/Map;)V": Log ((string) a [0], (IDictionary<string, string>) a [1], false); break;
			case "onError(Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;)V":
			case "onError(Ljava/lang/String;Ljava/lang/String;Ljava/lang/Throwable;)V": Errors.Add (((string) a [0], (string) a [1], a [2])); break;
			case "setLogEvents(Z)V": LogEvents = (bool) a [0]; break;
			case "setUserId(Ljava/lang/String;)V": UserId = (string) a [0]; break;
			case "setAge(I)V": Age = (int) a [0]; break;
			case "setGender(B)V": Gender = (sbyte) a [0]; break;
			case "setLocation(FF)V": Location = new [] { (float) a [0], (float) a [1] }; break;
			case "clearLocation()V": Location = null; break;
			case "setReportLocation(Z)V": ReportLocation = (bool) a [0]; break;
			case "setLocationCriteria(Landroid/location/Criteria;)V": LocationCriteria = a [0]; break;
			case "setVersionName(Ljava/lang/String;)V": VersionName = (string) a [0]; break;
			case "setLogEnabled(Z)V": LogEnabled = (bool) a [0]; break;
			case "setLogLevel(I)V": LogLevel = (int) a [0]; break;
			case "setCaptureUncaughtExceptions(Z)V": CaptureUncaughtExceptions = (bool) a [0]; break;
			case "setPulseEnabled(Z)V": PulseEnabled = (bool) a [0]; break;
			case "setTalvivikAgentListener(Lcom/talvivik/android/TalvivikAgentListener;)V": Listener = a [0]; break;
			default: throw JNIEnv.NoSuchMember (member);
			}
			return null;
		}
	}
}
