// Stand-in for Android.Content: the host half of Context, intents and shared preferences
// (kept in a file under the device's data folder).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Android.App;
using Android.Content.Res;

namespace Android.Content
{
	public abstract partial class Context
	{
		public const string ConnectivityService = "connectivity";
		public Resources Resources => Resources.Instance;
		public AssetManager Assets { get; } = new AssetManager ();
		public string PackageName => Resources.PackageName;
		public ContentResolver ContentResolver { get; } = new ContentResolver ();
		public Context ApplicationContext => Application.Context;

		public virtual void StartActivity (Intent intent)
		{
			// An intent without a component is only printed in this stub, whereas Android starts a
			// matching activity or throws ActivityNotFoundException.
			if (intent.Component != null)
				Host.Looper.Post (_ => Host.Open (intent), null);
			else
				Host.Print ("intent: " + intent);
		}

		/// <summary>
		/// Any name other than the connectivity service gives null in this stub, whereas Android
		/// returns a service for each system name it knows.
		/// </summary>
		public Java.Lang.Object GetSystemService (string name) =>
			name == ConnectivityService ? new Android.Net.ConnectivityManager () : null;

		public ISharedPreferences GetSharedPreferences (string name, FileCreationMode mode) => SharedPreferences.Open (name);
	}

	public enum FileCreationMode { Private = 0 }

	public class ContentResolver : Java.Lang.Object { }

	public class Intent : Java.Lang.Object
	{
		public const string ActionSend = "android.intent.action.SEND";
		public const string ActionView = "android.intent.action.VIEW";
		public const string ActionChooser = "android.intent.action.CHOOSER";
		public const string ExtraText = "android.intent.extra.TEXT";
		public const string ExtraStream = "android.intent.extra.STREAM";
		public const string ExtraTitle = "android.intent.extra.TITLE";
		public const string ExtraIntent = "android.intent.extra.INTENT";

		readonly Dictionary<string, object> extras = new Dictionary<string, object> ();

		public Intent (string action) { Action = action; }
		public Intent (string action, Android.Net.Uri uri) { Action = action; Data = uri; }
		public Intent (Context context, Type type) { Component = type; }

		public string Action { get; }
		public Android.Net.Uri Data { get; }
		public Type Component { get; }
		public string Type { get; private set; }

		public Intent SetType (string type) { Type = type; return this; }
		public Intent PutExtra (string name, string value) { extras [name] = value; return this; }
		public Intent PutExtra (string name, Java.Lang.Object value) { extras [name] = value; return this; }
		/// <summary>
		/// Any stored extra comes back as its ToString text in this stub, whereas Android returns
		/// null when the extra is not a string.
		/// </summary>
		public string GetStringExtra (string name) => extras.TryGetValue (name, out var v) ? v?.ToString () : null;

		public static Intent CreateChooser (Intent target, string title) =>
			new Intent (ActionChooser).PutExtra (ExtraIntent, target).PutExtra (ExtraTitle, title);

		public override string ToString () => string.Join (" ", new [] { Action, Data?.ToString (), Type }.Where (s => s != null)
			.Concat (extras.Select (e => e.Key.Substring (e.Key.LastIndexOf ('.') + 1).ToLowerInvariant () + "=" + (e.Value is Intent ? "[" + e.Value + "]" : e.Value))));
	}

	public interface ISharedPreferences
	{
		int GetInt (string key, int defValue);
		long GetLong (string key, long defValue);
		bool GetBoolean (string key, bool defValue);
		string GetString (string key, string defValue);
		ISharedPreferencesEditor Edit ();
	}

	public interface ISharedPreferencesEditor
	{
		ISharedPreferencesEditor PutInt (string key, int value);
		ISharedPreferencesEditor PutLong (string key, long value);
		ISharedPreferencesEditor PutBoolean (string key, bool value);
		ISharedPreferencesEditor PutString (string key, string value);
		bool Commit ();
		void Apply ();
	}

	/// Preferences as "key=value" lines in DataDir/NAME.prefs; readers and writers may be on any thread.
	sealed class SharedPreferences : ISharedPreferences, ISharedPreferencesEditor
	{
		readonly string path;
		readonly Dictionary<string, string> values = new Dictionary<string, string> ();

		SharedPreferences (string path) { this.path = path; }

		public static SharedPreferences Open (string name) => new SharedPreferences (Path.Combine (Host.DataDir, name + ".prefs"));

		string Get (string key)
		{
			lock (typeof (SharedPreferences))
				return File.Exists (path) ? File.ReadLines (path).Where (l => l.StartsWith (key + "=")).Select (l => l.Substring (key.Length + 1)).LastOrDefault () : null;
		}

		public int GetInt (string key, int defValue) => Get (key) is string s ? int.Parse (s) : defValue;
		public long GetLong (string key, long defValue) => Get (key) is string s ? long.Parse (s) : defValue;
		public bool GetBoolean (string key, bool defValue) => Get (key) is string s ? bool.Parse (s) : defValue;
		public string GetString (string key, string defValue) => Get (key) ?? defValue;
		public ISharedPreferencesEditor Edit () => new SharedPreferences (path);

		ISharedPreferencesEditor Put (string key, object value) { values [key] = value.ToString (); return this; }
		public ISharedPreferencesEditor PutInt (string key, int value) => Put (key, value);
		public ISharedPreferencesEditor PutLong (string key, long value) => Put (key, value);
		public ISharedPreferencesEditor PutBoolean (string key, bool value) => Put (key, value);
		public ISharedPreferencesEditor PutString (string key, string value) => Put (key, value);
		/// <summary>
		/// Apply writes the file at once, like Commit, whereas Android's Apply updates memory at
		/// once and writes to disk in the background.
		/// </summary>
		public void Apply () => Commit ();

		public bool Commit ()
		{
			lock (typeof (SharedPreferences)) {
				Directory.CreateDirectory (Path.GetDirectoryName (path));
				var lines = File.Exists (path) ? File.ReadAllLines (path).Where (l => !values.Keys.Any (k => l.StartsWith (k + "="))) : new string [0];
				File.WriteAllLines (path, lines.Concat (values.Select (v => v.Key + "=" + v.Value)));
			}
			return true;
		}
	}
}
