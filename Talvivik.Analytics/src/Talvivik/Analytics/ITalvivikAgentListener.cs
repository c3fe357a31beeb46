using System;

using Android.Runtime;

namespace Talvivik.Analytics
{
	/// <summary>
	/// The Java agent's listener interface. Its invoker calls a Java-side listener through JNI and
	/// holds the native callback by which Java reaches a managed implementation.
	/// </summary>
	[Register ("com/talvivik/android/TalvivikAgentListener", "", "Talvivik.Analytics.ITalvivikAgentListenerInvoker")]
	public interface ITalvivikAgentListener : IJavaObject
	{
		[Register ("onSessionStarted", "()V", "GetOnSessionStartedHandler:Talvivik.Analytics.ITalvivikAgentListenerInvoker, Talvivik.Analytics")]
		void OnSessionStarted ();
	}

	[Register ("com/talvivik/android/TalvivikAgentListener", DoNotGenerateAcw = true)]
	internal sealed class ITalvivikAgentListenerInvoker : Java.Lang.Object, ITalvivikAgentListener
	{
		static IntPtr java_class_handle;

		static IntPtr class_ref {
			get { return JNIEnv.FindClass ("com/talvivik/android/TalvivikAgentListener", ref java_class_handle); }
		}

		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override Type ThresholdType {
			get { return typeof (ITalvivikAgentListenerInvoker); }
		}

		public ITalvivikAgentListenerInvoker (IntPtr handle, JniHandleOwnership transfer)
			: base (handle, transfer)
		{
		}

		/// <summary>
		/// Java's call of onSessionStarted on a managed listener arrives here and goes on to the
		/// managed OnSessionStarted of the object behind native__this.
		/// </summary>
		static Delegate cb_onSessionStarted;

		static Delegate GetOnSessionStartedHandler ()
		{
			if (cb_onSessionStarted == null)
				cb_onSessionStarted = new Action<IntPtr, IntPtr> (n_OnSessionStarted);
			return cb_onSessionStarted;
		}

		static void n_OnSessionStarted (IntPtr jnienv, IntPtr native__this)
		{
			ITalvivikAgentListener __this = GetObject<ITalvivikAgentListener> (native__this, JniHandleOwnership.DoNotTransfer);
			__this.OnSessionStarted ();
		}

		static IntPtr id_onSessionStarted;

		public void OnSessionStarted ()
		{
			if (id_onSessionStarted == IntPtr.Zero)
				id_onSessionStarted = JNIEnv.GetMethodID (class_ref, "onSessionStarted", "()V");
			JNIEnv.CallVoidMethod (Handle, id_onSessionStarted);
		}
	}

	/// <summary>
	/// The managed listener behind the SessionStarted event: every handler of the event is in
	/// Handler, and a session start raises them all.
	/// </summary>
	[Register ("mono/com/talvivik/android/TalvivikAgentListenerImplementor")]
	internal sealed class ITalvivikAgentListenerImplementor : Java.Lang.Object, ITalvivikAgentListener
	{
		object sender;

		public ITalvivikAgentListenerImplementor (object sender)
		{
			this.sender = sender;
		}

		public EventHandler Handler;

		public void OnSessionStarted ()
		{
			var __h = Handler;
			if (__h != null)
				__h (sender, new EventArgs ());
		}

		internal static bool __IsEmpty (ITalvivikAgentListenerImplementor value)
		{
			return value.Handler == null;
		}
	}
}
