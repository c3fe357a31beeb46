namespace KpopQuiz.Core.Services
{
	public interface IInAppPurchase
	{
		/// The product last bought.
		string ProductId { get; set; }
	}
}
