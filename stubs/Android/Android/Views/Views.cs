// Stand-in for Android.Views: views as plain objects (id, tag, visibility, text, click,
// children) with a simple consistent geometry, windows, and the layout inflater that builds a
// tree from Resources/layout/*.axml.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Views.Animations;

namespace Android.Views
{
	/// <summary>
	/// Views have fixed geometry where Android measures them: a parentless view is 480 by 800, its
	/// children 480 by 760 and 40 down, and deeper views 100 by 40 (image views 100 tall), offset
	/// 10 right and 40 down per sibling index.
	/// </summary>
	public enum ViewStates { Visible = 0, Invisible = 4, Gone = 8 }
	public enum WindowFeatures { NoTitle = 1 }

	[Android.Runtime.Register ("android/view/View", DoNotGenerateAcw = true)]
	public class View : Java.Lang.Object
	{
		public const int NoId = -1;
		public static readonly Property X = new Property ("x"), Y = new Property ("y"), ScaleXs = new Property ("scaleX"), ScaleYs = new Property ("scaleY");

		public View (Context context) { Context = context; }

		public Context Context { get; }
		public int Id { get; set; } = NoId;
		public Java.Lang.Object Tag { get; set; }
		public virtual ViewStates Visibility { get; set; }
		public ViewGroup Parent { get; internal set; }
		public Android.Views.Animations.Animation Animation { get; internal set; }
		public ViewGroup.LayoutParams LayoutParameters { get; set; }
		public float Alpha { get; set; } = 1;
		public float PivotX { get; set; }
		public float PivotY { get; set; }
		public float ScaleX { get; set; } = 1;
		public float ScaleY { get; set; } = 1;
		public Color BackgroundColor { get; private set; }
		internal string Binding;
		internal int Left => Parent == null ? 0 : Parent.Left + 10 * Parent.Children.IndexOf (this);
		internal int Top => Parent == null ? 0 : Parent.Top + (Parent.Parent == null ? 40 : 40 * Parent.Children.IndexOf (this));
		public int Width => Parent == null ? 480 : Parent.Parent == null ? 480 : 100;
		public int Height => Parent == null ? 800 : Parent.Parent == null ? 760 : this is Android.Widget.ImageView ? 100 : 40;
		public int MeasuredHeight => Height;

		public event EventHandler Click;

		public bool IsShown => Visibility == ViewStates.Visible && (Parent == null || Parent.IsShown);

		public virtual bool PerformClick ()
		{
			Click?.Invoke (this, EventArgs.Empty);
			return Click != null;
		}

		public void StartAnimation (Android.Views.Animations.Animation animation)
		{
			Animation = animation;
			animation.Start (this);
		}

		public void ClearAnimation () => Animation = null;
		public void Invalidate () { }
		public void Draw (Canvas canvas) { }
		public void SetBackgroundColor (Color color) => BackgroundColor = color;

		public void GetLocationOnScreen (int [] location)
		{
			location [0] = Left;
			location [1] = Top;
		}

		public bool GetGlobalVisibleRect (Rect r, Point globalOffset = null)
		{
			r.Set (Left, Top, Left + Width, Top + Height);
			globalOffset?.Set (Left, Top);
			return IsShown;
		}

		public virtual View FindViewById (int id) => Id == id ? this : null;
		public T FindViewById<T> (int id) where T : View => (T) FindViewById (id);

		/// One line for the device's screen: id name, widget, and what the widget shows.
		internal string Describe () => string.Join (" ", new [] { Host.IdName (Id) ?? "-", Class.Name.Substring (Class.Name.LastIndexOf ('.') + 1), Details,
			Tag == null || Tag.ToString () == "textview" ? null : "tag=" + Tag }.Where (s => !string.IsNullOrEmpty (s)));

		internal virtual string Details => null;
	}

	[Android.Runtime.Register ("android/view/ViewGroup", DoNotGenerateAcw = true)]
	public class ViewGroup : View
	{
		internal readonly List<View> Children = new List<View> ();

		public ViewGroup (Context context) : base (context) { }

		public int ChildCount => Children.Count;
		public View GetChildAt (int index) => Children [index];

		public void AddView (View child) => AddView (child, child.LayoutParameters);

		public void AddView (View child, LayoutParams layoutParams)
		{
			// A child that already has a parent is moved here, whereas Android throws
			// IllegalStateException.
			child.Parent?.Children.Remove (child);
			child.Parent = this;
			child.LayoutParameters = layoutParams;
			Children.Add (child);
		}

		public void RemoveAllViews ()
		{
			foreach (var child in Children)
				child.Parent = null;
			Children.Clear ();
		}

		public override View FindViewById (int id) => base.FindViewById (id) ?? Children.Select (c => c.FindViewById (id)).FirstOrDefault (v => v != null);

		public class LayoutParams : Java.Lang.Object
		{
			public const int MatchParent = -1, WrapContent = -2;
			public LayoutParams (int width, int height) { Width = width; Height = height; }
			public int Width { get; set; }
			public int Height { get; set; }
		}
	}

	public class WindowManagerLayoutParams : Java.Lang.Object
	{
		public int WindowAnimations { get; set; }
	}

	/// A window: an activity's or a dialog's, with its decor view holding the content.
	public class Window : Java.Lang.Object
	{
		internal Window (Activity owner, Dialog dialog)
		{
			Owner = owner;
			Dialog = dialog;
			DecorView = new Android.Widget.FrameLayout (owner);
		}

		public Activity Owner { get; }
		public Dialog Dialog { get; }
		public View DecorView { get; }
		public WindowManagerLayoutParams Attributes { get; } = new WindowManagerLayoutParams ();

		/// <summary>
		/// Every feature request succeeds and the drawable is ignored, while Android can refuse a
		/// feature.
		/// </summary>
		public bool RequestFeature (WindowFeatures featureId) => true;
		public void SetBackgroundDrawable (Android.Graphics.Drawables.Drawable drawable) { }

		public void SetContentView (View view)
		{
			var decor = (ViewGroup) DecorView;
			decor.RemoveAllViews ();
			decor.AddView (view);
		}
	}

	public interface IWindowManager
	{
		Display DefaultDisplay { get; }
	}

	sealed class WindowManager : Java.Lang.Object, IWindowManager
	{
		public Display DefaultDisplay { get; } = new Display ();
	}

	public class Display : Java.Lang.Object
	{
		/// <summary>
		/// Metrics are always 480 by 800 here, whereas Android reports the real display.
		/// </summary>
		public void GetMetrics (DisplayMetrics outMetrics)
		{
			outMetrics.WidthPixels = 480;
			outMetrics.HeightPixels = 800;
		}
	}

	public class LayoutInflater : Java.Lang.Object
	{
		static readonly XNamespace android = "http://schemas.android.com/apk/res/android";
		static readonly Dictionary<string, Type> widgets = typeof (View).Assembly.GetTypes ()
			.Where (t => typeof (View).IsAssignableFrom (t) && !t.IsAbstract).GroupBy (t => t.Name).ToDictionary (g => g.Key, g => g.First ());
		readonly Context context;

		LayoutInflater (Context context) { this.context = context; }

		public static LayoutInflater From (Context context) => new LayoutInflater (context);

		public View Inflate (int resource, ViewGroup root)
		{
			var view = Build (XDocument.Load (Android.Content.Res.Resources.FileOf (resource, "layout")).Root);
			// With a root, the inflated view is returned, whereas Android returns the root.
			root?.AddView (view);
			return view;
		}

		View Build (XElement e)
		{
			string name = e.Name.LocalName.Substring (e.Name.LocalName.LastIndexOf ('.') + 1);
			// An unknown tag becomes a ViewGroup or plain View, where Android throws
			// InflateException.
			var view = (View) Activator.CreateInstance (widgets.TryGetValue (name, out var type) ? type : e.HasElements ? typeof (ViewGroup) : typeof (View), context);
			var res = context.Resources;
			string Attr (string a) => (string) e.Attribute (android + a);
			if (Attr ("id") is string id)
				view.Id = res.GetIdentifier (id.Substring (id.IndexOf ('/') + 1), "id", null);
			if (Attr ("tag") is string tag)
				view.Tag = tag;
			if (Attr ("visibility") is string visibility)
				view.Visibility = Enum.Parse<ViewStates> (visibility, true);
			if (Attr ("text") is string text && view is Android.Widget.TextView textView)
				textView.Text = text.StartsWith ("@string/") ? res.GetString (res.GetIdentifier (text.Substring (8), "string", null)) : text;
			if (Attr ("max") is string max && view is Android.Widget.SeekBar seekBar)
				seekBar.Max = int.Parse (max);
			view.Binding = e.Attributes ().FirstOrDefault (a => a.Name.LocalName == "MvxBind")?.Value;
			foreach (var child in e.Elements ())
				((ViewGroup) view).AddView (Build (child));
			return view;
		}
	}
}
