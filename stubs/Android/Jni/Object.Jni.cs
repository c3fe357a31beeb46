// Stand-in for Mono.Android's Java.Lang.Object (JNI half): the handle to the Java object a peer
// stands for, the handle constructor and GetObject; and the Java.Lang.Enum and Throwable peers.
// An object made in C# is its own Java side: its handle names itself.
using System;
using System.Reflection;
using Android.Runtime;
using Java.Interop;

namespace Java.Lang
{
	public partial class Object : IJavaObject
	{
		IntPtr handle;

		public Object ()
		{
		}

		public Object (IntPtr handle, JniHandleOwnership transfer)
		{
			this.handle = JNIEnv.NewGlobalRef (handle);
			if (transfer == JniHandleOwnership.TransferLocalRef)
				JNIEnv.DeleteLocalRef (handle);
		}

		public IntPtr Handle => handle != IntPtr.Zero ? handle : (handle = JNIEnv.NewGlobalRef ((object) this));

		protected virtual IntPtr ThresholdClass => IntPtr.Zero;

		protected virtual Type ThresholdType => typeof (Object);

		/// The peer of a Java object: the managed object itself, else a new wrapper of the type
		/// that TypeManager maps the object's Java class to.
		public static T GetObject<T> (IntPtr handle, JniHandleOwnership transfer) where T : class, IJavaObject
		{
			var target = JNIEnv.Target (handle);
			if (target == null || target is T) {
				if (transfer == JniHandleOwnership.TransferLocalRef)
					JNIEnv.DeleteLocalRef (handle);
				return (T) target;
			}
			var type = TypeManager.GetJavaToManagedType (((JavaEnum) target).ClassName);
			return (T) Activator.CreateInstance (type, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new object [] { handle, transfer }, null);
		}
	}

	[Register ("java/lang/Enum", DoNotGenerateAcw = true)]
	public abstract class Enum : Object
	{
		static IntPtr java_class_handle;
		static IntPtr id_name;

		protected Enum (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }

		public string Name ()
		{
			var class_ref = JNIEnv.FindClass ("java/lang/Enum", ref java_class_handle);
			if (id_name == IntPtr.Zero)
				id_name = JNIEnv.GetMethodID (class_ref, "name", "()Ljava/lang/String;");
			return JNIEnv.GetString (JNIEnv.CallObjectMethod (Handle, id_name), JniHandleOwnership.TransferLocalRef);
		}

		public override string ToString () => Name ();
	}

	[Register ("java/lang/Throwable", DoNotGenerateAcw = true)]
	public class Throwable : Object
	{
		public Throwable (string message) { Message = message; }
		public string Message { get; }
	}
}
