/*
 * Registers the core services with the MvvmCross container, fixes the free-coin wait at 3600
 * seconds and opens on the game screen.
 */
using KpopQuiz.Core.Services;
using KpopQuiz.Core.ViewModels;
using MvvmCross.Core.ViewModels;
using MvvmCross.Platform;

namespace KpopQuiz.Core
{
	public class App : MvxApplication
	{
		public override void Initialize ()
		{
			Mvx.RegisterSingleton<IGameHelper> (new GameHelper { FreeCoinsDuration = 3600 });
			Mvx.LazyConstructAndRegisterSingleton<IInAppPurchase, InAppPurchase> ();
			RegisterAppStart<GameViewModel> ();
		}
	}
}
