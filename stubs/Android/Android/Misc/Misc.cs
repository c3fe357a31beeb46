// Stand-in for the small Android namespaces the app touches: OS (Bundle), Content.PM, Util,
// Net (connectivity follows Host.Connected), Provider (MediaStore records the saved picture)
// and Media (SoundPool records what it plays, at which volume).
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;

namespace Android.OS
{
	public class Bundle : Java.Lang.Object { }
}

namespace Android.Content.PM
{
	public enum ScreenOrientation { Unspecified = -1, Landscape = 0, Portrait = 1 }
	[Flags] public enum ConfigChanges { Keyboard = 0x10, KeyboardHidden = 0x20, Orientation = 0x80 }
}

namespace Android.Util
{
	public class Property : Java.Lang.Object
	{
		public Property (string name) { Name = name; }
		public string Name { get; }
	}

	public class DisplayMetrics : Java.Lang.Object
	{
		public int WidthPixels, HeightPixels;
	}
}

namespace Android.Net
{
	public class Uri : Java.Lang.Object
	{
		readonly string value;
		Uri (string value) { this.value = value; }
		public static Uri Parse (string uriString) => new Uri (uriString);
		public override string ToString () => value;
	}

	public class NetworkInfo : Java.Lang.Object
	{
		/// <summary>
		/// This stub always reports connected, whereas on Android a network can be present but not
		/// connected; here only a null ActiveNetworkInfo shows being offline.
		/// </summary>
		public bool IsConnected => true;
	}

	public class ConnectivityManager : Java.Lang.Object
	{
		public NetworkInfo ActiveNetworkInfo => Host.Connected ? new NetworkInfo () : null;
	}
}

namespace Android.Provider
{
	public static class MediaStore
	{
		public static class Images
		{
			public static class Media
			{
				static int count;

				public static string InsertImage (ContentResolver cr, Bitmap source, string title, string description)
				{
					Host.Print ("media: saved picture " + title + " (" + source.Width + "x" + source.Height + ")");
					return "content://media/external/images/media/" + ++count;
				}
			}
		}
	}
}

namespace Android.Media
{
	public enum Stream { Music = 3 }

	public class SoundPool : Java.Lang.Object
	{
		readonly List<string> sounds = new List<string> ();

		public SoundPool (int maxStreams, Stream streamType, int srcQuality) { }

		public int Load (AssetFileDescriptor afd, int priority)
		{
			sounds.Add (afd.FileName);
			return sounds.Count;
		}

		/// <summary>
		/// loop, rate and priority are ignored and only the left volume is recorded in this stub,
		/// whereas Android plays, repeats and mixes the sound.
		/// </summary>
		public int Play (int soundID, float leftVolume, float rightVolume, int priority, int loop, float rate)
		{
			if (soundID < 1 || soundID > sounds.Count)
				return 0;
			Host.Print ("sound: " + System.IO.Path.GetFileNameWithoutExtension (sounds [soundID - 1]) + " at volume " + leftVolume.ToString ("0.##"));
			return soundID;
		}

		public void Release () => sounds.Clear ();
	}
}
