using System.Collections.Generic;

namespace KpopQuiz.Core.Services
{
	public interface IAnswers
	{
		/// The titles of each question, keyed level{L}_{N}.
		Dictionary<string, List<string>> AllAnswers { get; set; }
		/// The artist of each question.
		Dictionary<string, string> AllInfo { get; set; }
		/// How many letters the player picks from.
		int TextViewCount { get; set; }
	}
}
