// Stand-in for Android's Resources and AssetManager: the app's Resource class (made at build
// time from Resources/) names the ids; values, layouts, anims, drawables and assets are read
// from the build output.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Android.App;

namespace Android.Content.Res
{
	public class Resources : Java.Lang.Object
	{
		static Resources instance;
		static Dictionary<int, (string type, string name)> byId;
		static Dictionary<string, int> byName;
		static Dictionary<string, string> values;

		internal static Resources Instance => instance ??= Load ();
		public static readonly string Root = Path.Combine (AppContext.BaseDirectory, "Resources");
		public string PackageName { get; private set; }

		static Resources Load ()
		{
			var resource = Host.App.GetTypes ().First (t => t.Name == "Resource" && t.GetNestedType ("Id") != null);
			var ids = resource.GetNestedTypes ().SelectMany (n => n.GetFields ().Select (f => (id: (int) f.GetValue (null),
				type: n.Name switch { "Animation" => "anim", var s => s.ToLowerInvariant () }, name: f.Name))).ToList ();
			byId = ids.GroupBy (i => i.id).ToDictionary (g => g.Key, g => (g.First ().type, g.First ().name));
			byName = ids.GroupBy (i => i.type + "/" + i.name).ToDictionary (g => g.Key, g => g.First ().id);
			// Only the unqualified values folder is read in this stub, whereas Android also picks
			// qualified folders such as values-xx by device configuration.
			values = Directory.GetFiles (Path.Combine (Root, "values"), "*.xml").SelectMany (f => XDocument.Load (f).Root.Elements ())
				.Where (e => e.Attribute ("name") != null).GroupBy (e => e.Name.LocalName + "/" + e.Attribute ("name").Value.Replace ('.', '_'))
				.ToDictionary (g => g.Key, g => g.First ().Value.Replace ("\\'", "'").Replace ("\\\"", "\"").Replace ("\\n", "\n"));
			var manifest = XDocument.Load (Path.Combine (AppContext.BaseDirectory, "Properties", "AndroidManifest.xml"));
			return new Resources { PackageName = manifest.Root.Attribute ("package").Value };
		}

		internal static string EntryName (int id) => Instance != null && byId.TryGetValue (id, out var e) ? e.name : null;

		internal static string FileOf (int id, string folder) =>
			Directory.GetFiles (Path.Combine (Root, folder)).First (f => Path.GetFileNameWithoutExtension (f).Equals (GetEntry (id).name, StringComparison.OrdinalIgnoreCase));

		static (string type, string name) GetEntry (int id) =>
			Instance != null && byId.TryGetValue (id, out var e) ? e : throw new NotFoundException ("Resource ID #0x" + id.ToString ("x"));

		string Value (int id, string type)
		{
			var e = GetEntry (id);
			return values.TryGetValue (type + "/" + e.name, out var v) ? v : throw new NotFoundException (type + " resource " + e.name);
		}

		public string GetString (int id) => Value (id, "string");
		public string GetText (int id) => Value (id, "string");
		public int GetInteger (int id) => int.Parse (Value (id, "integer"));
		public Android.Graphics.Color GetColor (int id) => Android.Graphics.Color.ParseColor (Value (id, "color"));
		public string GetResourceEntryName (int id) => GetEntry (id).name;
		/// <summary>
		/// defPackage is ignored in this stub, whereas Android looks the name up in that package; a
		/// name that is not found gives 0, as on Android.
		/// </summary>
		public int GetIdentifier (string name, string defType, string defPackage) =>
			Instance != null && byName.TryGetValue (defType + "/" + name, out var id) ? id : 0;

		public class NotFoundException : Exception
		{
			public NotFoundException (string message) : base (message) { }
		}
	}

	public class AssetManager : Java.Lang.Object
	{
		public static readonly string Root = Path.Combine (AppContext.BaseDirectory, "Assets");

		public AssetFileDescriptor OpenFd (string fileName) =>
			File.Exists (Path.Combine (Root, fileName)) ? new AssetFileDescriptor (fileName) : throw new FileNotFoundException (fileName);
	}

	public class AssetFileDescriptor : Java.Lang.Object
	{
		public AssetFileDescriptor (string fileName) { FileName = fileName; }
		public string FileName { get; }
	}
}
