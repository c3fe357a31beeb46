/*
 * Binds the Java receiver class for use from managed code. The public constructor maps to Java's
 * no-argument constructor, the protected one wraps an existing handle, and OnReceive forwards to
 * the Java method. The method id is looked up once and cached, and class_ref finds the class by
 * name on first use.
 */
using System;

using Android.Content;
using Android.Runtime;

namespace Talvivik.Analytics
{
	/// <summary>
	/// The agent's install receiver: Android hands it the install broadcast, and onReceive passes
	/// the intent on to the Java agent.
	/// </summary>
	[Register ("com/talvivik/android/TalvivikInstallReceiver", DoNotGenerateAcw = true)]
	public class TalvivikInstallReceiver : BroadcastReceiver
	{
		internal static IntPtr java_class_handle;

		internal static IntPtr class_ref {
			get { return JNIEnv.FindClass ("com/talvivik/android/TalvivikInstallReceiver", ref java_class_handle); }
		}

		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override Type ThresholdType {
			get { return typeof (TalvivikInstallReceiver); }
		}

		protected TalvivikInstallReceiver (IntPtr javaReference, JniHandleOwnership transfer)
			: base (javaReference, transfer)
		{
		}

		[Register (".ctor", "()V", "")]
		public TalvivikInstallReceiver ()
		{
		}

		static IntPtr id_onReceive_Landroid_content_Context_Landroid_content_Intent_;

		[Register ("onReceive", "(Landroid/content/Context;Landroid/content/Intent;)V", "")]
		public override unsafe void OnReceive (Context p0, Intent p1)
		{
			if (id_onReceive_Landroid_content_Context_Landroid_content_Intent_ == IntPtr.Zero)
				id_onReceive_Landroid_content_Context_Landroid_content_Intent_ = JNIEnv.GetMethodID (class_ref, "onReceive", "(Landroid/content/Context;Landroid/content/Intent;)V");
			// Both arguments go into a two-slot JValue array on the stack, in the Java signature's
			// order: Context, then Intent.
			JValue* args = stackalloc JValue [2];
			args [0] = new JValue (p0);
			args [1] = new JValue (p1);
			JNIEnv.CallVoidMethod (Handle, id_onReceive_Landroid_content_Context_Landroid_content_Intent_, args);
		}
	}
}
