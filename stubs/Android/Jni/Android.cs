// Stand-in for the Android types the analytics binding names: Android.Locations.Criteria,
// Android.Util.LogPriority (Android's log levels) and Android.Content.BroadcastReceiver.
using System;
using Android.Runtime;

namespace Android.Locations
{
	[Register ("android/location/Criteria", DoNotGenerateAcw = true)]
	public class Criteria : Java.Lang.Object { }
}

namespace Android.Util
{
	public enum LogPriority { Verbose = 2, Debug = 3, Info = 4, Warn = 5, Error = 6, Assert = 7 }
}

namespace Android.Content
{
	[Register ("android/content/BroadcastReceiver", DoNotGenerateAcw = true)]
	public abstract class BroadcastReceiver : Java.Lang.Object
	{
		protected BroadcastReceiver () { }
		protected BroadcastReceiver (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }
		public abstract void OnReceive (Context context, Intent intent);
	}
}
