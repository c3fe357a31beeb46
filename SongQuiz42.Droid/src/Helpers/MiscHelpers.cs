/*
 * Helpers for images and sounds on Android. A picture is read in two steps:
 * GetBitmapOptionsOfImageAsync decodes only its bounds, then LoadScaledDownBitmapForDisplayAsync
 * reuses those options with a sample size from CalculateInSampleSize and decodes for real on a
 * worker thread. LoadAllSounds passes each listed name to the registered ISoundManager.
 */
using System;
using System.Threading.Tasks;
using Android.App;
using Android.Graphics;
using KpopQuiz.Core.Services;
using MvvmCross.Platform;

namespace SongQuiz42.Droid.Helpers
{
	public class MiscHelpers
	{
		/// The sounds the game plays, from Assets/Sounds.
		static readonly string[] sounds = { "click", "ting", "freecoins", "start", "shutter", "back", "swish", "angelic", "wrong" };

		/// Reads only the size of a picture resource.
		public Task<BitmapFactory.Options> GetBitmapOptionsOfImageAsync (int resourceId)
		{
			return Task.Run (() => {
				var options = new BitmapFactory.Options { InJustDecodeBounds = true };
				BitmapFactory.DecodeResource (Application.Context.Resources, resourceId, options);
				return options;
			});
		}

		/// Decodes a picture at the largest power-of-two reduction that still covers reqWidth x reqHeight.
		public Task<Bitmap> LoadScaledDownBitmapForDisplayAsync (BitmapFactory.Options options, int resourceId, int reqWidth, int reqHeight)
		{
			// The options must already hold OutWidth and OutHeight from the bounds pass, and they
			// are changed in place for the caller too.
			options.InSampleSize = CalculateInSampleSize (options, reqWidth, reqHeight);
			options.InJustDecodeBounds = false;
			return Task.Run (() => BitmapFactory.DecodeResource (Application.Context.Resources, resourceId, options));
		}

		public static int CalculateInSampleSize (BitmapFactory.Options options, int reqWidth, int reqHeight)
		{
			int inSampleSize = 1;
			// For example, a 2000x1000 picture wanted at 500x300: size 2 gives 1000x500, which
			// passes; size 4 gives a height of 250, below 300, so the result is 2.
			while (options.OutHeight / (inSampleSize * 2) >= reqHeight && options.OutWidth / (inSampleSize * 2) >= reqWidth)
				inSampleSize *= 2;
			return inSampleSize;
		}

		public void LoadAllSounds ()
		{
			var soundManager = Mvx.Resolve<ISoundManager> ();
			foreach (var sound in sounds)
				soundManager.LoadSound (sound);
		}
	}
}
