// Stand-in for Android.Views.Animations and Android.Animation: an animation raises its start at
// once and its end on the UI looper once its offset and duration have passed; nothing is drawn.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Android.App;
using Android.Content;
using Android.Util;
using Android.Views;

namespace Android.Views.Animations
{
	public enum Dimension { Absolute = 0, RelativeToSelf = 1, RelativeToParent = 2 }

	public class Animation : Java.Lang.Object
	{
		int generation;

		public long Duration { get; set; }
		public long StartOffset { get; set; }
		public bool FillAfter { get; set; }
		public event EventHandler AnimationStart;
		public event EventHandler AnimationEnd;

		internal virtual long Length => StartOffset + Duration;

		/// Starting again (on this or another view) replaces the pending end: one end per run.
		internal void Start (View view)
		{
			int run = ++generation;
			AnimationStart?.Invoke (this, EventArgs.Empty);
			Host.Looper.PostDelayed (() => {
				if (run != generation)
					return;
				if (view.Animation == this && !FillAfter)
					view.Animation = null;
				AnimationEnd?.Invoke (this, EventArgs.Empty);
			}, Length);
		}
	}

	public class AlphaAnimation : Animation
	{
		/// <summary>
		/// The alpha values are ignored, so the view's alpha never changes in this stub, unlike
		/// Android.
		/// </summary>
		public AlphaAnimation (float fromAlpha, float toAlpha) { }
	}

	public class TranslateAnimation : Animation
	{
		public TranslateAnimation (Dimension fromXType, float fromXValue, Dimension toXType, float toXValue, Dimension fromYType, float fromYValue, Dimension toYType, float toYValue) { }
	}

	public class AnimationSet : Animation
	{
		readonly List<Animation> animations = new List<Animation> ();
		public AnimationSet (bool shareInterpolator) { }
		public void AddAnimation (Animation a) => animations.Add (a);
		internal override long Length => Math.Max (base.Length, StartOffset + animations.Select (a => a.Length).DefaultIfEmpty ().Max ());
	}

	public static class AnimationUtils
	{
		/// An anim resource lasts as long as its longest part (startOffset + duration).
		public static Animation LoadAnimation (Context context, int id)
		{
			XNamespace android = "http://schemas.android.com/apk/res/android";
			var parts = XDocument.Load (Android.Content.Res.Resources.FileOf (id, "anim")).Descendants ()
				.Select (e => ((long?) e.Attribute (android + "startOffset") ?? 0) + ((long?) e.Attribute (android + "duration") ?? 0));
			return new Animation { Duration = parts.DefaultIfEmpty ().Max () };
		}
	}

	public class DecelerateInterpolator : Java.Lang.Object, Android.Animation.ITimeInterpolator { }
}

namespace Android.Animation
{
	public interface ITimeInterpolator { }

	public class Animator : Java.Lang.Object
	{
		int generation;
		bool running;

		public long Duration { get; protected set; }
		public event EventHandler AnimationEnd;
		public event EventHandler AnimationCancel;

		public void Start ()
		{
			int run = ++generation;
			running = true;
			Host.Looper.PostDelayed (() => {
				if (run == generation)
					End ();
			}, Duration);
		}

		void End ()
		{
			running = false;
			AnimationEnd?.Invoke (this, EventArgs.Empty);
		}

		/// Cancel raises AnimationCancel, then AnimationEnd, as Android does.
		public void Cancel ()
		{
			if (!running)
				return;
			generation++;
			AnimationCancel?.Invoke (this, EventArgs.Empty);
			End ();
		}
	}

	public class ObjectAnimator : Animator
	{
		/// <summary>
		/// target, property and values are ignored, and Duration stays 0 here, whereas an Android
		/// animator animates the property and lasts 300 ms by default.
		/// </summary>
		public static ObjectAnimator OfFloat (Java.Lang.Object target, Property property, params float [] values) => new ObjectAnimator ();
	}

	public class AnimatorSet : Animator
	{
		/// <summary>
		/// Play and With ignore the animators, so Start never starts the children and only waits
		/// for the set's own Duration, whereas Android runs the child animators.
		/// </summary>
		public Builder Play (Animator anim) => new Builder ();
		public AnimatorSet SetDuration (long duration) { Duration = duration; return this; }
		public void SetInterpolator (ITimeInterpolator interpolator) { }

		public class Builder : Java.Lang.Object
		{
			public Builder With (Animator anim) => this;
		}
	}
}
