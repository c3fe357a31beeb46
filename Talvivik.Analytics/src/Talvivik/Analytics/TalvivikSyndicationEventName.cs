/*
 * Exposes SHARE, LIKE and COMMENT as static properties. Each getter caches its JNI field id on the
 * first read, reads the static field again on every read, and wraps the local reference it gets
 * back, with ownership moving to the wrapper. class_ref looks up the Java class by name once and
 * stores it in java_class_handle. ThresholdClass and ThresholdType report that class and this type
 * to the binding runtime.
 */
using System;

using Android.Runtime;

namespace Talvivik.Analytics
{
	/// <summary>
	/// The names of the syndication events that the syndication form of LogEvent takes. A bound Java enum: each value is read from its static field, and Name () gives
	/// the Java constant's name.
	/// </summary>
	[Register ("com/talvivik/android/TalvivikSyndicationEventName", DoNotGenerateAcw = true)]
	public sealed class TalvivikSyndicationEventName : Java.Lang.Enum
	{
		static IntPtr SHARE_jfieldId;

		[Register ("SHARE")]
		public static TalvivikSyndicationEventName Share {
			get {
				// The descriptor names this enum's own class because each constant is of that
				// type; any mismatch makes GetStaticFieldID fail.
				if (SHARE_jfieldId == IntPtr.Zero)
					SHARE_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "SHARE", "Lcom/talvivik/android/TalvivikSyndicationEventName;");
				IntPtr __ret = JNIEnv.GetStaticObjectField (class_ref, SHARE_jfieldId);
				return GetObject<TalvivikSyndicationEventName> (__ret, JniHandleOwnership.TransferLocalRef);
			}
		}

		static IntPtr LIKE_jfieldId;

		[Register ("LIKE")]
		public static TalvivikSyndicationEventName Like {
			get {
				if (LIKE_jfieldId == IntPtr.Zero)
					LIKE_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "LIKE", "Lcom/talvivik/android/TalvivikSyndicationEventName;");
				IntPtr __ret = JNIEnv.GetStaticObjectField (class_ref, LIKE_jfieldId);
				return GetObject<TalvivikSyndicationEventName> (__ret, JniHandleOwnership.TransferLocalRef);
			}
		}

		static IntPtr COMMENT_jfieldId;

		[Register ("COMMENT")]
		public static TalvivikSyndicationEventName Comment {
			get {
				if (COMMENT_jfieldId == IntPtr.Zero)
					COMMENT_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "COMMENT", "Lcom/talvivik/android/TalvivikSyndicationEventName;");
				IntPtr __ret = JNIEnv.GetStaticObjectField (class_ref, COMMENT_jfieldId);
				return GetObject<TalvivikSyndicationEventName> (__ret, JniHandleOwnership.TransferLocalRef);
			}
		}

		internal static IntPtr java_class_handle;

		internal static IntPtr class_ref {
			get { return JNIEnv.FindClass ("com/talvivik/android/TalvivikSyndicationEventName", ref java_class_handle); }
		}

		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override Type ThresholdType {
			get { return typeof (TalvivikSyndicationEventName); }
		}

		/// <summary>
		/// The runtime calls this to wrap a Java reference it already holds, so no new Java object
		/// is made.
		/// </summary>
		internal TalvivikSyndicationEventName (IntPtr javaReference, JniHandleOwnership transfer)
			: base (javaReference, transfer)
		{
		}
	}
}
