/*
 * Exposes three statics. Each getter looks up its JNI field id once and keeps it in a static, then
 * on every access reads the Java static field again and wraps the returned local reference,
 * passing its ownership to the wrapper. class_ref finds the Java class by name on first use and
 * keeps it in java_class_handle. ThresholdClass and ThresholdType tie this wrapper type to that
 * class for the binding runtime.
 */
using System;

using Android.Runtime;

namespace Talvivik.Analytics
{
	/// <summary>
	/// The status of a logged event, as the Java agent returns it from logEvent. A bound Java enum: each value is read from its static field, and Name () gives
	/// the Java constant's name.
	/// </summary>
	[Register ("com/talvivik/android/TalvivikEventRecordStatus", DoNotGenerateAcw = true)]
	public sealed class TalvivikEventRecordStatus : Java.Lang.Enum
	{
		static IntPtr RECORDED_jfieldId;

		[Register ("RECORDED")]
		public static TalvivikEventRecordStatus Recorded {
			get {
				// IntPtr.Zero marks an id not yet looked up. The descriptor must match the Java
				// field's type exactly, or the lookup fails.
				if (RECORDED_jfieldId == IntPtr.Zero)
					RECORDED_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "RECORDED", "Lcom/talvivik/android/TalvivikEventRecordStatus;");
				IntPtr __ret = JNIEnv.GetStaticObjectField (class_ref, RECORDED_jfieldId);
				return GetObject<TalvivikEventRecordStatus> (__ret, JniHandleOwnership.TransferLocalRef);
			}
		}

		static IntPtr FAILED_jfieldId;

		[Register ("FAILED")]
		public static TalvivikEventRecordStatus Failed {
			get {
				if (FAILED_jfieldId == IntPtr.Zero)
					FAILED_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "FAILED", "Lcom/talvivik/android/TalvivikEventRecordStatus;");
				IntPtr __ret = JNIEnv.GetStaticObjectField (class_ref, FAILED_jfieldId);
				return GetObject<TalvivikEventRecordStatus> (__ret, JniHandleOwnership.TransferLocalRef);
			}
		}

		static IntPtr DISABLED_jfieldId;

		[Register ("DISABLED")]
		public static TalvivikEventRecordStatus Disabled {
			get {
				if (DISABLED_jfieldId == IntPtr.Zero)
					DISABLED_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "DISABLED", "Lcom/talvivik/android/TalvivikEventRecordStatus;");
				IntPtr __ret = JNIEnv.GetStaticObjectField (class_ref, DISABLED_jfieldId);
				return GetObject<TalvivikEventRecordStatus> (__ret, JniHandleOwnership.TransferLocalRef);
			}
		}

		internal static IntPtr java_class_handle;

		internal static IntPtr class_ref {
			get { return JNIEnv.FindClass ("com/talvivik/android/TalvivikEventRecordStatus", ref java_class_handle); }
		}

		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override Type ThresholdType {
			get { return typeof (TalvivikEventRecordStatus); }
		}

		/// <summary>
		/// The runtime calls this to wrap a Java object it already holds; transfer states who owns
		/// the handle.
		/// </summary>
		internal TalvivikEventRecordStatus (IntPtr javaReference, JniHandleOwnership transfer)
			: base (javaReference, transfer)
		{
		}
	}
}
