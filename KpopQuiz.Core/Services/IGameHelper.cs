namespace KpopQuiz.Core.Services
{
	public interface IGameHelper
	{
		/// Seconds to wait for the free coins.
		int FreeCoinsDuration { get; set; }
	}
}
