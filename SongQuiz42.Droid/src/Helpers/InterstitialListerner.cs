/*
 * Ad listener that only writes an MvvmCross trace line when an interstitial loads, or when it
 * fails, with the error code.
 */
using Android.Gms.Ads;
using MvvmCross.Platform;

namespace SongQuiz42.Droid.Helpers
{
	public class InterstitialListerner : AdListener
	{
		public override void OnAdLoaded ()
		{
			Mvx.Trace ("Interstitial loaded");
		}

		public override void OnAdFailedToLoad (int errorCode)
		{
			Mvx.Trace ("Interstitial failed to load: {0}", errorCode);
		}
	}
}
