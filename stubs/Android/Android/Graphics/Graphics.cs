// Stand-in for Android.Graphics: colours, rectangles, typefaces and bitmaps without pixels;
// BitmapFactory reads a PNG's size from its header.
using System;
using System.Globalization;
using System.IO;
using Android.Content.Res;

namespace Android.Graphics
{
	public struct Color
	{
		public Color (int argb) { ToArgb = argb; }
		public int ToArgb { get; }
		public static Color Transparent => new Color (0);
		public static Color Rgb (int red, int green, int blue) => new Color (unchecked ((int) 0xff000000) | red << 16 | green << 8 | blue);

		public static Color ParseColor (string colorString)
		{
			uint value = uint.Parse (colorString.TrimStart ('#'), NumberStyles.HexNumber);
			return new Color ((int) (colorString.Length == 7 ? value | 0xff000000 : value));
		}

		public override string ToString () => "#" + ToArgb.ToString ("x8");
	}

	public class Rect : Java.Lang.Object
	{
		public int Left, Top, Right, Bottom;
		public int Width () => Right - Left;
		public int Height () => Bottom - Top;
		public void Set (int left, int top, int right, int bottom) { Left = left; Top = top; Right = right; Bottom = bottom; }
		public void Offset (int dx, int dy) => Set (Left + dx, Top + dy, Right + dx, Bottom + dy);
	}

	public class Point : Java.Lang.Object
	{
		public int X, Y;
		public void Set (int x, int y) { X = x; Y = y; }
	}

	public enum TypefaceStyle { Normal = 0, Bold = 1, Italic = 2, BoldItalic = 3 }

	public class Typeface : Java.Lang.Object
	{
		Typeface (string path) { Path = path; }
		public string Path { get; }

		public static Typeface CreateFromAsset (AssetManager mgr, string path) =>
			File.Exists (System.IO.Path.Combine (AssetManager.Root, path)) ? new Typeface (path) : throw new FileNotFoundException ("native typeface cannot be made: " + path);
	}

	public class Canvas : Java.Lang.Object
	{
		/// <summary>
		/// The bitmap is ignored and nothing is ever drawn in this stub, whereas Android's Canvas
		/// draws into it.
		/// </summary>
		public Canvas (Bitmap bitmap) { }
	}

	public class Bitmap : Java.Lang.Object
	{
		internal Bitmap (string name, int width, int height) { Name = name; Width = width; Height = height; }
		public string Name { get; }
		public int Width { get; }
		public int Height { get; }
		public bool IsRecycled { get; private set; }
		public void Recycle () => IsRecycled = true;
		public static Bitmap CreateBitmap (int width, int height, Config config) => new Bitmap ("screen", width, height);

		public sealed class Config : Java.Lang.Object
		{
			public static readonly Config Argb8888 = new Config ();
		}
	}

	public static class BitmapFactory
	{
		public class Options : Java.Lang.Object
		{
			public bool InJustDecodeBounds;
			public int InSampleSize = 1;
			public int OutWidth, OutHeight;
		}

		/// Reads width and height from the PNG's IHDR; with InJustDecodeBounds only the sizes are set.
		public static Bitmap DecodeResource (Resources res, int id, Options opts = null)
		{
			var file = Resources.FileOf (id, "drawable");
			var header = new byte [24];
			using (var s = File.OpenRead (file))
				s.ReadExactly (header);
			int Int (int at) => header [at] << 24 | header [at + 1] << 16 | header [at + 2] << 8 | header [at + 3];
			opts ??= new Options ();
			// The size is divided by InSampleSize as given and is not scaled for screen density,
			// whereas Android rounds InSampleSize down to a power of 2 and scales drawable
			// resources by density.
			opts.OutWidth = Int (16) / Math.Max (1, opts.InSampleSize);
			opts.OutHeight = Int (20) / Math.Max (1, opts.InSampleSize);
			return opts.InJustDecodeBounds ? null : new Bitmap (res.GetResourceEntryName (id), opts.OutWidth, opts.OutHeight);
		}
	}
}

namespace Android.Graphics.Drawables
{
	public class Drawable : Java.Lang.Object { }

	public class ColorDrawable : Drawable
	{
		/// <summary>
		/// The colour is ignored in this stub, whereas Android's ColorDrawable paints it.
		/// </summary>
		public ColorDrawable (Color color) { }
	}
}
