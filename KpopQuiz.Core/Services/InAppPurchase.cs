/*
 * Plain holder for the last bought product id, with no store logic.
 */
namespace KpopQuiz.Core.Services
{
	public class InAppPurchase : IInAppPurchase
	{
		public string ProductId { get; set; }
	}
}
