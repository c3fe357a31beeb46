/*
 * Dialogs the core can show: an alert with a done callback, an awaitable alert, and a confirmation
 * whose task yields true for OK.
 */
using System;
using System.Threading.Tasks;

namespace KpopQuiz.Core.Services.UserInteraction
{
	public interface IUserInteraction
	{
		void Alert (string message, Action done = null, string title = "", string okButton = "OK");
		Task AlertAsync (string message, string title = "", string okButton = "OK");
		Task<bool> ConfirmAsync (string message, string title = "", string okButton = "OK", string cancelButton = "Cancel");
	}
}
