/*
 * Creates an interstitial for an ad unit id; CustomBuild then starts loading it and returns the
 * same ad, so the two calls can be chained.
 */
using Android.Content;
using Android.Gms.Ads;
using SongQuiz42.Droid.Helpers;

namespace Admob.Droid
{
	public static class AdWrapper
	{
		public static InterstitialAd ConstructFullPageAdd (Context context, string unitId)
		{
			return new InterstitialAd (context) { AdUnitId = unitId };
		}

		/// Loads the ad with a request that names the test devices.
		public static InterstitialAd CustomBuild (InterstitialAd ad)
		{
			// The emulator is always added first, then each id in TestDevices.TestDevicesList.
			var requestBuilder = new AdRequest.Builder ().AddTestDevice (AdRequest.DeviceIdEmulator);
			foreach (var deviceId in TestDevices.TestDevicesList)
				requestBuilder.AddTestDevice (deviceId);
			ad.LoadAd (requestBuilder.Build ());
			return ad;
		}
	}
}
