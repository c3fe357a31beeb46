/*
 * Maps Java class names under the com/talvivik/android package to managed types: RegisterPackages
 * hands TypeManager the package prefix plus a converter, and each conversion looks the name up in
 * a lazily built table of "java:managed" pairs.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Java.Interop {
	class __TypeRegistrations {
		static string[] package_com_talvivik_android_mappings;
	
		public static void RegisterPackages ()
		{
			TypeManager.RegisterPackages (
				new string[]{
					"com/talvivik/android"
				},
				new Converter<string, Type>[] {
					new Converter<string, Type> (lookup_com_talvivik_android_package)
				}
			);
		}
	
		static Type Lookup (string[] mappings, string javaType)
		{
			string t = TypeManager.LookupTypeMapping (mappings, javaType);
			// A Java name with no table entry yields null instead of an exception.
			if (t == null)
				return null;
			return Type.GetType (t);
		}
	
		static Type lookup_com_talvivik_android_package (string klass)
		{
			// The table is built on the first lookup and reused by later ones.
			if (package_com_talvivik_android_mappings == null)
				package_com_talvivik_android_mappings = new string[] {
					"com/talvivik/android/TalvivikAgent:Talvivik.Analytics.TalvivikAgent",
					"com/talvivik/android/TalvivikEventRecordStatus:Talvivik.Analytics.TalvivikEventRecordStatus",
					"com/talvivik/android/TalvivikInstallReceiver:Talvivik.Analytics.TalvivikInstallReceiver",
					"com/talvivik/android/TalvivikSyndicationEventName:Talvivik.Analytics.TalvivikSyndicationEventName",
				};
			return Lookup (package_com_talvivik_android_mappings, klass);
		}
	}
}
