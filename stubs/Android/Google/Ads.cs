// Stand-in for Google Play services ads (Android.Gms.Ads): an ad service is not rebuilt; banners
// and interstitials load and show nothing, and the device records each step.
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Views;

namespace Android.Gms.Ads
{
	/// <summary>
	/// Ads load at once and Show opens and closes immediately, whereas the real SDK loads over the
	/// network and closes only when the user dismisses the ad.
	/// </summary>
	public class AdSize : Java.Lang.Object
	{
		public static readonly AdSize SmartBanner = new AdSize ();
	}

	public class AdRequest : Java.Lang.Object
	{
		public const string DeviceIdEmulator = "emulator";
		AdRequest (List<string> testDevices) { TestDevices = testDevices; }
		public IReadOnlyList<string> TestDevices { get; }

		public class Builder : Java.Lang.Object
		{
			readonly List<string> testDevices = new List<string> ();
			public Builder AddTestDevice (string deviceId) { testDevices.Add (deviceId); return this; }
			public AdRequest Build () => new AdRequest (testDevices);
		}
	}

	public abstract class AdListener : Java.Lang.Object
	{
		public virtual void OnAdLoaded () { }
		public virtual void OnAdOpened () { }
		public virtual void OnAdClosed () { }
		public virtual void OnAdFailedToLoad (int errorCode) { }
	}

	[Android.Runtime.Register ("com/google/android/gms/ads/AdView", DoNotGenerateAcw = true)]
	public class AdView : ViewGroup
	{
		public AdView (Context context) : base (context) { }
		public AdSize AdSize { get; set; }
		public string AdUnitId { get; set; }
		public void LoadAd (AdRequest request) => Host.Print ("ad: banner " + AdUnitId + " loaded (" + request.TestDevices.Count + " test devices)");
		public void Pause () => Host.Print ("ad: banner paused");
		public void Resume () => Host.Print ("ad: banner resumed");
		internal override string Details => AdUnitId;
	}

	public class InterstitialAd : Java.Lang.Object
	{
		public InterstitialAd (Context context) { }
		public string AdUnitId { get; set; }
		public AdListener AdListener { get; set; }
		public bool IsLoaded { get; private set; }

		public void LoadAd (AdRequest request)
		{
			IsLoaded = true;
			Host.Print ("ad: interstitial " + AdUnitId + " loaded");
			AdListener?.OnAdLoaded ();
		}

		public void Show ()
		{
			Host.Print ("ad: interstitial " + AdUnitId + " shown");
			AdListener?.OnAdOpened ();
			AdListener?.OnAdClosed ();
		}
	}
}
