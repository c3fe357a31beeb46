/*
 * Builds every dialog with AlertDialog.Builder on the activity that MvvmCross reports as topmost,
 * looked up anew at each call. Alert calls done whether the player taps OK or cancels the dialog,
 * and AlertAsync turns that callback into a task. ConfirmAsync completes true on OK and false on
 * Cancel or on dismissal.
 */
using System;
using System.Threading.Tasks;
using Android.App;
using KpopQuiz.Core.Services.UserInteraction;
using MvvmCross.Platform;
using MvvmCross.Platform.Droid.Platform;

namespace SongQuiz42.Droid.Services
{
	/// Alerts and confirmations as AlertDialogs on the top activity; a title or message that names
	/// a string resource shows that string.
	public class UserInteraction : IUserInteraction
	{
		Activity CurrentActivity => Mvx.Resolve<IMvxAndroidCurrentTopActivity> ().Activity;

		string Text (string key)
		{
			var resources = CurrentActivity.Resources;
			// A null key skips the lookup. A key that names no string resource gives id 0, so the
			// key itself is shown.
			int id = key == null ? 0 : resources.GetIdentifier (key, "string", CurrentActivity.PackageName);
			return id == 0 ? key : resources.GetString (id);
		}

		public void Alert (string message, Action done = null, string title = "", string okButton = "OK")
		{
			var dialog = new AlertDialog.Builder (CurrentActivity)
				.SetTitle (Text (title))
				.SetMessage (Text (message))
				.SetPositiveButton (okButton, delegate { done?.Invoke (); })
				.Create ();
			dialog.CancelEvent += delegate { done?.Invoke (); };
			dialog.Show ();
		}

		public Task AlertAsync (string message, string title = "", string okButton = "OK")
		{
			var tcs = new TaskCompletionSource<object> ();
			// The alert's callback completes the task; TrySetResult keeps a second signal from
			// throwing.
			Alert (message, () => tcs.TrySetResult (null), title, okButton);
			return tcs.Task;
		}

		public Task<bool> ConfirmAsync (string message, string title = "", string okButton = "OK", string cancelButton = "Cancel")
		{
			var tcs = new TaskCompletionSource<bool> ();
			var dialog = new AlertDialog.Builder (CurrentActivity)
				.SetTitle (Text (title))
				.SetMessage (Text (message))
				.SetPositiveButton (okButton, delegate { tcs.TrySetResult (true); })
				.SetNegativeButton (cancelButton, delegate { tcs.TrySetResult (false); })
				.Create ();
			// Cancelling by back or an outside touch counts as a refusal; TrySetResult lets only
			// the first of the button and cancel signals set the result.
			dialog.CancelEvent += delegate { tcs.TrySetResult (false); };
			dialog.Show ();
			return tcs.Task;
		}
	}
}
