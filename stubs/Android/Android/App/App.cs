// Stand-in for Android.App: Application, Activity with its lifecycle (driven by Host), Dialog
// and AlertDialog (each its own window on top), and the [Activity] attribute.
using System;
using System.Linq;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;

namespace Android.App
{
	[AttributeUsage (AttributeTargets.Class)]
	public sealed class ActivityAttribute : Attribute
	{
		public string Label { get; set; }
		public string Icon { get; set; }
		public string Theme { get; set; }
		public bool MainLauncher { get; set; }
		public bool NoHistory { get; set; }
		public ScreenOrientation ScreenOrientation { get; set; }
		public ConfigChanges ConfigurationChanges { get; set; }
	}

	public enum Result { Canceled = 0, Ok = -1, FirstUser = 1 }

	[Android.Runtime.Register ("android/app/Application", DoNotGenerateAcw = true)]
	public class Application : Context
	{
		public static Context Context { get; internal set; }
	}

	[Android.Runtime.Register ("android/app/Activity", DoNotGenerateAcw = true)]
	public class Activity : Context
	{
		public Activity () { Window = new Window (this, null); }

		public Intent Intent { get; internal set; }
		public Window Window { get; }
		public IWindowManager WindowManager { get; } = new WindowManager ();
		public bool IsFinishing { get; private set; }
		internal string State;

		protected virtual void OnCreate (Bundle savedInstanceState) { }
		protected virtual void OnStart () { }
		protected virtual void OnResume () { }
		protected virtual void OnPause () { }
		protected virtual void OnStop () { }
		protected virtual void OnDestroy () { }
		protected virtual void OnActivityResult (int requestCode, Result resultCode, Intent data) { }
		public virtual void OnWindowFocusChanged (bool hasFocus) { }
		public virtual void OnBackPressed () => Finish ();

		internal void Create () { State = "created"; OnCreate (null); }
		internal void Resume ()
		{
			if (State != "paused") { OnStart (); }
			State = "resumed";
			OnResume ();
			OnWindowFocusChanged (true);
		}
		internal void Pause () { State = "paused"; OnWindowFocusChanged (false); OnPause (); }
		internal void Stop () { State = "stopped"; OnStop (); }
		internal void Destroy () { State = "destroyed"; OnDestroy (); }
		internal void DeliverResult (int requestCode, Result resultCode, Intent data) => OnActivityResult (requestCode, resultCode, data);

		public virtual void SetContentView (int layoutResID) => Window.SetContentView (LayoutInflater.From (this).Inflate (layoutResID, null));
		public View FindViewById (int id) => Window.DecorView.FindViewById (id);
		public T FindViewById<T> (int id) where T : View => (T) FindViewById (id);

		public void RunOnUiThread (Action action)
		{
			if (Host.Looper.IsCurrentThread)
				action ();
			else
				Host.Looper.Post (_ => action (), null);
		}

		/// <summary>
		/// requestCode is ignored and the activity is only started, so OnActivityResult never
		/// receives a result from it here, unlike Android, which delivers one when the started
		/// activity finishes.
		/// </summary>
		public void StartActivityForResult (Intent intent, int requestCode) => StartActivity (intent);

		public void Finish ()
		{
			if (IsFinishing)
				return;
			IsFinishing = true;
			Host.Looper.Post (_ => Host.Close (this), null);
		}
	}

	public class Dialog : Java.Lang.Object
	{
		/// <summary>
		/// The theme argument is ignored in this stub, whereas Android styles the dialog with it.
		/// </summary>
		public Dialog (Context context, int theme = 0) { Context = context; Window = new Window (context as Activity ?? Host.TopActivity, this); }

		public Context Context { get; }
		public Window Window { get; }
		public bool IsShowing => Host.Windows.Contains (Window);
		public event EventHandler CancelEvent;

		public void SetContentView (int layoutResID) => Window.SetContentView (LayoutInflater.From (Context).Inflate (layoutResID, null));
		public View FindViewById (int id) => Window.DecorView.FindViewById (id);
		public T FindViewById<T> (int id) where T : View => (T) FindViewById (id);
		public void Show () { if (!IsShowing) Host.Windows.Add (Window); }
		public void Dismiss () => Host.Windows.Remove (Window);

		public void Cancel ()
		{
			Dismiss ();
			CancelEvent?.Invoke (this, EventArgs.Empty);
		}
	}

	public class DialogClickEventArgs : EventArgs
	{
		public DialogClickEventArgs (int which) { Which = which; }
		public int Which { get; }
	}

	/// A dialog of a title, a message and up to two buttons, with the framework's view ids.
	public class AlertDialog : Dialog
	{
		public const int TitleId = 0x01020016, MessageId = 0x0102000b, Button1 = 0x01020019, Button2 = 0x0102001a;

		AlertDialog (Context context) : base (context) { }

		public class Builder
		{
			readonly AlertDialog dialog;
			readonly LinearLayout layout;

			public Builder (Context context)
			{
				dialog = new AlertDialog (context);
				layout = new LinearLayout (context);
				dialog.Window.SetContentView (layout);
			}

			Builder Add (View view, int id)
			{
				view.Id = id;
				layout.AddView (view);
				return this;
			}

			public Builder SetTitle (string title) => Add (new TextView (dialog.Context) { Text = title }, TitleId);
			public Builder SetMessage (string message) => Add (new TextView (dialog.Context) { Text = message }, MessageId);
			/// <summary>
			/// The flag is ignored in this stub, so Back always cancels the dialog, whereas on
			/// Android SetCancelable (false) keeps Back from cancelling it.
			/// </summary>
			public Builder SetCancelable (bool cancelable) => this;
			public Builder SetPositiveButton (string text, EventHandler<DialogClickEventArgs> handler) => SetButton (text, handler, Button1, -1);
			public Builder SetNegativeButton (string text, EventHandler<DialogClickEventArgs> handler) => SetButton (text, handler, Button2, -2);

			Builder SetButton (string text, EventHandler<DialogClickEventArgs> handler, int id, int which)
			{
				var button = new Button (dialog.Context) { Text = text };
				button.Click += (s, e) => { dialog.Dismiss (); handler?.Invoke (dialog, new DialogClickEventArgs (which)); };
				return Add (button, id);
			}

			public AlertDialog Create () => dialog;
			public AlertDialog Show () { dialog.Show (); return dialog; }
		}
	}
}
