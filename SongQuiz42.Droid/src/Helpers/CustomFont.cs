using Android.Content;
using Android.Graphics;
using Android.Views;
using Android.Widget;

namespace SongQuiz42.Droid.Helpers
{
	/// Puts the game's font on every TextView (buttons and edit texts too) of a view tree.
	public class CustomFont
	{
		readonly Typeface typeface;

		public CustomFont (Context context)
		{
			typeface = Typeface.CreateFromAsset (context.Assets, "Fonts/underwood_champion.ttf");
		}

		public void SetFont (ViewGroup parent)
		{
			for (int i = 0; i < parent.ChildCount; i++) {
				View v = parent.GetChildAt (i);
				if (v is TextView)
					((TextView) v).SetTypeface (typeface, TypefaceStyle.Normal);
				else if (v is ViewGroup)
					SetFont ((ViewGroup) v);
			}
		}
	}
}
