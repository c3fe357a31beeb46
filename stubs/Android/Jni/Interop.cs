// Stand-in for Mono.Android's Java.Interop.TypeManager (Java class name to managed type, by the
// packages each binding registers) and EventHelper (one listener implementor shared by the
// handlers of a C# event).
using System;
using System.Collections.Generic;

namespace Java.Interop
{
	public static class TypeManager
	{
		static readonly Dictionary<string, Converter<string, Type>> packages = new Dictionary<string, Converter<string, Type>> ();

		public static void RegisterPackages (string [] packages, Converter<string, Type> [] lookups)
		{
			lock (TypeManager.packages)
				for (int i = 0; i < packages.Length; i++)
					TypeManager.packages [packages [i]] = lookups [i];
		}

		/// The managed type name of a "java/Name:Managed.Name" mapping, or null.
		public static string LookupTypeMapping (string [] mappings, string javaType)
		{
			foreach (var mapping in mappings)
				if (mapping.StartsWith (javaType + ":"))
					return mapping.Substring (javaType.Length + 1);
			return null;
		}

		internal static Type GetJavaToManagedType (string className)
		{
			Converter<string, Type> lookup;
			lock (packages)
				packages.TryGetValue (className.Substring (0, Math.Max (0, className.LastIndexOf ('/'))), out lookup);
			return lookup?.Invoke (className) ?? throw new TypeLoadException ("no managed type for " + className);
		}
	}

	public static class EventHelper
	{
		/// Makes and installs the implementor when there is none alive, then adds the handler to it.
		public static void AddEventHandler<TInterface, TImplementor> (ref WeakReference implementor,
				Func<TImplementor> creator, Action<TInterface> setListener, Action<TImplementor> add)
			where TImplementor : Java.Lang.Object, TInterface
		{
			var current = implementor?.Target as TImplementor;
			if (current == null) {
				current = creator ();
				implementor = new WeakReference (current, true);
				setListener (current);
			}
			add (current);
		}

		/// Removes the handler; once the implementor has none left, the listener is unset.
		public static void RemoveEventHandler<TInterface, TImplementor> (ref WeakReference implementor,
				Func<TImplementor, bool> empty, Action<TInterface> unsetListener, Action<TImplementor> remove)
			where TImplementor : Java.Lang.Object, TInterface
		{
			var current = implementor?.Target as TImplementor;
			if (current == null)
				return;
			remove (current);
			if (empty (current)) {
				unsetListener (current);
				implementor = null;
			}
		}
	}
}
