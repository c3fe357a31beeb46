/*
 * Holds the free-coin wait in seconds, set by whoever registers it.
 */
namespace KpopQuiz.Core.Services
{
	public class GameHelper : IGameHelper
	{
		public int FreeCoinsDuration { get; set; }
	}
}
