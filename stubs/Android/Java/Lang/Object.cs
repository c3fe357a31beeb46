// Stand-in for Mono.Android's Java.Lang.Object (host half): the managed peer of a Java object.
// Its Java class name comes from the [Register] name of the nearest registered type.
// The JNI half (Handle, the handle constructor) is in Jni/.
using System;
using System.Text.RegularExpressions;
using Android.Runtime;

namespace Java.Lang
{
	public partial class Object : IDisposable
	{
		public Class Class => new Class (JavaName (GetType ()));

		internal static string JavaName (Type type)
		{
			for (var t = type; t != null; t = t.BaseType)
				foreach (RegisterAttribute r in t.GetCustomAttributes (typeof (RegisterAttribute), false))
					return r.Name.Replace ('/', '.');
			return "java.lang.Object";
		}

		public void Dispose ()
		{
			Dispose (true);
		}

		protected virtual void Dispose (bool disposing)
		{
		}

		public static implicit operator Object (string value) => value == null ? null : new String (value);
		public static implicit operator Object (int value) => new Integer (value);
	}

	public sealed class Class
	{
		public Class (string name) { Name = name; }
		public string Name { get; }
	}

	[Register ("java/lang/String", DoNotGenerateAcw = true)]
	public sealed class String : Object
	{
		readonly string value;
		public String (string value) { this.value = value; }
		public override string ToString () => value;

		/// Formats Java-style: %s, %d (and %%) take the arguments in order.
		public static string Format (string format, params Object[] args)
		{
			int i = 0;
			return Regex.Replace (format, "%(\\d+\\$)?[sd%]", m => m.Value == "%%" ? "%"
				: args [m.Groups [1].Success ? int.Parse (m.Groups [1].Value.TrimEnd ('$')) - 1 : i++]?.ToString () ?? "null");
		}
	}

	[Register ("java/lang/Integer", DoNotGenerateAcw = true)]
	public sealed class Integer : Object
	{
		readonly int value;
		public Integer (int value) { this.value = value; }
		public override string ToString () => value.ToString ();
	}
}
