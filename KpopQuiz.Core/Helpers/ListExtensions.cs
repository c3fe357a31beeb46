/*
 * Adds an in-place shuffle to any IList using one shared Random; each pass swaps position i with a
 * random j from 0 to i.
 */
using System;
using System.Collections.Generic;

namespace KpopQuiz.Core.Helpers
{
	public static class ListExtensions
	{
		static readonly Random random = new Random ();

		/// Shuffles the list in place (Fisher-Yates).
		public static void Shuffle<T> (this IList<T> list)
		{
			for (int i = list.Count - 1; i > 0; i--) {
				int j = random.Next (i + 1);
				T value = list [i];
				list [i] = list [j];
				list [j] = value;
			}
		}
	}
}
