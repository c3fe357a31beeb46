/*
 * Launcher activity in portrait without a title bar; it shows the SplashScreen layout while
 * MvvmCross starts, and NoHistory keeps it off the back stack.
 */
using Android.App;
using Android.Content.PM;
using MvvmCross.Droid.Views;

namespace SongQuiz42.Droid
{
	[Activity (Label = "SongQuiz42", MainLauncher = true, NoHistory = true, Theme = "@android:style/Theme.NoTitleBar", ScreenOrientation = ScreenOrientation.Portrait)]
	public class SplashScreen : MvxSplashScreenActivity
	{
		public SplashScreen () : base (Resource.Layout.SplashScreen)
		{
		}
	}
}
