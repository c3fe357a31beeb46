// Stand-in for Android.Widget: the widgets the app's layouts and code use, as plain views.
using System;
using System.Linq;
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Views;

namespace Android.Widget
{
	/// <summary>
	/// Widgets only record what they are given (text, colour, image name, checked state, progress)
	/// and draw nothing.
	/// </summary>
	[Register ("android/widget/TextView", DoNotGenerateAcw = true)]
	public class TextView : View
	{
		public TextView (Context context) : base (context) { }
		public string Text { get; set; } = "";
		public Typeface Typeface { get; set; }
		public Color TextColor { get; private set; }
		/// <summary>
		/// The style argument is ignored here, whereas Android applies it.
		/// </summary>
		public void SetTypeface (Typeface tf, TypefaceStyle style) => Typeface = tf;
		public void SetTextColor (Color color) => TextColor = color;
		internal override string Details => "\"" + Text + "\"";
	}

	[Register ("android/widget/EditText", DoNotGenerateAcw = true)]
	public class EditText : TextView
	{
		public EditText (Context context) : base (context) { }
	}

	[Register ("android/widget/Button", DoNotGenerateAcw = true)]
	public class Button : TextView
	{
		public Button (Context context) : base (context) { }
	}

	[Register ("android/widget/RadioButton", DoNotGenerateAcw = true)]
	public class RadioButton : Button
	{
		public RadioButton (Context context) : base (context) { }
		public bool Checked { get; set; }

		public override bool PerformClick ()
		{
			if (Parent is RadioGroup)
				foreach (var other in Parent.Children.OfType<RadioButton> ())
					other.Checked = false;
			Checked = true;
			return base.PerformClick ();
		}

		internal override string Details => base.Details + (Checked ? " (checked)" : "");
	}

	[Register ("android/widget/ImageView", DoNotGenerateAcw = true)]
	public class ImageView : View
	{
		public ImageView (Context context) : base (context) { }
		public string Image { get; private set; }
		public void SetImageBitmap (Bitmap bm) => Image = bm?.Name;
		public void SetImageDrawable (Android.Graphics.Drawables.Drawable drawable) => Image = null;
		public void SetImageResource (int resId) => Image = Resources.GetResourceEntryName (resId);
		Android.Content.Res.Resources Resources => Context.Resources;
		internal override string Details => Image == null ? null : "image=" + Image;
	}

	[Register ("android/widget/ImageButton", DoNotGenerateAcw = true)]
	public class ImageButton : ImageView
	{
		public ImageButton (Context context) : base (context) { }
	}

	[Register ("android/widget/FrameLayout", DoNotGenerateAcw = true)]
	public class FrameLayout : ViewGroup
	{
		public FrameLayout (Context context) : base (context) { }
	}

	[Register ("android/widget/LinearLayout", DoNotGenerateAcw = true)]
	public class LinearLayout : ViewGroup
	{
		public LinearLayout (Context context) : base (context) { }
	}

	[Register ("android/widget/RadioGroup", DoNotGenerateAcw = true)]
	public class RadioGroup : LinearLayout
	{
		public RadioGroup (Context context) : base (context) { }
	}

	[Register ("android/widget/RelativeLayout", DoNotGenerateAcw = true)]
	public class RelativeLayout : ViewGroup
	{
		public RelativeLayout (Context context) : base (context) { }

		public new class LayoutParams : ViewGroup.LayoutParams
		{
			public LayoutParams (int width, int height) : base (width, height) { }
			public int LeftMargin { get; set; }
			public int TopMargin { get; set; }
		}
	}

	[Register ("android/widget/SeekBar", DoNotGenerateAcw = true)]
	public class SeekBar : View
	{
		int progress;

		public SeekBar (Context context) : base (context) { }

		public int Max { get; set; } = 100;

		/// Setting a new value raises ProgressChanged, as the user moving the bar does.
		public int Progress {
			get => progress;
			set {
				value = Math.Clamp (value, 0, Max);
				if (value == progress)
					return;
				progress = value;
				// Every change, including one set from code, reports fromUser as true, whereas
				// Android reports false for a change made from code.
				ProgressChanged?.Invoke (this, new ProgressChangedEventArgs (this, value, true));
			}
		}

		public event EventHandler<ProgressChangedEventArgs> ProgressChanged;
		internal override string Details => "progress=" + progress;

		public class ProgressChangedEventArgs : EventArgs
		{
			public ProgressChangedEventArgs (SeekBar seekBar, int progress, bool fromUser) { SeekBar = seekBar; Progress = progress; FromUser = fromUser; }
			public SeekBar SeekBar { get; }
			public int Progress { get; }
			public bool FromUser { get; }
		}
	}
}
