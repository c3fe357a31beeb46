/*
 * Plays the game through Host the way a device would: launch from the launcher activity, taps on
 * views by their id names, Back, and pumping the looper to let time pass. Each test gets a new
 * data directory, a connected network and no billing answer, and Dispose stops the host, so no
 * progress or settings carry from one test to the next. Saved writes settings.prefs before a
 * launch to start from a chosen state, and Setting reads what the game wrote there. Host is
 * static, so tests in this assembly are not run in parallel. Letters, slots and pictures are found
 * by walking the top activity's views.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Android.App;
using Android.Views;
using Android.Widget;
using SongQuiz42.Droid;
using Xamarin.InAppBilling;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// The game's jobs, run as the device runs them: launched from its launcher activity, used by taps and Back.
public class GameTests : IDisposable
{
	public GameTests ()
	{
		// A fresh directory per test means Launch starts from the defaults the asserts rely on,
		// such as 100 coins and the first question.
		Host.DataDir = Path.Combine (Path.GetTempPath (), "songquiz42-tests", Guid.NewGuid ().ToString ());
		Host.Connected = true;
		// With no answer a purchase goes unpaid, which the store test relies on; only the
		// paid-purchase test sets one.
		InAppBillingHandler.Answer = null;
	}

	public void Dispose () => Host.Stop ();

	/// Settings as they were left by an earlier run.
	static void Saved (params string [] lines)
	{
		Directory.CreateDirectory (Host.DataDir);
		File.WriteAllLines (Path.Combine (Host.DataDir, "settings.prefs"), lines);
	}

	/// <summary>
	/// Takes the last line for the key, so a value written again later wins; Last throws if the key
	/// was never written. Example: "UserCoins=90" gives Substring (10), "90".
	/// </summary>
	static string Setting (string key) => File.ReadLines (Path.Combine (Host.DataDir, "settings.prefs")).Last (l => l.StartsWith (key + "=")).Substring (key.Length + 1);

	static GameView Launch ()
	{
		// Cleared on every launch, so Printed only sees output since the latest Launch; after a
		// restart, earlier ad lines no longer count.
		Host.Printed.Clear ();
		Host.Launch ();
		return (GameView) Host.TopActivity;
	}

	static void Tap (string name) => Assert.True (Host.Tap (name), "no visible " + name);
	static string Text (string name) => ((TextView) Host.Find (name))?.Text;
	static bool Shown (string name) => Host.Find (name) != null;
	/// <summary>
	/// Searches only the top activity's window, including hidden views, and throws if no view has
	/// that id name; dialogs on top are reached through Host.TopWindow instead.
	/// </summary>
	static View View (string name) => Host.Walk (Host.TopActivity.Window.DecorView).First (v => Host.IdName (v.Id) == name);
	/// <summary>
	/// Letter buttons are the TextViews tagged textview; used ones stay in the list but are not
	/// shown.
	/// </summary>
	static List<TextView> Letters (GameView game) => Host.Walk (game.Window.DecorView).OfType<TextView> ().Where (v => v.Tag?.ToString () == "textview").ToList ();
	/// <summary>
	/// Slots come in row order ll1, ll2, ll3, so a slot's index is the letter's position in the
	/// whole answer: LET IT GO gives 3 + 2 + 2 = 7 slots.
	/// </summary>
	static List<EditText> Slots (GameView game) => new [] { "ll1", "ll2", "ll3" }.SelectMany (l => Host.Walk (View (l))).OfType<EditText> ().ToList ();
	static string Picture (string name) => ((ImageView) View (name)).Image;
	static bool Printed (string part) => Host.Printed.Any (l => l.Contains (part));

	/// <summary>
	/// Each character taps the first still visible letter with that text; a tapped letter is
	/// hidden, so a repeated character takes another button, and First throws if none is left.
	/// </summary>
	static void Spell (GameView game, string letters)
	{
		foreach (char c in letters)
			Tap (Host.IdName (Letters (game).First (v => v.IsShown && v.Text == c.ToString ()).Id));
	}

	/// <summary>
	/// The answer's words are joined without spaces, so { "LET", "IT", "GO" } is spelled as
	/// LETITGO.
	/// </summary>
	static void AnswerRight (GameView game) => Spell (game, string.Concat (game.ViewModel.CurrentAnswer));

	[Fact]
	public void StartShowsTheFirstQuestion ()
	{
		var game = Launch ();
		Assert.Contains ("level1_1_1", Picture ("imageViewPic1"));
		Assert.Contains ("level1_1_4", Picture ("imageViewPic4"));
		var letters = Letters (game).Select (v => v.Text).ToList ();
		Assert.Equal (16, letters.Count);
		Assert.All ("DREAM", c => Assert.Contains (c.ToString (), letters));
		Assert.Equal (5, ((LinearLayout) View ("ll1")).ChildCount);
		Assert.All (Slots (game), s => Assert.Equal ("", s.Text));
		Assert.Equal ("100", Text ("textViewCoins"));
	}

	[Fact]
	public void AnswerOfThreeWordsLaysOneRowPerWord ()
	{
		Saved ("QuestionNo=11");
		var game = Launch ();
		Assert.Equal (new [] { "LET", "IT", "GO" }, game.ViewModel.CurrentAnswer);
		// One row per word, each with as many slots as the word has letters.
		Assert.Equal (new [] { 3, 2, 2 }, new [] { "ll1", "ll2", "ll3" }.Select (l => ((LinearLayout) View (l)).ChildCount));
	}

	[Fact]
	public void LettersGoToTheFirstEmptySlotAndComeBack ()
	{
		var game = Launch ();
		var letter = Letters (game).First (v => v.Text == "D");
		Tap (Host.IdName (letter.Id));
		Assert.Equal ("D", Slots (game) [0].Text);
		Assert.False (letter.IsShown);
		Tap ("1000");
		Assert.Equal ("", Slots (game) [0].Text);
		Assert.True (letter.IsShown);
		// After taking the letter back the answer holds five spaces, one for each empty slot of
		// DREAM.
		Assert.Equal ("     ", game.ViewModel.UserAnswer);
	}

	[Fact]
	public void TapsWhileALetterMovesChangeNothing ()
	{
		var game = Launch ();
		var letters = Letters (game);
		// Both clicks come before the looper runs, so the second one arrives while the first
		// letter is still moving and must be ignored.
		letters [0].PerformClick ();
		letters [1].PerformClick ();
		Host.Looper.Settle ();
		Assert.Equal (1, Slots (game).Count (s => s.Text != ""));
		Assert.True (letters [1].IsShown);
	}

	[Fact]
	public void WrongAnswerShakesUntilALetterIsTakenBack ()
	{
		var game = Launch ();
		// Four letters leave one slot empty, so no verdict yet; the fifth fills the answer and
		// MAERD is judged wrong.
		Spell (game, "MAER");
		Assert.False (game.ViewModel.IsWrongAnswer);
		Spell (game, "D");
		Assert.True (game.ViewModel.IsWrongAnswer);
		Assert.True (Printed ("sound: wrong"));
		Tap ("1000");
		Assert.False (game.ViewModel.IsWrongAnswer);
	}

	[Fact]
	public void RightAnswerAwardsCoinsAndOkShowsTheNextQuestion ()
	{
		var game = Launch ();
		AnswerRight (game);
		Assert.Equal ("DREAM", Text ("name"));
		Assert.Equal ("+ 10", Text ("coinsAwarded"));
		Assert.False (string.IsNullOrEmpty (Text ("info")));
		Tap ("btnok");
		Assert.Equal ("110", Text ("textViewCoins"));
		Assert.Contains ("level1_2_1", Picture ("imageViewPic1"));
		// The second question, PAYPHONE, has 8 slots, and its letters are among the buttons.
		Assert.Equal (8, Slots (game).Count);
		Assert.All ("PAYPHONE", c => Assert.Contains (Letters (game), v => v.Text == c.ToString ()));
	}

	[Fact]
	public void LastAnswerCompletesTheLevelAndTheNextStartOpensLevelTwo ()
	{
		// Question 49 is the level's last one in this test, so one right answer completes the
		// level.
		Saved ("QuestionNo=49");
		var game = Launch ();
		AnswerRight (game);
		Assert.Equal ("Level complete!", Text ("index"));
		Host.Back ();
		// Back on the completed level closes the game without the leave question.
		Assert.Null (Host.TopActivity);
		Launch ();
		Assert.Contains ("level2_1_1", Picture ("imageViewPic1"));
	}

	[Fact]
	public void AfterTheLastLevelTheNextStartOpensLevelOneAgain ()
	{
		// Level 5 is the last level here: finishing it makes the next start open level 1 again.
		Saved ("Level=5", "QuestionNo=49");
		AnswerRight (Launch ());
		Host.Back ();
		Assert.Null (Host.TopActivity);
		var game = Launch ();
		Assert.Contains ("level1_1_1", Picture ("imageViewPic1"));
		Assert.All ("DREAM", c => Assert.Contains (c.ToString (), Letters (game).Select (v => v.Text)));
	}

	[Fact]
	public void ProgressIsKeptAfterARestart ()
	{
		AnswerRight (Launch ());
		Host.Back ();
		Host.Stop ();
		Launch ();
		Assert.Contains ("level1_2_1", Picture ("imageViewPic1"));
		// 110 is the 100 starting coins plus the 10 of the one right answer, read back from saved
		// settings after Stop.
		Assert.Equal ("110", Text ("textViewCoins"));
	}

	[Fact]
	public void PictureZoomsInAndOutByTapOrBack ()
	{
		Launch ();
		Tap ("imageViewPic2");
		Assert.Contains ("level1_1_2", Picture ("expandedImageView"));
		Assert.True (Shown ("expandedImageView"));
		Tap ("expandedImageView");
		Assert.False (Shown ("expandedImageView"));
		Tap ("imageViewPic3");
		// Back while a picture is zoomed only closes the zoom; the game stays on top.
		Host.Back ();
		Assert.False (Shown ("expandedImageView"));
		Assert.IsType<GameView> (Host.TopActivity);
	}

	[Fact]
	public void BackAsksBeforeLeaving ()
	{
		Launch ();
		Host.Back ();
		Assert.Equal ("Do you want to leave the game?", Text ("message"));
		// button2 keeps the game open and button1 leaves it.
		Tap ("button2");
		Assert.IsType<GameView> (Host.TopActivity);
		Host.Back ();
		Tap ("button1");
		Assert.Null (Host.TopActivity);
	}

	[Fact]
	public void ExposeALetterFillsItsSlotAndCostsCoins ()
	{
		var game = Launch ();
		Tap ("btnHint");
		// The hint costs: 60 to expose a letter, 80 to remove letters, 160 to solve.
		Assert.Equal (new [] { "60", "80", "160" }, new [] { "idCost1", "idCost2", "idCost3" }.Select (Text));
		Tap ("expose");
		Assert.True (game.ViewModel.IsHintClicked);
		var exposed = Slots (game).Single (s => s.Text != "");
		Assert.Equal ("Exposed", exposed.Tag.ToString ());
		Assert.Equal ("DREAM" [Slots (game).IndexOf (exposed)].ToString (), exposed.Text);
		Assert.Equal ("40", Text ("textViewCoins"));
		// An exposed slot ignores taps: its letter is not taken back.
		Tap (Host.IdName (exposed.Id));
		Assert.Equal ("Exposed", exposed.Tag.ToString ());
		Assert.NotEqual ("", exposed.Text);
	}

	[Fact]
	public void RemoveLettersLeavesTheAnswersAndPaysFromPurchasedCoinsFirst ()
	{
		// Expose costs 60 and purchased coins pay first: 50 from purchased leaves 0, the other 10
		// from user coins leaves 90. With user coins then set to 200, removing letters costs 80
		// and leaves 120.
		Saved ("UserCoins=100", "PurchasedCoins=50");
		var game = Launch ();
		Tap ("btnHint");
		Tap ("expose");
		Assert.Equal ("0", Setting ("PurchasedCoins"));
		Assert.Equal ("90", Setting ("UserCoins"));
		game.ViewModel.UserCoins = 200;
		Tap ("btnHint");
		Tap ("removeletters");
		// What is left of the letter buttons together with the filled slots must be exactly the
		// letters of DREAM.
		Assert.Equal ("DREAM".OrderBy (c => c), Letters (game).Where (v => v.IsShown).Select (v => v.Text [0]).Concat (Slots (game).Where (s => s.Text != "").Select (s => s.Text [0])).OrderBy (c => c));
		Assert.Equal ("120", Text ("textViewCoins"));
		Tap ("btnHint");
		// Removing letters can be used once; afterwards the hint dialog no longer offers it.
		Assert.False (Shown ("removeletters"));
	}

	[Fact]
	public void SolveFillsTheAnswerAndShowsTheRightAnswer ()
	{
		var game = Launch ();
		game.ViewModel.UserCoins = 500;
		Tap ("btnHint");
		Tap ("solveit");
		Assert.Equal ("DREAM", Text ("name"));
		// 350 matches 500 less the 160 solve cost plus the 10 coins a right answer awards.
		Assert.Equal (350, game.ViewModel.TotalCoins);
	}

	[Fact]
	public void HintsWithoutEnoughCoinsOpenTheStore ()
	{
		var game = Launch ();
		game.ViewModel.UserCoins = 0;
		foreach (var hint in new [] { "expose", "removeletters", "solveit" }) {
			Tap ("btnHint");
			Tap (hint);
			// With no coins every hint opens the store instead, takes no coins, and closeImage
			// closes the store before the next hint.
			Assert.True (Shown ("paid1"), hint);
			Assert.Equal (0, game.ViewModel.TotalCoins);
			Tap ("closeImage");
		}
	}

	[Fact]
	public void AskFriendsSharesAPictureOfTheScreen ()
	{
		Launch ();
		Tap ("btnHint");
		Tap ("askbutton");
		Assert.True (Printed ("media: saved picture level1_1"));
		Assert.True (Printed ("image/*"));
	}

	[Fact]
	public void StoreShowsPricesAndAnUnpaidPurchaseAddsNothing ()
	{
		var game = Launch ();
		Tap ("getCoins");
		Assert.Equal ("100", Text ("paid1"));
		Assert.Equal ("$0.99", Text ("buy1"));
		Tap ("buy3");
		Assert.Equal (0, game.ViewModel.PurchasedCoins);
		Assert.Equal ("The purchase failed: songquiz42.coinsforsale3", game.ErrorMessage);
		game.UpdatePurchasedItems ();
		Host.Looper.Settle ();
		// UpdatePurchasedItems reports through a dialog that appears only once the looper has
		// settled.
		Assert.Equal ("No purchases were found to restore.", Text ("message"));
	}

	[Fact]
	public void PaidPurchaseAddsCoinsAndEndsAdsForGood ()
	{
		// A purchase state of 0 is Google Play's state for a completed purchase, so every buy in
		// this test is paid.
		InAppBillingHandler.Answer = product => new Purchase { ProductId = product.ProductId, PurchaseState = 0 };
		var game = Launch ();
		Tap ("getCoins");
		Tap ("buy2");
		Assert.Equal (250, game.ViewModel.PurchasedCoins);
		Assert.Equal ("songquiz42.coinsforsale2", game.ProductId);
		Tap ("closeImage");
		Host.Stop ();
		Launch ();
		// After the restart, 350 is 100 starting coins plus the 250 bought. Printed was cleared by
		// this Launch, so no ad line means no ads were started again.
		Assert.Equal ("350", Text ("textViewCoins"));
		Assert.False (Printed ("ad:"));
	}

	[Fact]
	public void SharingForCoinsRunsOut ()
	{
		Saved ("ShareCount=1");
		var game = Launch ();
		Tap ("getCoins");
		Tap ("buy7");
		// One share adds 30 coins, 100 to 130, and opens a share of the store link.
		Assert.Equal ("130", Text ("textViewCoins"));
		Assert.True (Printed ("text=http://play.google.com/store/apps/details?id=com.songquiz42.droid"));
		Tap ("getCoins");
		// Once sharing has run out, the store no longer shows the share offer.
		Assert.False (Shown ("viral"));
		Assert.False (Shown ("buy7"));
	}

	[Fact]
	public void FreeCoinsCountDownAndArriveWhenTheTimeHasRunOut ()
	{
		Launch ();
		Tap ("getCoins");
		// The free-coins timer starts at one hour; after tapping and 2.5 seconds it shows 59
		// minutes and fifty-some seconds, and Stop saves fewer than 3600 seconds left.
		Assert.Equal ("0d:1h:0m:0s", Text ("textViewCoinsTimer"));
		Tap ("btnGetFreeCoins");
		Assert.False (Shown ("btnGetFreeCoins"));
		Host.Looper.Pump (2500);
		Assert.StartsWith ("0d:0h:59m:5", Text ("textViewCoinsTimer"));
		Tap ("closeImage");
		Host.Stop ();
		Assert.True (int.Parse (Setting ("Countdown")) < 3600);

		Launch ();
		// The countdown has not run out yet, so the start adds no coins.
		Assert.Equal ("100", Text ("textViewCoins"));
		Host.Stop ();
		// 10 seconds were left and a minute has passed since the stop, so the timer has run out:
		// the next start adds 50 coins, 100 to 150, and the free-coins button comes back.
		Saved ("Countdown=10", "StopTimer=" + DateTimeOffset.UtcNow.AddMinutes (-1).UtcTicks);
		Launch ();
		Assert.Equal ("150", Text ("textViewCoins"));
		Tap ("getCoins");
		Assert.True (Shown ("btnGetFreeCoins"));
		Host.Stop ();

		// The time away is counted once, though the start and the coins dialog both look at it.
		Saved ("Countdown=3000", "StopTimer=" + DateTimeOffset.UtcNow.AddSeconds (-100).UtcTicks);
		Launch ();
		Tap ("getCoins");
		Host.Looper.Pump (1500);
		// 3000 − 100 = 2900 seconds is 48 minutes 20 seconds, less the 1.5 seconds pumped;
		// counting the 100 seconds twice would give 46 minutes 40 seconds.
		Assert.StartsWith ("0d:0h:48m:", Text ("textViewCoinsTimer"));
	}

	[Fact]
	public void MenuVolumeIsBoundKeptAndUsedBySounds ()
	{
		var game = Launch ();
		Tap ("getCoins");
		// The button is clicked directly while the store dialog is open; the menu must not open
		// over it.
		View ("btnMenu").PerformClick ();
		Host.Looper.Settle ();
		Assert.False (Shown ("seekBarVolume"));
		Tap ("closeImage");
		Tap ("btnMenu");
		// The volume bar lives in the menu dialog's window, not the activity's, hence
		// Host.TopWindow; 40 of 100 later plays the click sound at volume 0.4.
		Host.Walk (Host.TopWindow.DecorView).OfType<SeekBar> ().Single ().Progress = 40;
		Host.Looper.Settle ();
		Assert.Equal (40, game.ViewModel.SoundVolume);
		Assert.Equal ("40", Text ("textViewVolume"));
		Tap ("seekbarClose");
		Assert.False (Shown ("seekBarVolume"));
		Assert.Contains ("sound: click at volume 0.4", Host.Printed);
		Host.Stop ();
		Launch ();
		Tap ("btnMenu");
		Assert.Equal ("40", Text ("textViewVolume"));
	}

	[Fact]
	public void EverySoundTheGamePlaysIsLoaded ()
	{
		var game = Launch ();
		Spell (game, "MAERD");
		Tap ("1000");
		Tap ("imageViewPic1");
		Host.Back ();
		Tap ("btnHint");
		Tap ("imageClose");
		Assert.All (new [] { "swish", "wrong", "back", "shutter", "ting", "click" }, s => Assert.True (Printed ("sound: " + s), s));
	}

	[Fact]
	public void MenuSharesRatesAndOpensTheStore ()
	{
		Launch ();
		Tap ("btnMenu");
		Tap ("invitefb");
		Assert.True (Printed ("SEND text/plain text=http://play.google.com/store/apps/details?id=com.songquiz42.droid"));
		Tap ("btnMenu");
		Tap ("rateThis");
		Assert.True (Printed ("VIEW market://details?id=com.songquiz42.droid"));
		Tap ("btnMenu");
		Tap ("menuGetCoins");
		Assert.True (Shown ("paid1"));
	}

	[Fact]
	public void LanguageChoiceIsKept ()
	{
		Launch ();
		Tap ("btnMenu");
		Tap ("radioSabah");
		Assert.Equal ("The language has been changed.", Text ("message"));
		Assert.Equal ("False", Setting ("IsDefaultLanguage"));
		Tap ("button1");
		Tap ("radioDefault");
		Assert.Equal ("True", Setting ("IsDefaultLanguage"));
	}

	[Fact]
	public void AdsShowWhenConnectedAndTheInterstitialAfterEveryThirdAnswer ()
	{
		var game = Launch ();
		Assert.True (Printed ("ad: banner YOUR_BANNER_AD_UNIT_ID loaded (1 test devices)"));
		Assert.True (Printed ("ad: interstitial YOUR_INTERSTITIAL_AD_UNIT_ID loaded"));
		// The interstitial must not show after the first or second right answer, only after the
		// third.
		for (int i = 0; i < 3; i++) {
			Assert.False (Printed ("interstitial YOUR_INTERSTITIAL_AD_UNIT_ID shown"));
			AnswerRight (game);
			Tap ("btnok");
		}
		Assert.True (Printed ("interstitial YOUR_INTERSTITIAL_AD_UNIT_ID shown"));
		Host.Stop ();
		// Stopping the host pauses the banner.
		Assert.True (Printed ("ad: banner paused"));
	}

	[Fact]
	public void NotConnectedMeansNoAdsAndNoStore ()
	{
		Host.Connected = false;
		var game = Launch ();
		Assert.False (Printed ("ad:"));
		Tap ("getCoins");
		Tap ("buy1");
		Assert.False (Printed ("billing:"));
		// Without a connection the store's prices are not fetched, so buy1 never shows the price
		// and buying reaches no billing.
		Assert.NotEqual ("$0.99", Text ("buy1"));
	}
}
