/*
 * Sends the player to this app's store listing through a market: link.
 */
using Android.App;
using Android.Content;
using KpopQuiz.Core.Services;

namespace SongQuiz42.Droid.Services
{
	public class AppInfo : IAppInfo
	{
		/// Opens the store page of this app.
		public void RateThisGame ()
		{
			var context = Application.Context;
			// The package name makes the link point at this app.
			context.StartActivity (new Intent (Intent.ActionView, Android.Net.Uri.Parse ("market://details?id=" + context.PackageName)));
		}
	}
}
