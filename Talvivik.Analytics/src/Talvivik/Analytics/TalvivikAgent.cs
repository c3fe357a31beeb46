/*
 * Binds the static methods of the Java agent class to C# through JNI. Each wrapper looks up its
 * Java method ID on first use and caches it in a static field, using class_ref as the call target.
 * It then packs the arguments into a stack-allocated JValue array and makes the static call.
 * Strings and dictionaries become JNI local references first, and a finally block deletes them
 * after the call. Object results are handed to managed wrappers with TransferLocalRef. The
 * SessionStarted event shares one listener implementor, registered through SetTalvivikAgentListener
 * and unset with null when its last handler is removed.
 */
using System;
using System.Collections.Generic;

using Android.App;
using Android.Content;
using Android.Graphics.Drawables;
using Android.Locations;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;

using Java.Interop;

namespace Talvivik.Analytics
{
	/// <summary>
	/// DoNotGenerateAcw = true means no Android callable wrapper is produced for this type, so it
	/// only binds the existing Java class named in the attribute. All of its operations are static
	/// calls on that class.
	/// </summary>
	[Register ("com/talvivik/android/TalvivikAgent", DoNotGenerateAcw = true)]
	public sealed class TalvivikAgent : Java.Lang.Object
	{
		/// <summary>
		/// Public entry point for gender. It narrows the enum to the signed byte that the internal
		/// overload and the Java "(B)V" signature expect.
		/// </summary>
		public static void SetGender (Gender gender)
		{
			// The cast narrows the enum to sbyte. For example, an enum member with value 1 is sent
			// as byte 1; a value outside -128..127 would wrap when narrowed in an unchecked
			// context.
			SetGender ((sbyte) gender);
		}
		
		/// <summary>
		/// Holds the one implementor shared by every SessionStarted handler. Because the reference
		/// is weak, a later add that finds the target gone creates and registers a fresh
		/// implementor.
		/// </summary>
		static WeakReference sessionStartedListener;
		
		/// <summary>
		/// Java has one listener slot, so all C# subscribers are multiplexed through the
		/// implementor's Handler delegate rather than each registering its own Java listener.
		/// </summary>
		public static event EventHandler SessionStarted {
			add {
				// When no live implementor exists, EventHelper builds one with the factory and
				// passes it to SetTalvivikAgentListener, which installs it on the Java side. It then
				// appends the caller's handler to that implementor's Handler.
				Java.Interop.EventHelper.AddEventHandler<ITalvivikAgentListener, ITalvivikAgentListenerImplementor>(
						ref sessionStartedListener,
						() => new ITalvivikAgentListenerImplementor(null),
						SetTalvivikAgentListener,
						h => h.Handler += value);
			}
			// Removal does not create an implementor. It only touches the one reachable through
			// sessionStartedListener.
			remove {
				// Detaches the handler. Once __IsEmpty reports that no handlers remain, the Java
				// listener is cleared by calling SetTalvivikAgentListener(null); the lambda ignores
				// its argument v.
				Java.Interop.EventHelper.RemoveEventHandler<ITalvivikAgentListener, ITalvivikAgentListenerImplementor>(
						ref sessionStartedListener,
						ITalvivikAgentListenerImplementor.__IsEmpty,
						v => SetTalvivikAgentListener(null),
						h => h.Handler -= value);
			}
		}

		/// <summary>
		/// Class handle that JNIEnv.FindClass fills on the first class_ref access and reuses
		/// afterwards. It is IntPtr.Zero until then.
		/// </summary>
		internal static IntPtr java_class_handle;

		/// <summary>
		/// Method ID caches start at IntPtr.Zero and are filled on the first call of their wrapper.
		/// Each field name encodes the Java method name plus its JNI parameter signature, so
		/// overloads such as the five logEvent forms keep separate IDs.
		/// </summary>
		static IntPtr id_getAgentVersion;
		static IntPtr id_isSessionActive;
		static IntPtr id_getReleaseVersion;
		static IntPtr id_getSessionId;
		static IntPtr id_addOrigin_Ljava_lang_String_Ljava_lang_String_;
		static IntPtr id_addOrigin_Ljava_lang_String_Ljava_lang_String_Ljava_util_Map_;
		static IntPtr id_addSessionProperty_Ljava_lang_String_Ljava_lang_String_;
		static IntPtr id_clearLocation;
		static IntPtr id_endTimedEvent_Ljava_lang_String_;
		static IntPtr id_endTimedEvent_Ljava_lang_String_Ljava_util_Map_;
		static IntPtr id_init_Landroid_content_Context_Ljava_lang_String_;
		static IntPtr id_logEvent_Lcom_talvivik_android_TalvivikSyndicationEventName_Ljava_lang_String_Ljava_util_Map_;
		static IntPtr id_logEvent_Ljava_lang_String_;
		static IntPtr id_logEvent_Ljava_lang_String_Z;
		static IntPtr id_logEvent_Ljava_lang_String_Ljava_util_Map_;
		static IntPtr id_logEvent_Ljava_lang_String_Ljava_util_Map_Z;
		static IntPtr id_onEndSession_Landroid_content_Context_;
		static IntPtr id_onError_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_;
		static IntPtr id_onError_Ljava_lang_String_Ljava_lang_String_Ljava_lang_Throwable_;
		static IntPtr id_onEvent_Ljava_lang_String_;
		static IntPtr id_onEvent_Ljava_lang_String_Ljava_util_Map_;
		static IntPtr id_onPageView;
		static IntPtr id_onStartSession_Landroid_content_Context_;
		static IntPtr id_onStartSession_Landroid_content_Context_Ljava_lang_String_;
		static IntPtr id_setAge_I;
		static IntPtr id_setCaptureUncaughtExceptions_Z;
		static IntPtr id_setContinueSessionMillis_J;
		static IntPtr id_setTalvivikAgentListener_Lcom_talvivik_android_TalvivikAgentListener_;
		static IntPtr id_setGender_B;
		static IntPtr id_setLocation_FF;
		static IntPtr id_setLocationCriteria_Landroid_location_Criteria_;
		static IntPtr id_setLogEnabled_Z;
		static IntPtr id_setLogEvents_Z;
		static IntPtr id_setLogLevel_I;
		static IntPtr id_setPulseEnabled_Z;
		static IntPtr id_setReportLocation_Z;
		static IntPtr id_setSessionOrigin_Ljava_lang_String_Ljava_lang_String_;
		static IntPtr id_setUserId_Ljava_lang_String_;
		static IntPtr id_setVersionName_Ljava_lang_String_;

		/// <summary>
		/// Passing java_class_handle by ref lets FindClass resolve the class once and then return
		/// the stored handle. Every method-ID lookup and static call in this class goes through
		/// this property.
		/// </summary>
		internal static IntPtr class_ref {
			get { return JNIEnv.FindClass ("com/talvivik/android/TalvivikAgent", ref java_class_handle); }
		}

		/// <summary>
		/// Tells the Java.Lang.Object base which Java class this type stands for. It pairs with
		/// ThresholdType below.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		/// <summary>
		/// The managed type matched with ThresholdClass by the base class.
		/// </summary>
		protected override Type ThresholdType {
			get { return typeof (TalvivikAgent); }
		}

		/// <summary>
		/// Handle-wrapping constructor. It adopts an existing Java reference under the given
		/// ownership rule; it is internal, so outside callers cannot make instances and use the
		/// static members instead.
		/// </summary>
		internal TalvivikAgent (IntPtr javaReference, JniHandleOwnership transfer)
			: base (javaReference, transfer)
		{
		}

		/// <summary>
		/// Reads the Java int from getAgentVersion. "()I" means no arguments and an int result, so
		/// no JValue array or cleanup is needed.
		/// </summary>
		public static int AgentVersion {
			[Register ("getAgentVersion", "()I", "GetGetAgentVersionHandler")]
			get {
				if (id_getAgentVersion == IntPtr.Zero)
					id_getAgentVersion = JNIEnv.GetStaticMethodID (class_ref, "getAgentVersion", "()I");
				return JNIEnv.CallStaticIntMethod (class_ref, id_getAgentVersion);
			}
		}

		/// <summary>
		/// Boolean query with no arguments; the "()Z" descriptor makes CallStaticBooleanMethod the
		/// matching call.
		/// </summary>
		public static bool IsSessionActive {
			[Register ("isSessionActive", "()Z", "GetIsSessionActiveHandler")]
			get {
				if (id_isSessionActive == IntPtr.Zero)
					id_isSessionActive = JNIEnv.GetStaticMethodID (class_ref, "isSessionActive", "()Z");
				return JNIEnv.CallStaticBooleanMethod (class_ref, id_isSessionActive);
			}
		}

		/// <summary>
		/// Returns the Java string as a managed string. No try/finally is needed because no
		/// argument references are created.
		/// </summary>
		public static string ReleaseVersion {
			[Register ("getReleaseVersion", "()Ljava/lang/String;", "GetGetReleaseVersionHandler")]
			get {
				if (id_getReleaseVersion == IntPtr.Zero)
					id_getReleaseVersion = JNIEnv.GetStaticMethodID (class_ref, "getReleaseVersion", "()Ljava/lang/String;");
				IntPtr result = JNIEnv.CallStaticObjectMethod (class_ref, id_getReleaseVersion);
				// TransferLocalRef makes GetString release the local reference returned by the
				// call once the managed string is built.
				return JNIEnv.GetString (result, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Same pattern as ReleaseVersion, applied to getSessionId.
		/// </summary>
		public static string SessionId {
			[Register ("getSessionId", "()Ljava/lang/String;", "GetGetSessionIdHandler")]
			get {
				if (id_getSessionId == IntPtr.Zero)
					id_getSessionId = JNIEnv.GetStaticMethodID (class_ref, "getSessionId", "()Ljava/lang/String;");
				IntPtr result = JNIEnv.CallStaticObjectMethod (class_ref, id_getSessionId);
				return JNIEnv.GetString (result, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// The two strings are turned into local references before the try, and the finally deletes
		/// both, so they are released even if the Java call throws.
		/// </summary>
		[Register ("addOrigin", "(Ljava/lang/String;Ljava/lang/String;)V", "")]
		public static unsafe void AddOrigin (string p0, string p1)
		{
			if (id_addOrigin_Ljava_lang_String_Ljava_lang_String_ == IntPtr.Zero)
				id_addOrigin_Ljava_lang_String_Ljava_lang_String_ = JNIEnv.GetStaticMethodID (class_ref, "addOrigin", "(Ljava/lang/String;Ljava/lang/String;)V");
			IntPtr nativeP0 = JNIEnv.NewString (p0);
			IntPtr nativeP1 = JNIEnv.NewString (p1);
			try {
				// The array length equals the number of parameters in the descriptor. Index order
				// must match the Java parameter order, because JNI reads the array positionally.
				JValue* args = stackalloc JValue [2];
				args [0] = new JValue (nativeP0);
				args [1] = new JValue (nativeP1);
				JNIEnv.CallStaticVoidMethod (class_ref, id_addOrigin_Ljava_lang_String_Ljava_lang_String_, args);
			} finally {
				JNIEnv.DeleteLocalRef (nativeP0);
				JNIEnv.DeleteLocalRef (nativeP1);
			}
		}

		/// <summary>
		/// Overload that adds a string map as a third argument.
		/// </summary>
		[Register ("addOrigin", "(Ljava/lang/String;Ljava/lang/String;Ljava/util/Map;)V", "")]
		public static unsafe void AddOrigin (string p0, string p1, IDictionary<string, string> p2)
		{
			if (id_addOrigin_Ljava_lang_String_Ljava_lang_String_Ljava_util_Map_ == IntPtr.Zero)
				id_addOrigin_Ljava_lang_String_Ljava_lang_String_Ljava_util_Map_ = JNIEnv.GetStaticMethodID (class_ref, "addOrigin", "(Ljava/lang/String;Ljava/lang/String;Ljava/util/Map;)V");
			IntPtr nativeP0 = JNIEnv.NewString (p0);
			IntPtr nativeP1 = JNIEnv.NewString (p1);
			// ToLocalJniHandle converts the dictionary into a local reference to a Java map. It is
			// deleted in the finally block alongside the strings.
			IntPtr nativeP2 = JavaDictionary<string, string>.ToLocalJniHandle (p2);
			try {
				JValue* args = stackalloc JValue [3];
				args [0] = new JValue (nativeP0);
				args [1] = new JValue (nativeP1);
				args [2] = new JValue (nativeP2);
				JNIEnv.CallStaticVoidMethod (class_ref, id_addOrigin_Ljava_lang_String_Ljava_lang_String_Ljava_util_Map_, args);
			} finally {
				JNIEnv.DeleteLocalRef (nativeP0);
				JNIEnv.DeleteLocalRef (nativeP1);
				JNIEnv.DeleteLocalRef (nativeP2);
			}
		}

		/// <summary>
		/// Two-string pattern like AddOrigin, targeting addSessionProperty.
		/// </summary>
		[Register ("addSessionProperty", "(Ljava/lang/String;Ljava/lang/String;)V", "")]
		public static unsafe void AddSessionProperty (string p0, string p1)
		{
			if (id_addSessionProperty_Ljava_lang_String_Ljava_lang_String_ == IntPtr.Zero)
				id_addSessionProperty_Ljava_lang_String_Ljava_lang_String_ = JNIEnv.GetStaticMethodID (class_ref, "addSessionProperty", "(Ljava/lang/String;Ljava/lang/String;)V");
			IntPtr nativeP0 = JNIEnv.NewString (p0);
			IntPtr nativeP1 = JNIEnv.NewString (p1);
			try {
				JValue* args = stackalloc JValue [2];
				args [0] = new JValue (nativeP0);
				args [1] = new JValue (nativeP1);
				JNIEnv.CallStaticVoidMethod (class_ref, id_addSessionProperty_Ljava_lang_String_Ljava_lang_String_, args);
			} finally {
				JNIEnv.DeleteLocalRef (nativeP0);
				JNIEnv.DeleteLocalRef (nativeP1);
			}
		}

		/// <summary>
		/// Takes no arguments, so it uses the CallStaticVoidMethod form without an argument array.
		/// </summary>
		[Register ("clearLocation", "()V", "")]
		public static void ClearLocation ()
		{
			if (id_clearLocation == IntPtr.Zero)
				id_clearLocation = JNIEnv.GetStaticMethodID (class_ref, "clearLocation", "()V");
			JNIEnv.CallStaticVoidMethod (class_ref, id_clearLocation);
		}

		/// <summary>
		/// One string argument; its single local reference is freed in the finally block.
		/// </summary>
		[Register ("endTimedEvent", "(Ljava/lang/String;)V", "")]
		public static unsafe void EndTimedEvent (string p0)
		{
			if (id_endTimedEvent_Ljava_lang_String_ == IntPtr.Zero)
				id_endTimedEvent_Ljava_lang_String_ = JNIEnv.GetStaticMethodID (class_ref, "endTimedEvent", "(Ljava/lang/String;)V");
			IntPtr nativeP0 = JNIEnv.NewString (p0);
			try {
				JValue* args = stackalloc JValue [1];
				args [0] = new JValue (nativeP0);
				JNIEnv.CallStaticVoidMethod (class_ref, id_endTimedEvent_Ljava_lang_String_, args);
			} finally {
				JNIEnv.DeleteLocalRef (nativeP0);
			}
		}

		/// <summary>
		/// Name plus map form. Both local references built here are deleted after the call.
		/// </summary>
		[Register ("endTimedEvent", "(Ljava/lang/String;Ljava/util/Map;)V", "")]
		public static unsafe void EndTimedEvent (string p0, IDictionary<string, string> p1)
		{
			if (id_endTimedEvent_Ljava_lang_String_Ljava_util_Map_ == IntPtr.Zero)
				id_endTimedEvent_Ljava_lang_String_Ljava_util_Map_ = JNIEnv.GetStaticMethodID (class_ref, "endTimedEvent", "(Ljava/lang/String;Ljava/util/Map;)V");
			IntPtr nativeP0 = JNIEnv.NewString (p0);
			IntPtr nativeP1 = JavaDictionary<string, string>.ToLocalJniHandle (p1);
			try {
				JValue* args = stackalloc JValue [2];
				args [0] = new JValue (nativeP0);
				args [1] = new JValue (nativeP1);
				JNIEnv.CallStaticVoidMethod (class_ref, id_endTimedEvent_Ljava_lang_String_Ljava_util_Map_, args);
			} finally {
				JNIEnv.DeleteLocalRef (nativeP0);
				JNIEnv.DeleteLocalRef (nativeP1);
			}
		}

		/// <summary>
		/// The Context is already a bound Java object, so JValue wraps it directly. Only the string
		/// gets a new local reference, and only that one is deleted; the caller keeps ownership of
		/// the Context.
		/// </summary>
		[Register ("init", "(Landroid/content/Context;Ljava/lang/String;)V", "")]
		public static unsafe void Init (Context p0, string p1)
		{
			if (id_init_Landroid_content_Context_Ljava_lang_String_ == IntPtr.Zero)
				id_init_Landroid_content_Context_Ljava_lang_String_ = JNIEnv.GetStaticMethodID (class_ref, "init", "(Landroid/content/Context;Ljava/lang/String;)V");
			IntPtr nativeP1 = JNIEnv.NewString (p1);
			try {
				JValue* args = stackalloc JValue [2];
				args [0] = new JValue (p0);
				args [1] = new JValue (nativeP1);
				JNIEnv.CallStaticVoidMethod (class_ref, id_init_Landroid_content_Context_Ljava_lang_String_, args);
			} finally {
				JNIEnv.DeleteLocalRef (nativeP1);
			}
		}

		/// <summary>
		/// Returns the status object from the Java call. p0 is a bound object passed as is, while
		/// p1 and p2 are converted and later freed.
		/// </summary>
		[Register ("logEvent", "(Lcom/talvivik/android/TalvivikSyndicationEventName;Ljava/lang/String;Ljava/util/Map;)Lcom/talvivik/android/TalvivikEventRecordStatus;", "")]
		public static unsafe TalvivikEventRecordStatus LogEvent (TalvivikSyndicationEventName p0, string p1, IDictionary<string, string> p2)
		{
			if (id_logEvent_Lcom_talvivik_android_TalvivikSyndicationEventName_Ljava_lang_String_Ljava_util_Map_ == IntPtr.Zero)
				id_logEvent_Lcom_talvivik_android_TalvivikSyndicationEventName_Ljava_lang_String_Ljava_util_Map_ = JNIEnv.GetStaticMethodID (class_ref, "logEvent", "(Lcom/talvivik/android/TalvivikSyndicationEventName;Ljava/lang/String;Ljava/util/Map;)Lcom/talvivik/android/TalvivikEventRecordStatus;");
			IntPtr nativeP1 = JNIEnv.NewString (p1);
			IntPtr nativeP2 = JavaDictionary<string, string>.ToLocalJniHandle (p2);
			try {
				JValue* args = stackalloc JValue [3];
				args [0] = new JValue (p0);
				args [1] = new JValue (nativeP1);
				args [2] = new JValue (nativeP2);
				IntPtr result = JNIEnv.CallStaticObjectMethod (class_ref, id_logEvent_Lcom_talvivik_android_TalvivikSyndicationEventName_Ljava_lang_String_Ljava_util_Map_, args);
				// GetObject takes over the returned local reference through TransferLocalRef.
				// Because the return sits inside the try, the finally still deletes the argument
				// references after the result is wrapped.
				return GetObject<TalvivikEventRecordStatus> (result, JniHandleOwnership.TransferLocalRef);
			} finally {
				JNIEnv.DeleteLocalRef (nativeP1);
				JNIEnv.DeleteLocalRef (nativeP2);
			}
		}

		/// <summary>
		/// Name-only logEvent. It returns the Java status wrapped the same way as the other
		/// overloads.
		/// </summary>
		[Register ("logEvent", "(Ljava/lang/String;)Lcom/talvivik/android/TalvivikEventRecordStatus;", "")]
		public static unsafe TalvivikEventRecordStatus LogEvent (string p0)
		{
			if (id_logEvent_Ljava_lang_String_ == IntPtr.Zero)
				id_logEvent_Ljava_lang_String_ = JNIEnv.GetStaticMethodID (class_ref, "logEvent", "(Ljava/lang/String;)Lcom/talvivik/android/TalvivikEventRecordStatus;");
			IntPtr nativeP0 = JNIEnv.NewString (p0);
			try {
				JValue* args = stackalloc JValue [1];
				args [0] = new JValue (nativeP0);
				IntPtr result = JNIEnv.CallStaticObjectMethod (class_ref, id_logEvent_Ljava_lang_String_, args);
				return GetObject<TalvivikEventRecordStatus> (result, JniHandleOwnership.TransferLocalRef);
			} finally {
				JNIEnv.DeleteLocalRef (nativeP0);
			}
		}

		/// <summary>
		/// The bool goes straight into a JValue to match the trailing Z in the signature. Only the
		/// string needs cleanup.
		/// </summary>
		[Register ("logEvent", "(Ljava/lang/String;Z)Lcom/talvivik/android/TalvivikEventRecordStatus;", "")]
		public static unsafe TalvivikEventRecordStatus LogEvent (string p0, bool p1)
		{
			if (id_logEvent_Ljava_lang_String_Z == IntPtr.Zero)
				id_logEvent_Ljava_lang_String_Z = JNIEnv.GetStaticMethodID (class_ref, "logEvent", "(Ljava/lang/String;Z)Lcom/talvivik/android/TalvivikEventRecordStatus;");
			IntPtr nativeP0 = JNIEnv.NewString (p0);
			try {
				JValue* args = stackalloc JValue [2];
				args [0] = new JValue (nativeP0);
				args [1] = new JValue (p1);
				IntPtr result = JNIEnv.CallStaticObjectMethod (class_ref, id_logEvent_Ljava_lang_String_Z, args);
				return GetObject<TalvivikEventRecordStatus> (result, JniHandleOwnership.TransferLocalRef);
			} finally {
				JNIEnv.DeleteLocalRef (nativeP0);
			}
		}

		/// <summary>
		/// Name plus map overload; both converted references are freed in the finally block.
		/// </summary>
		[Register ("logEvent", "(Ljava/lang/String;Ljava/util/Map;)Lcom/talvivik/android/TalvivikEventRecordStatus;", "")]
		public static unsafe TalvivikEventRecordStatus LogEvent (string p0, IDictionary<string, string> p1)
		{
			if (id_logEvent_Ljava_lang_String_Ljava_util_Map_ == IntPtr.Zero)
				id_logEvent_Ljava_lang_String_Ljava_util_Map_ = JNIEnv.GetStaticMethodID (class_ref, "logEvent", "(Ljava/lang/String;Ljava/util/Map;)Lcom/talvivik/android/TalvivikEventRecordStatus;");
			IntPtr nativeP0 = JNIEnv.NewString (p0);
			IntPtr nativeP1 = JavaDictionary<string, string>.ToLocalJniHandle (p1);
			try {
				JValue* args = stackalloc JValue [2];
				args [0] = new JValue (nativeP0);
				args [1] = new JValue (nativeP1);
				IntPtr result = JNIEnv.CallStaticObjectMethod (class_ref, id_logEvent_Ljava_lang_String_Ljava_util_Map_, args);
				return GetObject<TalvivikEventRecordStatus> (result, JniHandleOwnership.TransferLocalRef);
			} finally {
				JNIEnv.DeleteLocalRef (nativeP0);
				JNIEnv.DeleteLocalRef (nativeP1);
			}
		}

		/// <summary>
		/// Three-argument form. The map sits in the middle and the Z flag comes last, matching the
		/// descriptor order.
		/// </summary>
		[Register ("logEvent", "(Ljava/lang/String;Ljava/util/Map;Z)Lcom/talvivik/android/TalvivikEventRecordStatus;", "")]
		public static unsafe TalvivikEventRecordStatus LogEvent (string p0, IDictionary<string, string> p1, bool p2)
		{
			if (id_logEvent_Ljava_lang_String_Ljava_util_Map_Z == IntPtr.Zero)
				id_logEvent_Ljava_lang_String_Ljava_util_Map_Z = JNIEnv.GetStaticMethodID (class_ref, "logEvent", "(Ljava/lang/String;Ljava/util/Map;Z)Lcom/talvivik/android/TalvivikEventRecordStatus;");
			IntPtr nativeP0 = JNIEnv.NewString (p0);
			IntPtr nativeP1 = JavaDictionary<string, string>.ToLocalJniHandle (p1);
			try {
				JValue* args = stackalloc JValue [3];
				args [0] = new JValue (nativeP0);
				args [1] = new JValue (nativeP1);
				args [2] = new JValue (p2);
				IntPtr result = JNIEnv.CallStaticObjectMethod (class_ref, id_logEvent_Ljava_lang_String_Ljava_util_Map_Z, args);
				return GetObject<TalvivikEventRecordStatus> (result, JniHandleOwnership.TransferLocalRef);
			} finally {
				JNIEnv.DeleteLocalRef (nativeP0);
				JNIEnv.DeleteLocalRef (nativeP1);
			}
		}

		/// <summary>
		/// No argument references are created here, so there is no try/finally; the Context is
		/// passed directly.
		/// </summary>
		[Register ("onEndSession", "(Landroid/content/Context;)V", "")]
		public static unsafe void OnEndSession (Context p0)
		{
			if (id_onEndSession_Landroid_content_Context_ == IntPtr.Zero)
				id_onEndSession_Landroid_content_Context_ = JNIEnv.GetStaticMethodID (class_ref, "onEndSession", "(Landroid/content/Context;)V");
			JValue* args = stackalloc JValue [1];
			args [0] = new JValue (p0);
			JNIEnv.CallStaticVoidMethod (class_ref, id_onEndSession_Landroid_content_Context_, args);
		}

		/// <summary>
		/// Marked obsolete but still callable. It converts three strings and frees all three after
		/// the call.
		/// </summary>
		[Register ("onError", "(Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;)V", "")]
		[Obsolete ("deprecated")]
		public static unsafe void OnError (string p0, string p1, string p2)
		{
			if (id_onError_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_ == IntPtr.Zero)
				id_onError_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_ = JNIEnv.GetStaticMethodID (class_ref, "onError", "(Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;)V");
			IntPtr nativeP0 = JNIEnv.NewString (p0);
			IntPtr nativeP1 = JNIEnv.NewString (p1);
			IntPtr nativeP2 = JNIEnv.NewString (p2);
			try {
				JValue* args = stackalloc JValue [3];
				args [0] = new JValue (nativeP0);
				args [1] = new JValue (nativeP1);
				args [2] = new JValue (nativeP2);
				JNIEnv.CallStaticVoidMethod (class_ref, id_onError_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_, args);
			} finally {
				JNIEnv.DeleteLocalRef (nativeP0);
				JNIEnv.DeleteLocalRef (nativeP1);
				JNIEnv.DeleteLocalRef (nativeP2);
			}
		}

		/// <summary>
		/// The Throwable is a bound object passed directly, so only the two string references are
		/// deleted; the finally lists nativeP0 and nativeP1 only.
		/// </summary>
		[Register ("onError", "(Ljava/lang/String;Ljava/lang/String;Ljava/lang/Throwable;)V", "")]
		public static unsafe void OnError (string p0, string p1, Java.Lang.Throwable p2)
		{
			if (id_onError_Ljava_lang_String_Ljava_lang_String_Ljava_lang_Throwable_ == IntPtr.Zero)
				id_onError_Ljava_lang_String_Ljava_lang_String_Ljava_lang_Throwable_ = JNIEnv.GetStaticMethodID (class_ref, "onError", "(Ljava/lang/String;Ljava/lang/String;Ljava/lang/Throwable;)V");
			IntPtr nativeP0 = JNIEnv.NewString (p0);
			IntPtr nativeP1 = JNIEnv.NewString (p1);
			try {
				JValue* args = stackalloc JValue [3];
				args [0] = new JValue (nativeP0);
				args [1] = new JValue (nativeP1);
				args [2] = new JValue (p2);
				JNIEnv.CallStaticVoidMethod (class_ref, id_onError_Ljava_lang_String_Ljava_lang_String_Ljava_lang_Throwable_, args);
			} finally {
				JNIEnv.DeleteLocalRef (nativeP0);
				JNIEnv.DeleteLocalRef (nativeP1);
			}
		}

		/// <summary>
		/// Obsolete single-string event call, following the same convert, call and delete sequence.
		/// </summary>
		[Register ("onEvent", "(Ljava/lang/String;)V", "")]
		[Obsolete ("deprecated")]
		public static unsafe void OnEvent (string p0)
		{
			if (id_onEvent_Ljava_lang_String_ == IntPtr.Zero)
				id_onEvent_Ljava_lang_String_ = JNIEnv.GetStaticMethodID (class_ref, "onEvent", "(Ljava/lang/String;)V");
			IntPtr nativeP0 = JNIEnv.NewString (p0);
			try {
				JValue* args = stackalloc JValue [1];
				args [0] = new JValue (nativeP0);
				JNIEnv.CallStaticVoidMethod (class_ref, id_onEvent_Ljava_lang_String_, args);
			} finally {
				JNIEnv.DeleteLocalRef (nativeP0);
			}
		}

		/// <summary>
		/// Obsolete name plus map event call, converted the same way as the map overloads of
		/// LogEvent.
		/// </summary>
		[Obsolete ("deprecated")]
		[Register ("onEvent", "(Ljava/lang/String;Ljava/util/Map;)V", "")]
		public static unsafe void OnEvent (string p0, IDictionary<string, string> p1)
		{
			if (id_onEvent_Ljava_lang_String_Ljava_util_Map_ == IntPtr.Zero)
				id_onEvent_Ljava_lang_String_Ljava_util_Map_ = JNIEnv.GetStaticMethodID (class_ref, "onEvent", "(Ljava/lang/String;Ljava/util/Map;)V");
			IntPtr nativeP0 = JNIEnv.NewString (p0);
			IntPtr nativeP1 = JavaDictionary<string, string>.ToLocalJniHandle (p1);
			try {
				JValue* args = stackalloc JValue [2];
				args [0] = new JValue (nativeP0);
				args [1] = new JValue (nativeP1);
				JNIEnv.CallStaticVoidMethod (class_ref, id_onEvent_Ljava_lang_String_Ljava_util_Map_, args);
			} finally {
				JNIEnv.DeleteLocalRef (nativeP0);
				JNIEnv.DeleteLocalRef (nativeP1);
			}
		}

		/// <summary>
		/// Argument-free void call, like ClearLocation.
		/// </summary>
		[Register ("onPageView", "()V", "")]
		public static void OnPageView ()
		{
			if (id_onPageView == IntPtr.Zero)
				id_onPageView = JNIEnv.GetStaticMethodID (class_ref, "onPageView", "()V");
			JNIEnv.CallStaticVoidMethod (class_ref, id_onPageView);
		}

		/// <summary>
		/// Passes the Context directly. The SessionStarted event relies on the Java listener
		/// installed through SetTalvivikAgentListener, not on this call.
		/// </summary>
		[Register ("onStartSession", "(Landroid/content/Context;)V", "")]
		public static unsafe void OnStartSession (Context p0)
		{
			if (id_onStartSession_Landroid_content_Context_ == IntPtr.Zero)
				id_onStartSession_Landroid_content_Context_ = JNIEnv.GetStaticMethodID (class_ref, "onStartSession", "(Landroid/content/Context;)V");
			JValue* args = stackalloc JValue [1];
			args [0] = new JValue (p0);
			JNIEnv.CallStaticVoidMethod (class_ref, id_onStartSession_Landroid_content_Context_, args);
		}

		/// <summary>
		/// Obsolete overload that also sends a string, whose local reference is freed after the
		/// call.
		/// </summary>
		[Obsolete ("deprecated")]
		[Register ("onStartSession", "(Landroid/content/Context;Ljava/lang/String;)V", "")]
		public static unsafe void OnStartSession (Context p0, string p1)
		{
			if (id_onStartSession_Landroid_content_Context_Ljava_lang_String_ == IntPtr.Zero)
				id_onStartSession_Landroid_content_Context_Ljava_lang_String_ = JNIEnv.GetStaticMethodID (class_ref, "onStartSession", "(Landroid/content/Context;Ljava/lang/String;)V");
			IntPtr nativeP1 = JNIEnv.NewString (p1);
			try {
				JValue* args = stackalloc JValue [2];
				args [0] = new JValue (p0);
				args [1] = new JValue (nativeP1);
				JNIEnv.CallStaticVoidMethod (class_ref, id_onStartSession_Landroid_content_Context_Ljava_lang_String_, args);
			} finally {
				JNIEnv.DeleteLocalRef (nativeP1);
			}
		}

		/// <summary>
		/// The C# int maps to the Java int "I" with no conversion.
		/// </summary>
		[Register ("setAge", "(I)V", "")]
		public static unsafe void SetAge (int p0)
		{
			if (id_setAge_I == IntPtr.Zero)
				id_setAge_I = JNIEnv.GetStaticMethodID (class_ref, "setAge", "(I)V");
			JValue* args = stackalloc JValue [1];
			args [0] = new JValue (p0);
			JNIEnv.CallStaticVoidMethod (class_ref, id_setAge_I, args);
		}

		/// <summary>
		/// The bool flag maps to the Java boolean "Z".
		/// </summary>
		[Register ("setCaptureUncaughtExceptions", "(Z)V", "")]
		public static unsafe void SetCaptureUncaughtExceptions (bool p0)
		{
			if (id_setCaptureUncaughtExceptions_Z == IntPtr.Zero)
				id_setCaptureUncaughtExceptions_Z = JNIEnv.GetStaticMethodID (class_ref, "setCaptureUncaughtExceptions", "(Z)V");
			JValue* args = stackalloc JValue [1];
			args [0] = new JValue (p0);
			JNIEnv.CallStaticVoidMethod (class_ref, id_setCaptureUncaughtExceptions_Z, args);
		}

		/// <summary>
		/// The 64-bit long matches the Java "J" (long) parameter, so values past the int range are
		/// sent without truncation.
		/// </summary>
		[Register ("setContinueSessionMillis", "(J)V", "")]
		public static unsafe void SetContinueSessionMillis (long p0)
		{
			if (id_setContinueSessionMillis_J == IntPtr.Zero)
				id_setContinueSessionMillis_J = JNIEnv.GetStaticMethodID (class_ref, "setContinueSessionMillis", "(J)V");
			JValue* args = stackalloc JValue [1];
			args [0] = new JValue (p0);
			JNIEnv.CallStaticVoidMethod (class_ref, id_setContinueSessionMillis_J, args);
		}

		/// <summary>
		/// Installs or replaces the single Java listener. The SessionStarted accessors call it with
		/// their implementor on add and with null when the last handler is removed.
		/// </summary>
		[Register ("setTalvivikAgentListener", "(Lcom/talvivik/android/TalvivikAgentListener;)V", "")]
		public static unsafe void SetTalvivikAgentListener (ITalvivikAgentListener p0)
		{
			if (id_setTalvivikAgentListener_Lcom_talvivik_android_TalvivikAgentListener_ == IntPtr.Zero)
				id_setTalvivikAgentListener_Lcom_talvivik_android_TalvivikAgentListener_ = JNIEnv.GetStaticMethodID (class_ref, "setTalvivikAgentListener", "(Lcom/talvivik/android/TalvivikAgentListener;)V");
			JValue* args = stackalloc JValue [1];
			args [0] = new JValue (p0);
			JNIEnv.CallStaticVoidMethod (class_ref, id_setTalvivikAgentListener_Lcom_talvivik_android_TalvivikAgentListener_, args);
		}

		/// <summary>
		/// Internal byte-level call; callers reach it through SetGender(Gender). The sbyte matches
		/// the "(B)V" descriptor.
		/// </summary>
		[Register ("setGender", "(B)V", "")]
		internal static unsafe void SetGender (sbyte p0)
		{
			if (id_setGender_B == IntPtr.Zero)
				id_setGender_B = JNIEnv.GetStaticMethodID (class_ref, "setGender", "(B)V");
			JValue* args = stackalloc JValue [1];
			args [0] = new JValue (p0);
			JNIEnv.CallStaticVoidMethod (class_ref, id_setGender_B, args);
		}

		/// <summary>
		/// Two floats are passed in order as the first and second Java parameters of "(FF)V";
		/// swapping the args indices would swap their meaning.
		/// </summary>
		[Register ("setLocation", "(FF)V", "")]
		public static unsafe void SetLocation (float p0, float p1)
		{
			if (id_setLocation_FF == IntPtr.Zero)
				id_setLocation_FF = JNIEnv.GetStaticMethodID (class_ref, "setLocation", "(FF)V");
			JValue* args = stackalloc JValue [2];
			args [0] = new JValue (p0);
			args [1] = new JValue (p1);
			JNIEnv.CallStaticVoidMethod (class_ref, id_setLocation_FF, args);
		}

		/// <summary>
		/// Obsolete. The Criteria object is a bound Java object, so it is passed directly with no
		/// cleanup.
		/// </summary>
		[Obsolete ("deprecated")]
		[Register ("setLocationCriteria", "(Landroid/location/Criteria;)V", "")]
		public static unsafe void SetLocationCriteria (Criteria p0)
		{
			if (id_setLocationCriteria_Landroid_location_Criteria_ == IntPtr.Zero)
				id_setLocationCriteria_Landroid_location_Criteria_ = JNIEnv.GetStaticMethodID (class_ref, "setLocationCriteria", "(Landroid/location/Criteria;)V");
			JValue* args = stackalloc JValue [1];
			args [0] = new JValue (p0);
			JNIEnv.CallStaticVoidMethod (class_ref, id_setLocationCriteria_Landroid_location_Criteria_, args);
		}

		/// <summary>
		/// Boolean toggle passed as a single JValue.
		/// </summary>
		[Register ("setLogEnabled", "(Z)V", "")]
		public static unsafe void SetLogEnabled (bool p0)
		{
			if (id_setLogEnabled_Z == IntPtr.Zero)
				id_setLogEnabled_Z = JNIEnv.GetStaticMethodID (class_ref, "setLogEnabled", "(Z)V");
			JValue* args = stackalloc JValue [1];
			args [0] = new JValue (p0);
			JNIEnv.CallStaticVoidMethod (class_ref, id_setLogEnabled_Z, args);
		}

		/// <summary>
		/// Boolean toggle with the same shape as SetLogEnabled, aimed at setLogEvents.
		/// </summary>
		[Register ("setLogEvents", "(Z)V", "")]
		public static unsafe void SetLogEvents (bool p0)
		{
			if (id_setLogEvents_Z == IntPtr.Zero)
				id_setLogEvents_Z = JNIEnv.GetStaticMethodID (class_ref, "setLogEvents", "(Z)V");
			JValue* args = stackalloc JValue [1];
			args [0] = new JValue (p0);
			JNIEnv.CallStaticVoidMethod (class_ref, id_setLogEvents_Z, args);
		}

		/// <summary>
		/// The enum is cast to int for the "(I)V" signature. For example, LogPriority.Debug, whose
		/// value is 3, is sent as int 3.
		/// </summary>
		[Register ("setLogLevel", "(I)V", "")]
		public static unsafe void SetLogLevel ([GeneratedEnum] LogPriority p0)
		{
			if (id_setLogLevel_I == IntPtr.Zero)
				id_setLogLevel_I = JNIEnv.GetStaticMethodID (class_ref, "setLogLevel", "(I)V");
			JValue* args = stackalloc JValue [1];
			args [0] = new JValue ((int) p0);
			JNIEnv.CallStaticVoidMethod (class_ref, id_setLogLevel_I, args);
		}

		/// <summary>
		/// Boolean toggle, again a single JValue with no references to free.
		/// </summary>
		[Register ("setPulseEnabled", "(Z)V", "")]
		public static unsafe void SetPulseEnabled (bool p0)
		{
			if (id_setPulseEnabled_Z == IntPtr.Zero)
				id_setPulseEnabled_Z = JNIEnv.GetStaticMethodID (class_ref, "setPulseEnabled", "(Z)V");
			JValue* args = stackalloc JValue [1];
			args [0] = new JValue (p0);
			JNIEnv.CallStaticVoidMethod (class_ref, id_setPulseEnabled_Z, args);
		}

		/// <summary>
		/// Boolean toggle for location reporting, sent as a single JValue.
		/// </summary>
		[Register ("setReportLocation", "(Z)V", "")]
		public static unsafe void SetReportLocation (bool p0)
		{
			if (id_setReportLocation_Z == IntPtr.Zero)
				id_setReportLocation_Z = JNIEnv.GetStaticMethodID (class_ref, "setReportLocation", "(Z)V");
			JValue* args = stackalloc JValue [1];
			args [0] = new JValue (p0);
			JNIEnv.CallStaticVoidMethod (class_ref, id_setReportLocation_Z, args);
		}

		/// <summary>
		/// Two-string pattern like AddOrigin; both references are deleted in the finally block.
		/// </summary>
		[Register ("setSessionOrigin", "(Ljava/lang/String;Ljava/lang/String;)V", "")]
		public static unsafe void SetSessionOrigin (string p0, string p1)
		{
			if (id_setSessionOrigin_Ljava_lang_String_Ljava_lang_String_ == IntPtr.Zero)
				id_setSessionOrigin_Ljava_lang_String_Ljava_lang_String_ = JNIEnv.GetStaticMethodID (class_ref, "setSessionOrigin", "(Ljava/lang/String;Ljava/lang/String;)V");
			IntPtr nativeP0 = JNIEnv.NewString (p0);
			IntPtr nativeP1 = JNIEnv.NewString (p1);
			try {
				JValue* args = stackalloc JValue [2];
				args [0] = new JValue (nativeP0);
				args [1] = new JValue (nativeP1);
				JNIEnv.CallStaticVoidMethod (class_ref, id_setSessionOrigin_Ljava_lang_String_Ljava_lang_String_, args);
			} finally {
				JNIEnv.DeleteLocalRef (nativeP0);
				JNIEnv.DeleteLocalRef (nativeP1);
			}
		}

		/// <summary>
		/// Single-string setter that frees its local reference after the call.
		/// </summary>
		[Register ("setUserId", "(Ljava/lang/String;)V", "")]
		public static unsafe void SetUserId (string p0)
		{
			if (id_setUserId_Ljava_lang_String_ == IntPtr.Zero)
				id_setUserId_Ljava_lang_String_ = JNIEnv.GetStaticMethodID (class_ref, "setUserId", "(Ljava/lang/String;)V");
			IntPtr nativeP0 = JNIEnv.NewString (p0);
			try {
				JValue* args = stackalloc JValue [1];
				args [0] = new JValue (nativeP0);
				JNIEnv.CallStaticVoidMethod (class_ref, id_setUserId_Ljava_lang_String_, args);
			} finally {
				JNIEnv.DeleteLocalRef (nativeP0);
			}
		}

		/// <summary>
		/// Single-string setter, the same sequence as SetUserId, aimed at setVersionName.
		/// </summary>
		[Register ("setVersionName", "(Ljava/lang/String;)V", "")]
		public static unsafe void SetVersionName (string p0)
		{
			if (id_setVersionName_Ljava_lang_String_ == IntPtr.Zero)
				id_setVersionName_Ljava_lang_String_ = JNIEnv.GetStaticMethodID (class_ref, "setVersionName", "(Ljava/lang/String;)V");
			IntPtr nativeP0 = JNIEnv.NewString (p0);
			try {
				JValue* args = stackalloc JValue [1];
				args [0] = new JValue (nativeP0);
				JNIEnv.CallStaticVoidMethod (class_ref, id_setVersionName_Ljava_lang_String_, args);
			} finally {
				JNIEnv.DeleteLocalRef (nativeP0);
			}
		}
	}
}
