// Stand-in for Mono.Android's JNI layer (Android.Runtime: JNIEnv, JValue, JniHandleOwnership,
// IJavaObject, JavaDictionary, GeneratedEnumAttribute). There is no Java VM: a handle names a
// managed object standing for the Java one (a peer, a string, a map copy, a class, a method ID),
// and a call is dispatched by class, method name and signature to a Java-side stand-in class
// (Classes), or, for a managed peer that implements a Java interface, to its managed method.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using Com.Talvivik.Android;

namespace Android.Runtime
{
	public enum JniHandleOwnership { DoNotTransfer = 0, TransferLocalRef = 1, TransferGlobalRef = 2 }

	public interface IJavaObject : IDisposable
	{
		IntPtr Handle { get; }
	}

	[AttributeUsage (AttributeTargets.Parameter | AttributeTargets.ReturnValue)]
	public sealed class GeneratedEnumAttribute : Attribute { }

	[StructLayout (LayoutKind.Explicit)]
	public struct JValue
	{
		[FieldOffset (0)] internal bool z;
		[FieldOffset (0)] internal sbyte b;
		[FieldOffset (0)] internal int i;
		[FieldOffset (0)] internal long j;
		[FieldOffset (0)] internal float f;
		[FieldOffset (0)] internal IntPtr l;

		public JValue (bool value) { this = default; z = value; }
		public JValue (sbyte value) { this = default; b = value; }
		public JValue (int value) { this = default; i = value; }
		public JValue (long value) { this = default; j = value; }
		public JValue (float value) { this = default; f = value; }
		public JValue (IntPtr value) { this = default; l = value; }
		public JValue (IJavaObject value) : this (value == null ? IntPtr.Zero : value.Handle) { }
	}

	/// A java.util.HashMap made from a managed dictionary: the Java side gets its own copy.
	public static class JavaDictionary<K, V>
	{
		public static IntPtr ToLocalJniHandle (IDictionary<K, V> dictionary) =>
			dictionary == null ? IntPtr.Zero : JNIEnv.NewLocalRef (new Dictionary<K, V> (dictionary));
	}

	public static class JNIEnv
	{
		sealed record JavaClassRef (string Name);
		sealed record MethodId (string Class, string Name, string Signature);

		/// A Java-side class: answers a method ("name(signature)") or static field ("NAME") for a
		/// target (null when static) and its arguments.
		public delegate object JavaClass (object target, string member, object [] args);

		/// The Java classes there are, by JNI name.
		static readonly Dictionary<string, JavaClass> classes = new Dictionary<string, JavaClass> {
			["java/lang/Enum"] = (target, member, args) => member == "name()Ljava/lang/String;" ? ((JavaEnum) target).Name : throw NoSuchMember (member),
		};

		static long lastHandle;
		static readonly ConcurrentDictionary<IntPtr, object> globals = new ConcurrentDictionary<IntPtr, object> ();
		[ThreadStatic] static Dictionary<IntPtr, object> locals;

		/// The runtime's start: the Java side is loaded and each assembly's Java-to-managed type
		/// mappings are registered, as Xamarin's runtime does.
		static JNIEnv ()
		{
			TalvivikAgentService.Load (classes);
			AppDomain.CurrentDomain.AssemblyLoad += (sender, e) => RegisterPackages (e.LoadedAssembly);
			foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies ())
				RegisterPackages (assembly);
		}

		static void RegisterPackages (Assembly assembly) =>
			assembly.GetType ("Java.Interop.__TypeRegistrations")?.GetMethod ("RegisterPackages")?.Invoke (null, null);

		internal static Exception NoSuchMember (string member) => new MissingMemberException ("java.lang.NoSuchMethodError: " + member);

		/// Local references alive on this thread (read back by the tests for leaks).
		public static int LocalReferenceCount => locals?.Count ?? 0;

		static IntPtr NextHandle () => new IntPtr (Interlocked.Increment (ref lastHandle));

		internal static IntPtr NewLocalRef (object target)
		{
			if (target == null)
				return IntPtr.Zero;
			var handle = NextHandle ();
			(locals ??= new Dictionary<IntPtr, object> ()) [handle] = target;
			return handle;
		}

		internal static IntPtr NewGlobalRef (object target)
		{
			var handle = NextHandle ();
			globals [handle] = target;
			return handle;
		}

		public static IntPtr NewGlobalRef (IntPtr handle) => handle == IntPtr.Zero ? IntPtr.Zero : NewGlobalRef (Target (handle));

		/// The object a handle names; null for IntPtr.Zero.
		internal static object Target (IntPtr handle)
		{
			if (handle == IntPtr.Zero)
				return null;
			if (locals != null && locals.TryGetValue (handle, out var local))
				return local;
			return globals.TryGetValue (handle, out var global) ? global : throw new ArgumentException ("invalid JNI reference " + handle);
		}

		public static void DeleteLocalRef (IntPtr handle)
		{
			locals?.Remove (handle);
		}

		public static IntPtr NewString (string text) => NewLocalRef (text);

		public static string GetString (IntPtr handle, JniHandleOwnership transfer)
		{
			var text = (string) Target (handle);
			if (transfer == JniHandleOwnership.TransferLocalRef)
				DeleteLocalRef (handle);
			return text;
		}

		public static IntPtr FindClass (string className) => NewGlobalRef (new JavaClassRef (className));

		public static IntPtr FindClass (string className, ref IntPtr cachedJniClassHandle)
		{
			if (cachedJniClassHandle == IntPtr.Zero)
				cachedJniClassHandle = FindClass (className);
			return cachedJniClassHandle;
		}

		public static IntPtr GetStaticMethodID (IntPtr jclass, string name, string signature) => GetMethodID (jclass, name, signature);

		public static IntPtr GetMethodID (IntPtr jclass, string name, string signature) =>
			NewGlobalRef (new MethodId (((JavaClassRef) Target (jclass)).Name, name, signature));

		public static IntPtr GetStaticFieldID (IntPtr jclass, string name, string signature) => GetMethodID (jclass, name, null);

		public static IntPtr GetStaticObjectField (IntPtr jclass, IntPtr jfieldID)
		{
			var field = (MethodId) Target (jfieldID);
			return NewLocalRef (classes [field.Class] (null, field.Name, new object [0]));
		}

		public static unsafe void CallStaticVoidMethod (IntPtr jclass, IntPtr jmethod) => CallStaticVoidMethod (jclass, jmethod, null);
		public static unsafe void CallStaticVoidMethod (IntPtr jclass, IntPtr jmethod, JValue* args) => Call (IntPtr.Zero, jmethod, args);
		public static unsafe bool CallStaticBooleanMethod (IntPtr jclass, IntPtr jmethod) => (bool) Call (IntPtr.Zero, jmethod, null);
		public static unsafe int CallStaticIntMethod (IntPtr jclass, IntPtr jmethod) => (int) Call (IntPtr.Zero, jmethod, null);
		public static unsafe IntPtr CallStaticObjectMethod (IntPtr jclass, IntPtr jmethod) => CallStaticObjectMethod (jclass, jmethod, null);
		public static unsafe IntPtr CallStaticObjectMethod (IntPtr jclass, IntPtr jmethod, JValue* args) => NewLocalRef (Call (IntPtr.Zero, jmethod, args));
		public static unsafe void CallVoidMethod (IntPtr jobject, IntPtr jmethod) => CallVoidMethod (jobject, jmethod, null);
		public static unsafe void CallVoidMethod (IntPtr jobject, IntPtr jmethod, JValue* args) => Call (jobject, jmethod, args);
		public static unsafe IntPtr CallObjectMethod (IntPtr jobject, IntPtr jmethod) => NewLocalRef (Call (jobject, jmethod, null));

		static unsafe object Call (IntPtr jobject, IntPtr jmethod, JValue* args)
		{
			var method = (MethodId) Target (jmethod);
			var values = new List<object> ();
			for (int p = 1, n = 0; method.Signature [p] != ')'; p++, n++) {
				switch (method.Signature [p]) {
				case 'Z': values.Add (args [n].z); break;
				case 'B': values.Add (args [n].b); break;
				case 'I': values.Add (args [n].i); break;
				case 'J': values.Add (args [n].j); break;
				case 'F': values.Add (args [n].f); break;
				case 'L': p = method.Signature.IndexOf (';', p); values.Add (Target (args [n].l)); break;
				default: throw new NotSupportedException (method.Signature);
				}
			}
			return Invoke (Target (jobject), method.Class, method.Name, method.Signature, values.ToArray ());
		}

		/// A Java method call: the Java-side class runs it; a method of a Java interface that a
		/// managed peer implements runs the managed method, through the native callback its
		/// [Register] connector names ("GetXHandler:Invoker type").
		public static object Invoke (object target, string className, string name, string signature, object [] args)
		{
			if (classes.TryGetValue (className, out var javaClass))
				return javaClass (target, name + signature, args);
			var peer = (Java.Lang.Object) target;
			var register = peer.GetType ().GetInterfaces ().SelectMany (i => i.GetMethods ())
				.Select (m => m.GetCustomAttribute<RegisterAttribute> ())
				.FirstOrDefault (r => r != null && r.Name == name && r.Signature == signature) ?? throw NoSuchMember (name + signature);
			var connector = register.Connector.Split (':', 2);
			var handler = (Delegate) Type.GetType (connector [1], true).GetMethod (connector [0], BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).Invoke (null, null);
			return handler.DynamicInvoke (new object [] { IntPtr.Zero, peer.Handle }.Concat (args).ToArray ());
		}
	}

	/// A constant of a Java enum on the Java side.
	public sealed record JavaEnum (string ClassName, string Name);
}
