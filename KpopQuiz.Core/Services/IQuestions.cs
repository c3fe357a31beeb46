/*
 * Exposes the question list; the Android setup backs it with the same answers object.
 */
using System.Collections.Generic;

namespace KpopQuiz.Core.Services
{
	public interface IQuestions
	{
		List<string> AllQuestions { get; set; }
	}
}
