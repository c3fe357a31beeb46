// Stand-in for MvvmCross's core: the IoC container with constructor injection (Mvx), the
// application and its start, and view models that notify changes and ask the view dispatcher
// to show or close their views.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using MvvmCross.Platform;

namespace MvvmCross.Platform
{
	public static class Mvx
	{
		static readonly Dictionary<Type, Func<object>> registry = new Dictionary<Type, Func<object>> ();

		public static void RegisterSingleton<TInterface> (TInterface instance) => registry [typeof (TInterface)] = () => instance;

		public static void RegisterType<TInterface, TType> () where TType : TInterface => registry [typeof (TInterface)] = () => IocConstruct (typeof (TType));

		public static void LazyConstructAndRegisterSingleton<TInterface, TType> () where TType : TInterface
		{
			var instance = new Lazy<object> (() => IocConstruct (typeof (TType)));
			registry [typeof (TInterface)] = () => instance.Value;
		}

		public static T Resolve<T> () => (T) Resolve (typeof (T));

		public static object Resolve (Type type)
		{
			if (!registry.TryGetValue (type, out var create))
				throw new InvalidOperationException ("Nothing is registered for " + type.FullName);
			return create ();
		}

		/// Creates the type through its widest public constructor, resolving each parameter.
		public static object IocConstruct (Type type)
		{
			var constructor = type.GetConstructors ().OrderByDescending (c => c.GetParameters ().Length).First ();
			return constructor.Invoke (constructor.GetParameters ().Select (p => Resolve (p.ParameterType)).ToArray ());
		}

		public static void Trace (string format, params object [] args) => System.Diagnostics.Debug.WriteLine (format, args);
	}
}

namespace MvvmCross.Core.ViewModels
{
	public interface IMvxViewModel : INotifyPropertyChanged
	{
		void Start ();
	}

	public interface IMvxViewDispatcher
	{
		bool ShowViewModel (Type viewModelType);
		bool Close (IMvxViewModel viewModel);
	}

	public abstract class MvxNotifyPropertyChanged : INotifyPropertyChanged
	{
		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// The event is raised on the calling thread in this stub; MvvmCross's
		/// MvxNotifyPropertyChanged by default marshals it onto the UI thread.
		/// </summary>
		protected void RaisePropertyChanged (string propertyName) => PropertyChanged?.Invoke (this, new PropertyChangedEventArgs (propertyName));
	}

	public abstract class MvxViewModel : MvxNotifyPropertyChanged, IMvxViewModel
	{
		public virtual void Start () { }

		protected bool ShowViewModel<TViewModel> () where TViewModel : IMvxViewModel => Mvx.Resolve<IMvxViewDispatcher> ().ShowViewModel (typeof (TViewModel));

		protected bool Close (IMvxViewModel viewModel) => Mvx.Resolve<IMvxViewDispatcher> ().Close (viewModel);
	}

	public interface IMvxApplication
	{
		void Initialize ();
	}

	public interface IMvxAppStart
	{
		void Start ();
	}

	public class MvxAppStart<TViewModel> : IMvxAppStart where TViewModel : IMvxViewModel
	{
		public void Start () => Mvx.Resolve<IMvxViewDispatcher> ().ShowViewModel (typeof (TViewModel));
	}

	public abstract class MvxApplication : IMvxApplication
	{
		public virtual void Initialize () { }

		protected void RegisterAppStart<TViewModel> () where TViewModel : IMvxViewModel => Mvx.RegisterSingleton<IMvxAppStart> (new MvxAppStart<TViewModel> ());
	}
}
