/*
 * Boots MvvmCross on Android, naming the core App as the application. Before the base first-chance
 * setup runs, it registers the platform services. One Answers instance serves both IAnswers and
 * IQuestions, and the other services are built lazily on their first resolve, so GameSettings
 * receives the IGameHelper that App registers.
 */
using Android.Content;
using KpopQuiz.Core.Services;
using KpopQuiz.Core.Services.UserInteraction;
using MvvmCross.Core.ViewModels;
using MvvmCross.Droid.Platform;
using MvvmCross.Platform;
using SongQuiz42.Droid.Helpers;
using SongQuiz42.Droid.Services;

namespace SongQuiz42.Droid
{
	public class Setup : MvxAndroidSetup
	{
		public Setup (Context applicationContext) : base (applicationContext)
		{
		}

		protected override IMvxApplication CreateApp ()
		{
			return new KpopQuiz.Core.App ();
		}

		protected override void InitializeFirstChance ()
		{
			var answers = new Answers ();
			Mvx.RegisterSingleton<IAnswers> (answers);
			Mvx.RegisterSingleton<IQuestions> (answers);
			Mvx.LazyConstructAndRegisterSingleton<IGameSettings, GameSettings> ();
			Mvx.LazyConstructAndRegisterSingleton<ISoundManager, SoundManager> ();
			Mvx.LazyConstructAndRegisterSingleton<IAppInfo, AppInfo> ();
			Mvx.LazyConstructAndRegisterSingleton<IUserInteraction, UserInteraction> ();
			base.InitializeFirstChance ();
		}
	}
}
