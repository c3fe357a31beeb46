using System;
using System.Collections.Generic;
using System.Linq;
using KpopQuiz.Core.Helpers;
using KpopQuiz.Core.Services;
using MvvmCross.Core.ViewModels;

namespace KpopQuiz.Core.ViewModels
{
	/// The rules of the game screen: the level reached and its questions, the letters to pick
	/// from, the player's answer, the hints and the coins.
	public class GameViewModel : MvxViewModel
	{
		static readonly Random random = new Random ();

		readonly IGameSettings settings;
		readonly IAnswers answers;
		readonly ISoundManager soundManager;
		readonly int level;
		readonly List<int> exposedIndexes = new List<int> ();
		int questionNo;

		public GameViewModel (IGameSettings settings, IAnswers answers, ISoundManager soundManager)
		{
			this.settings = settings;
			this.answers = answers;
			this.soundManager = soundManager;
			soundManager.Volume = settings.SoundVolumeSetting;
			level = settings.LevelSetting;
			LevelAnswers = new List<List<List<string>>> ();
			for (int n = 1; answers.AllAnswers.ContainsKey (Key (n)); n++)
				LevelAnswers.Add (answers.AllAnswers [Key (n)].Select (title => title.Split (' ').ToList ()).ToList ());
			QuestionNo = settings.QuestionNoSetting;
		}

		string Key (int number) => string.Format ("level{0}_{1}", level, number);

		#region Coins

		public int AwardedCoins => 10;
		public int FreeCoins => 50;
		public int FreeCoinsForShare => 30;
		public int ExposeALetterCoins => 60;
		public int RemoveLettersCoins => 80;
		public int SolveQuestionCoins => 160;
		public int CoinsForSale1 => 100;
		public int CoinsForSale2 => 250;
		public int CoinsForSale3 => 550;
		public int CoinsForSale4 => 1200;
		public int CoinsForSale5 => 2600;
		public int CoinsForSale6 => 6000;

		public int UserCoins {
			get { return settings.UserCoinsSetting; }
			set { settings.UserCoinsSetting = value; RaisePropertyChanged (nameof (UserCoins)); RaisePropertyChanged (nameof (TotalCoins)); }
		}

		public int PurchasedCoins {
			get { return settings.PurchasedCoinsSetting; }
			set { settings.PurchasedCoinsSetting = value; RaisePropertyChanged (nameof (PurchasedCoins)); RaisePropertyChanged (nameof (TotalCoins)); }
		}

		public int TotalCoins => UserCoins + PurchasedCoins;

		public int ShareCountSetting => settings.ShareCountSetting;

		#endregion

		public int SoundVolume {
			get { return settings.SoundVolumeSetting; }
			set { settings.SoundVolumeSetting = soundManager.Volume = value; RaisePropertyChanged (nameof (SoundVolume)); }
		}

		#region Questions

		/// The answers of the level's questions in order: each a list of titles, each title a list of words.
		public List<List<List<string>>> LevelAnswers { get; }

		public int GetLevelImageCount => LevelAnswers.Count;

		/// The current question (0-based). Past the last one the level is finished and the next start opens the next level,
		/// or level 1 again after the last level.
		public int QuestionNo {
			get { return questionNo; }
			set {
				questionNo = value;
				if (questionNo < GetLevelImageCount) {
					settings.QuestionNoSetting = questionNo;
					prepareQuestion ();
				} else {
					settings.LevelSetting = answers.AllAnswers.ContainsKey (string.Format ("level{0}_1", level + 1)) ? level + 1 : 1;
					settings.QuestionNoSetting = 0;
				}
				RaisePropertyChanged (nameof (QuestionNo));
			}
		}

		void prepareQuestion ()
		{
			CurrentAnswer = LevelAnswers [questionNo] [0];
			string letters = string.Concat (CurrentAnswer);
			// The extra letters are never the answer's, so removing letters can tell them apart.
			var others = "ABCDEFGHIJKLMNOPQRSTUVWXYZ".Where (c => letters.IndexOf (c) < 0).ToList ();
			var scrambled = letters.Select (c => c.ToString ()).ToList ();
			while (scrambled.Count < answers.TextViewCount)
				scrambled.Add (others [random.Next (others.Count)].ToString ());
			scrambled.Shuffle ();
			ScrambledAnswer = scrambled;
			UserAnswer = new string (' ', letters.Length);
			exposedIndexes.Clear ();
			LettersRemoved = false;
			IsWrongAnswer = false;
			RaisePropertyChanged (nameof (CurrentAnswer));
			RaisePropertyChanged (nameof (ScrambledAnswer));
		}

		/// "level{L}_{N}", the name of the current question's pictures; null past the last question.
		public string GetDrawableString () => questionNo < GetLevelImageCount ? Key (questionNo + 1) : null;

		public string CurrentFileName => GetDrawableString ();

		/// The artist of the current question.
		public string GetInfo () => answers.AllInfo [Key (questionNo + 1)];

		/// The words of the current title.
		public List<string> CurrentAnswer { get; private set; }

		/// The letters to pick from: the title's, then others, shuffled.
		public List<string> ScrambledAnswer { get; private set; }

		/// The player's letters slot by slot, a space for an empty slot.
		public string UserAnswer { get; set; }

		public bool CheckAnswer () => UserAnswer == string.Concat (CurrentAnswer);

		bool isWrongAnswer;
		public bool IsWrongAnswer {
			get { return isWrongAnswer; }
			set { isWrongAnswer = value; RaisePropertyChanged (nameof (IsWrongAnswer)); }
		}

		#endregion

		#region Hints

		public bool IsHintClicked { get; set; }

		public bool LettersRemoved { get; set; }

		/// The answer's letters whose slots are not exposed.
		public List<string> AnswerExcludingExposed =>
			string.Concat (CurrentAnswer).Select ((c, i) => exposedIndexes.Contains (i) ? null : c.ToString ()).Where (c => c != null).ToList ();

		/// The letters that stay when letters are removed.
		public List<string> AnswerRemoveLetters { get; set; }

		public bool HideTextView (string letter) => !AnswerRemoveLetters.Contains (letter);

		public bool CheckLetterInAnswer (string letter) => unexposedIndexOf (letter) != -1;

		/// The slot of the letter's first position not yet exposed, now exposed; -1 if none.
		public int GetLetterIndexInAnswer (string letter)
		{
			int index = unexposedIndexOf (letter);
			if (index != -1)
				exposedIndexes.Add (index);
			return index;
		}

		int unexposedIndexOf (string letter)
		{
			string letters = string.Concat (CurrentAnswer);
			for (int i = 0; i < letters.Length; i++)
				if (letters [i].ToString () == letter && !exposedIndexes.Contains (i))
					return i;
			return -1;
		}

		#endregion

		public void Back () => Close (this);
	}
}
