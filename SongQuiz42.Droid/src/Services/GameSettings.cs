/*
 * Maps each setting to a key in the private shared-preferences file "settings". A read returns a
 * default when the key is absent, and each write commits on its own. Integers and booleans go
 * through four small helpers, and the stop time is stored as UTC ticks in a long. The countdown's
 * default comes from the injected IGameHelper, so it follows the registered FreeCoinsDuration.
 */
using System;
using Android.App;
using Android.Content;
using KpopQuiz.Core.Services;

namespace SongQuiz42.Droid.Services
{
	/// The game's settings, kept in the app's shared preferences.
	public class GameSettings : IGameSettings
	{
		/// <summary>
		/// The preferences are opened when the object is constructed, so Application.Context must
		/// already exist by then.
		/// </summary>
		readonly ISharedPreferences preferences = Application.Context.GetSharedPreferences ("settings", FileCreationMode.Private);
		readonly IGameHelper gameHelper;

		public GameSettings (IGameHelper gameHelper)
		{
			this.gameHelper = gameHelper;
		}

		int GetInt (string key, int defaultValue) => preferences.GetInt (key, defaultValue);
		/// <summary>
		/// Commit writes synchronously, and because each setter commits alone, every property
		/// assignment reaches storage at once.
		/// </summary>
		void PutInt (string key, int value) => preferences.Edit ().PutInt (key, value).Commit ();
		bool GetBoolean (string key, bool defaultValue) => preferences.GetBoolean (key, defaultValue);
		void PutBoolean (string key, bool value) => preferences.Edit ().PutBoolean (key, value).Commit ();

		public bool IsDefaultLanguageSetting { get { return GetBoolean ("IsDefaultLanguage", true); } set { PutBoolean ("IsDefaultLanguage", value); } }
		public bool IsAdsVisibleSetting { get { return GetBoolean ("IsAdsVisible", true); } set { PutBoolean ("IsAdsVisible", value); } }
		public int ShareCountSetting { get { return GetInt ("ShareCount", 3); } set { PutInt ("ShareCount", value); } }
		/// Seconds left until the free coins; FreeCoinsDuration while no countdown runs.
		public int CountdownSetting { get { return GetInt ("Countdown", gameHelper.FreeCoinsDuration); } set { PutInt ("Countdown", value); } }
		/// When the countdown was last saved.
		public DateTimeOffset StopTimerSetting {
			// With nothing stored, the default is the current moment, read back as a UTC offset of
			// zero.
			get { return new DateTimeOffset (preferences.GetLong ("StopTimer", DateTimeOffset.Now.UtcTicks), TimeSpan.Zero); }
			set { preferences.Edit ().PutLong ("StopTimer", value.UtcTicks).Commit (); }
		}
		/// <summary>
		/// A fresh install starts with 100 earned coins, none purchased, level 1, question 0,
		/// volume 100 and 3 shares.
		/// </summary>
		public int UserCoinsSetting { get { return GetInt ("UserCoins", 100); } set { PutInt ("UserCoins", value); } }
		public int PurchasedCoinsSetting { get { return GetInt ("PurchasedCoins", 0); } set { PutInt ("PurchasedCoins", value); } }
		public int LevelSetting { get { return GetInt ("Level", 1); } set { PutInt ("Level", value); } }
		public int QuestionNoSetting { get { return GetInt ("QuestionNo", 0); } set { PutInt ("QuestionNo", value); } }
		public int SoundVolumeSetting { get { return GetInt ("SoundVolume", 100); } set { PutInt ("SoundVolume", value); } }
	}
}
