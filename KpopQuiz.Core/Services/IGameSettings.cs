/*
 * Lists the persisted values: two flags, share and coin counts, the level and question reached,
 * the volume, and a countdown with its save time.
 */
using System;

namespace KpopQuiz.Core.Services
{
	/// What the game keeps between runs.
	public interface IGameSettings
	{
		bool IsDefaultLanguageSetting { get; set; }
		bool IsAdsVisibleSetting { get; set; }
		int ShareCountSetting { get; set; }
		int CountdownSetting { get; set; }
		DateTimeOffset StopTimerSetting { get; set; }
		int UserCoinsSetting { get; set; }
		int PurchasedCoinsSetting { get; set; }
		int LevelSetting { get; set; }
		int QuestionNoSetting { get; set; }
		int SoundVolumeSetting { get; set; }
	}
}
