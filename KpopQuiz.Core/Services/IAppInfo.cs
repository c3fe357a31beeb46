/*
 * Platform hook the core calls to send the player to rate the game.
 */
namespace KpopQuiz.Core.Services
{
	public interface IAppInfo
	{
		void RateThisGame ();
	}
}
