// Stand-in for MvvmCross's Android half: setup, the splash screen that runs it, activities
// that own a view model, the view dispatcher (the view of XViewModel is the activity X) and
// bindings (layout "Text Path[index]" and fluent binding sets; two-way through a view's
// "{Property}Changed" event).
using System;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using MvvmCross.Core.ViewModels;
using MvvmCross.Droid.Views;
using MvvmCross.Platform;
using MvvmCross.Platform.Droid.Platform;

namespace MvvmCross.Platform.Droid.Platform
{
	public interface IMvxAndroidCurrentTopActivity
	{
		Activity Activity { get; }
	}
}

namespace MvvmCross.Droid.Platform
{
	public abstract class MvxAndroidSetup : IMvxAndroidCurrentTopActivity, IMvxViewDispatcher
	{
		protected MvxAndroidSetup (Context applicationContext) { ApplicationContext = applicationContext; }

		public Context ApplicationContext { get; }
		public Activity Activity => Host.TopActivity;

		protected abstract IMvxApplication CreateApp ();
		protected virtual void InitializeFirstChance () { }
		protected virtual void InitializeLastChance () { }

		public void Initialize ()
		{
			Mvx.RegisterSingleton<IMvxAndroidCurrentTopActivity> (this);
			Mvx.RegisterSingleton<IMvxViewDispatcher> (this);
			InitializeFirstChance ();
			CreateApp ().Initialize ();
			InitializeLastChance ();
		}

		public bool ShowViewModel (Type viewModelType)
		{
			var view = GetType ().Assembly.GetTypes ().FirstOrDefault (t => t.Name + "Model" == viewModelType.Name && typeof (MvxActivity).IsAssignableFrom (t));
			if (view == null)
				return false;
			var intent = new Intent (ApplicationContext, view);
			intent.PutExtra (MvxActivity.ViewModelExtra, viewModelType.AssemblyQualifiedName);
			(Activity ?? ApplicationContext).StartActivity (intent);
			return true;
		}

		public bool Close (IMvxViewModel viewModel)
		{
			var activity = Host.Activities.OfType<MvxActivity> ().FirstOrDefault (a => a.ViewModel == viewModel);
			activity?.Finish ();
			return activity != null;
		}
	}
}

namespace MvvmCross.Droid.Views
{
	public class MvxActivity : Activity
	{
		internal const string ViewModelExtra = "mvx.viewmodel";

		public IMvxViewModel ViewModel { get; set; }

		protected override void OnCreate (Bundle bundle)
		{
			base.OnCreate (bundle);
			if (ViewModel == null && Intent?.GetStringExtra (ViewModelExtra) is string type) {
				ViewModel = (IMvxViewModel) Mvx.IocConstruct (Type.GetType (type));
				ViewModel.Start ();
			}
		}

		public override void SetContentView (int layoutResID)
		{
			base.SetContentView (layoutResID);
			foreach (var view in Host.Walk (Window.DecorView).Where (v => v.Binding != null)) {
				// Only one binding per view, split at the first space into target and source;
				// MvvmCross's MvxBind also takes several bindings separated by semicolons, which
				// this stub would pass whole as the source path.
				var parts = view.Binding.Split (' ', 2);
				MvvmCross.Binding.BindingContext.Binder.Bind (ViewModel, parts [1].Trim (), view, parts [0]);
			}
		}
	}

	public abstract class MvxSplashScreenActivity : MvxActivity
	{
		readonly int resourceId;

		protected MvxSplashScreenActivity (int resourceId) { this.resourceId = resourceId; }

		/// Shows the splash, then runs the app's Setup and starts the app's first view model.
		protected override void OnCreate (Bundle bundle)
		{
			base.OnCreate (bundle);
			SetContentView (resourceId);
			Host.Looper.Post (_ => {
				var setup = GetType ().Assembly.GetTypes ().First (t => typeof (MvvmCross.Droid.Platform.MvxAndroidSetup).IsAssignableFrom (t) && !t.IsAbstract);
				((MvvmCross.Droid.Platform.MvxAndroidSetup) Activator.CreateInstance (setup, ApplicationContext)).Initialize ();
				Mvx.Resolve<IMvxAppStart> ().Start ();
			}, null);
		}
	}
}

namespace MvvmCross.Binding.BindingContext
{
	static class Binder
	{
		sealed class Listener
		{
			public Action Changed;
			public void On (object sender, EventArgs e) => Changed ();
		}

		/// Binds view.targetProperty to the view model's path ("Name" or "Name[index]"): the view
		/// follows the view model; where the view has a "{targetProperty}Changed" event, the view model follows it back.
		public static void Bind (object viewModel, string path, object view, string targetProperty)
		{
			int bracket = path.IndexOf ('[');
			string name = bracket < 0 ? path : path.Substring (0, bracket);
			int index = bracket < 0 ? -1 : int.Parse (path.Substring (bracket + 1).TrimEnd (']'));
			var source = viewModel.GetType ().GetProperty (name);
			var target = view.GetType ().GetProperty (targetProperty);
			void Update ()
			{
				object value = source.GetValue (viewModel);
				if (index >= 0)
					value = value is System.Collections.IList list && index < list.Count ? list [index] : null;
				target.SetValue (view, target.PropertyType == typeof (string) ? value?.ToString () ?? "" : Convert.ChangeType (value, target.PropertyType));
			}
			Update ();
			((INotifyPropertyChanged) viewModel).PropertyChanged += (s, e) => {
				if (e.PropertyName == name || string.IsNullOrEmpty (e.PropertyName))
					Host.Looper.Send (_ => Update (), null);
			};
			var changed = view.GetType ().GetEvent (targetProperty + "Changed");
			if (changed != null && index < 0) {
				var listener = new Listener { Changed = () => source.SetValue (viewModel, Convert.ChangeType (target.GetValue (view), source.PropertyType)) };
				changed.AddEventHandler (view, Delegate.CreateDelegate (changed.EventHandlerType, listener, typeof (Listener).GetMethod (nameof (Listener.On))));
			}
		}
	}

	public static class MvxBindingContextOwnerExtensions
	{
		public static MvxFluentBindingDescriptionSet<TOwner, TTarget> CreateBindingSet<TOwner, TTarget> (this TOwner owner) where TOwner : MvxActivity =>
			new MvxFluentBindingDescriptionSet<TOwner, TTarget> (owner);
	}

	public class MvxFluentBindingDescriptionSet<TOwner, TTarget> where TOwner : MvxActivity
	{
		readonly TOwner owner;
		readonly System.Collections.Generic.List<Action> bindings = new System.Collections.Generic.List<Action> ();

		internal MvxFluentBindingDescriptionSet (TOwner owner) { this.owner = owner; }

		public MvxFluentBindingDescription<TView, TTarget> Bind<TView> (TView view)
		{
			var description = new MvxFluentBindingDescription<TView, TTarget> ();
			bindings.Add (() => Binder.Bind (owner.ViewModel, description.Source, view, description.Target));
			return description;
		}

		public void Apply () => bindings.ForEach (b => b ());
	}

	public class MvxFluentBindingDescription<TView, TTarget>
	{
		/// <summary>
		/// Text is the target whenever For is not called, whatever the view type; MvvmCross picks a
		/// default target property per view type.
		/// </summary>
		internal string Target = "Text", Source;

		/// <summary>
		/// Only the last member name is kept, so vm =&gt; vm.A.B binds to B; MvvmCross's To follows
		/// the whole property path.
		/// </summary>
		static string NameOf (LambdaExpression e) => ((MemberExpression) (e.Body is UnaryExpression u ? u.Operand : e.Body)).Member.Name;

		public MvxFluentBindingDescription<TView, TTarget> For (Expression<Func<TView, object>> property) { Target = NameOf (property); return this; }
		public MvxFluentBindingDescription<TView, TTarget> To (Expression<Func<TTarget, object>> property) { Source = NameOf (property); return this; }
	}
}
