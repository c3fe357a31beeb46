// Stand-in for Android's Context: the app's and each activity's access to the host.
namespace Android.Content
{
	[Android.Runtime.Register ("android/content/Context", DoNotGenerateAcw = true)]
	public abstract partial class Context : Java.Lang.Object
	{
	}
}
