/*
 * Runs one quiz screen: four picture clues, blank answer slots sized from the view model's answer
 * words, and scrambled letter tiles the player moves into slots with animated moves. UserAnswer
 * holds one character per slot in editTextList order, and textToEditDict records which tile fills
 * which slot so a letter can be sent back. The menu, hint and coin-shop dialogs share flags so
 * only one opens at a time. A correct answer leads to unloading the bitmaps and loading the next
 * question, while lifecycle callbacks handle ads, the saved free-coin countdown and billing.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.Views;
using Android.Views.Animations;
using Android.Widget;
using Android.OS;
using MvvmCross.Droid.Views;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using MvvmCross.Platform;
using KpopQuiz.Core.Helpers;
using System.Threading.Tasks;
using SongQuiz42.Droid.Helpers;
using KpopQuiz.Core;
using KpopQuiz.Core.ViewModels;
using KpopQuiz.Core.Services;
using System.Text;
using System.Linq;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Core.ViewModels;
using System.Globalization;
using KpopQuiz.Core.Services.UserInteraction;
using Android.Gms.Ads;
using Android.Provider;
using Android.Util;
using Android.Runtime;
using Admob.Droid;
using Android.Net;
using Xamarin.InAppBilling;
using Android.Animation;


namespace SongQuiz42.Droid
{
	/// <summary>
	/// Portrait only. Keyboard changes are declared as handled, so they do not recreate the
	/// activity and reset the tiles, slots and first-run state built below.
	/// </summary>
	[Activity (Theme = "@android:style/Theme.NoTitleBar", ScreenOrientation = ScreenOrientation.Portrait, ConfigurationChanges = Android.Content.PM.ConfigChanges.Keyboard | Android.Content.PM.ConfigChanges.KeyboardHidden)]			
	public class GameView : MvxActivity					
	{
		#region Fields

        /// <summary>
        /// Maps a letter tile's view id to the id of the answer slot it currently fills.
        /// Dictionary.Add throws on a duplicate key, and fillEditText relies on that to keep one
        /// tile from filling two slots. Going back from a slot to its tile means scanning the
        /// values.
        /// </summary>
        Dictionary<int,int> textToEditDict = new Dictionary<int,int> ();
        /// <summary>
        /// Letter tiles gathered once by getTextViews. startEffect shuffles this list, which
        /// changes which tile solveQuestion and exposeALetter pick first when several show the same
        /// letter.
        /// </summary>
        List<TextView> textViewList = new List<TextView>();
		/// <summary>
		/// Answer slots in on-screen order. A slot's index in this list is its character index in
		/// ViewModel.UserAnswer, so both must stay in step whenever slots are rebuilt.
		/// </summary>
		List<EditText> editTextList = new List<EditText>();

        ViewGroup layout;
		AdView adView;

        IGameSettings settings;

		private Random rand = new Random();

        LinearLayout layoutAdmob;

		ImageView imageViewPic1;
		ImageView imageViewPic2;
		ImageView imageViewPic3;
		ImageView imageViewPic4;

        CustomFont customFont;

        LayoutInflater li;
        /// <summary>
        /// Screen height minus the measured height of the main layout. Subtracting it turns a
        /// screen y coordinate into a y inside the layout that hosts animTextView.
        /// </summary>
        int topOffset;
        /// <summary>
        /// The single floating view that carries a letter between a tile and a slot. Both translate
        /// methods reposition and reuse it, so only one move can be shown at a time.
        /// </summary>
        TextView animTextView;

        ISoundManager soundManager;
        IAppInfo appInfo;
        IGameHelper gameHelper;

        Button buttonWrong;
        ImageButton btnHint;
        ImageButton btnMenu;


        LinearLayout getCoins;
        Dialog dialogGetCoins;
        TextView textViewCoinsTimer;
        Button btnGetFreeCoins;

        InterstitialListerner intlistener;
        InterstitialAd finalAd;

        IList<Product> products;
        IInAppPurchase inAppPurchase;
        Button btnCoins1;
        Button btnCoins2;
        Button btnCoins3;
        Button btnCoins4;
        Button btnCoins5;
        Button btnCoins6;
        InAppBillingServiceConnection billingConnection;

        #endregion
		protected override void OnCreate (Bundle bundle)
		{
			base.OnCreate (bundle);

            // The services are resolved before any view handler is attached, because the click
            // handlers and lifecycle callbacks below use them without null checks.
            settings = Mvx.Resolve<IGameSettings>();
            soundManager = Mvx.Resolve<ISoundManager>();
            appInfo = Mvx.Resolve<IAppInfo>();
            inAppPurchase = Mvx.Resolve<IInAppPurchase>();
            gameHelper = Mvx.Resolve<IGameHelper>();

            SetContentView (Resource.Layout.GameView);

            li = LayoutInflater.From(this);

            layoutAdmob = FindViewById<LinearLayout>(Resource.Id.adView);

			imageViewPic1 = FindViewById<ImageView> (Resource.Id.imageViewPic1);

			imageViewPic2 = FindViewById<ImageView> (Resource.Id.imageViewPic2);

			imageViewPic3 = FindViewById<ImageView> (Resource.Id.imageViewPic3);

			imageViewPic4 = FindViewById<ImageView> (Resource.Id.imageViewPic4);

            // Full-size overlay used by the zoom animation. Tapping it runs the reverse zoom back
            // to the thumbnail that opened it.
            expandedImageView = FindViewById<ImageView>(Resource.Id.expandedImageView);
            expandedImageView.Click += delegate(object s3, EventArgs e3)
            {
                zoomOutExpandedImageView();
            };

            // One duration read from resources is used for both the zoom-in and the zoom-out
            // animation.
            mShortAnimationDuration = Resources.GetInteger(Resource.Integer.config_shortAnimTime);

            buttonWrong = FindViewById<Button> (Resource.Id.buttonWrong);

            layout = FindViewById<ViewGroup>(Resource.Id.mainLayout);

            // Three rows that hold the answer slots, one row per answer word;
            // resetGetVisibleInterface refills them for each question.
            ll1 = FindViewById<LinearLayout>(Resource.Id.ll1);
            ll2 = FindViewById<LinearLayout>(Resource.Id.ll2);
            ll3 = FindViewById<LinearLayout>(Resource.Id.ll3);

            btnHint = FindViewById<ImageButton>(Resource.Id.btnHint);
            btnHint.Click += delegate
            {
                btnHintClicked();
            };


            getCoins = FindViewById<LinearLayout>(Resource.Id.getCoins);
            getCoins.Click += delegate
            {
                getCoinsClicked();
            };

            btnMenu = FindViewById<ImageButton>(Resource.Id.btnMenu);
            btnMenu.Click += delegate
            {
                btnMenuClicked();
            };

            // Tiles must be collected before setupTextViewClick attaches their handlers. The
            // question pictures and slots are not loaded here; that waits for the first window
            // focus, when the layout has been measured.
            getTextViews(layout);
            setupTextViewClick();

            createTempTextView();
            customizeFont();
            createBannerAd();
            createInterstitial();
		}

        /// <summary>
        /// Set while the menu dialog is open. Together with isGetCoinsDialogVisible and
        /// isDialogHintsVisible it blocks a second dialog from opening on top.
        /// </summary>
        bool isMenuVisible;

        /// <summary>
        /// Builds a new menu dialog on each open. Every action path clears isMenuVisible before
        /// doing its work, and the cancel handler clears it when the dialog is dismissed by back or
        /// an outside tap.
        /// </summary>
        private void btnMenuClicked()
        {
            if (isMenuVisible || isGetCoinsDialogVisible || isDialogHintsVisible)
                return;

            isMenuVisible = true;
            soundManager.PlaySound("click");

            Dialog dialogMenu = new Dialog(this, Resource.Style.DialogAnimation);
            dialogMenu.Window.RequestFeature(WindowFeatures.NoTitle);
            dialogMenu.Window.Attributes.WindowAnimations = Resource.Style.DialogAnimationEffect;
            dialogMenu.SetContentView(Resource.Layout.ViewMenu);

            // Binds the volume seek bar's progress and the volume label to SoundVolume on the view
            // model, so moving the bar changes the stored volume and the label follows.
            var set = this.CreateBindingSet<GameView, GameViewModel>();
			set.Bind(dialogMenu.FindViewById<SeekBar>(Resource.Id.seekBarVolume)).For(sb => sb.Progress).To(vm => vm.SoundVolume);
			set.Bind(dialogMenu.FindViewById<TextView>(Resource.Id.textViewVolume)).To(vm => vm.SoundVolume);
			set.Apply();

            // The custom font is applied to the dialog's own view tree, because customizeFont only
            // covers the activity layout.
            var viewMenu = (ViewGroup)dialogMenu.FindViewById(Resource.Id.mainLayout);
            var customFont = new CustomFont(this);
            customFont.SetFont(viewMenu);

            dialogMenu.FindViewById<TextView>(Resource.Id.seekbarClose).Click += delegate(object s, EventArgs arg)
            {
                dialogMenu.Dismiss();
                isMenuVisible = false;
                soundManager.PlaySound("click");
            };

            dialogMenu.FindViewById<LinearLayout>(Resource.Id.menuGetCoins).Click += delegate(object s1, EventArgs e1)
            {
                dialogMenu.Dismiss();
                isMenuVisible = false;
                soundManager.PlaySound("click");
                // The menu flag is cleared first; otherwise getCoinsClicked would see the menu as
                // open and return without showing the shop.
                getCoinsClicked();
            };

            dialogMenu.FindViewById<LinearLayout>(Resource.Id.invitefb).Click += delegate(object s2, EventArgs e2) {

                dialogMenu.Dismiss();
                isMenuVisible = false;
                soundManager.PlaySound("click");

                shareThisApp();
            };

            dialogMenu.FindViewById<LinearLayout>(Resource.Id.rateThis).Click += delegate(object s3, EventArgs e3) {

                dialogMenu.Dismiss();
                isMenuVisible = false;
                soundManager.PlaySound("click");
                appInfo.RateThisGame();

            };

            // Both radio buttons only change the language setting and show a notice; the current
            // screen text is not reloaded here.
            dialogMenu.FindViewById<RadioButton>(Resource.Id.radioDefault).Click += RadioDefaultButton_Click;
            dialogMenu.FindViewById<RadioButton>(Resource.Id.radioSabah).Click += RadioSabahButton_Click;

            // CancelEvent fires when the dialog is dismissed by back or an outside tap, paths that
            // skip the button handlers above.
            dialogMenu.CancelEvent += delegate(object cSender, EventArgs cE) { isMenuVisible = false; };

            dialogMenu.Show();
        }

        private void RadioDefaultButton_Click(object sender, EventArgs e)
        {
            settings.IsDefaultLanguageSetting = true;
            changeLanguage();
        }

        private void RadioSabahButton_Click(object sender, EventArgs e)
        {
            settings.IsDefaultLanguageSetting = false;
            changeLanguage();
        }

        /// <summary>
        /// Shows an alert after the language setting changes. The title and message are passed as
        /// keys to IUserInteraction, not as display text.
        /// </summary>
        private async void changeLanguage()
        {
            string title = "dialogtitle_menu_language";
            string message = "dialogmessage_menu_language";

            await Mvx.Resolve<IUserInteraction>().AlertAsync(message, title, "OK");
        }

        /// <summary>
        /// The free-coins button is visible when no timer exists or the timer has stopped, and
        /// hidden while the countdown ticks.
        /// </summary>
        private void buttonVisibility()
        {
            if (timer == null)
            {
                btnGetFreeCoins.Visibility = ViewStates.Visible;
            }
            else
                btnGetFreeCoins.Visibility = timer.IsEnabled ? ViewStates.Invisible : ViewStates.Visible;
        }

        /// <summary>
        /// A stored countdown below FreeCoinsDuration means a countdown was started earlier,
        /// because every reset writes FreeCoinsDuration itself. For example, with a duration of
        /// 3600 and a saved value of 3000, 500 seconds since StopTimerSetting leave 2500; 3100
        /// seconds leave -100, which awards FreeCoins and resets the stored value to 3600.
        /// </summary>
        private void checkTimerRunning()
        {
            //Check if countdown lower than free coins duration
            if (settings.CountdownSetting < gameHelper.FreeCoinsDuration)
            {
                //Calculate offset time
                TimeSpan spanValue = DateTimeOffset.Now - settings.StopTimerSetting;
                Mvx.Trace("TotalSeconds: {0}", spanValue.TotalSeconds);

                //Update countdown
                countdown = settings.CountdownSetting -= (int)spanValue.TotalSeconds;
                // Moving the stop time to now keeps a later call from subtracting the same elapsed
                // span a second time.
                settings.StopTimerSetting = DateTimeOffset.Now;

                //If countdown below 0 give coins
                if (countdown < 0)
                {
                    //Award coins
                    ViewModel.UserCoins += ViewModel.FreeCoins;
                    soundManager.PlaySound("freecoins");
                    //Reset countdown
                    countdown = settings.CountdownSetting = gameHelper.FreeCoinsDuration;
                    stopTimer();
                    resetTextViewCoinsTimerText();
                }
                else
                {
                    //If dialog is visible run timer and make button invisible
                    if (isGetCoinsDialogVisible)
                    {
                        // The ticking timer is restarted only while the shop is open, because
                        // timer_Tick writes to textViewCoinsTimer, which exists only after the
                        // shop has been built.
                        startTimer();
                        buttonVisibility();
                    }
                }
            }
            else
            {
                Mvx.Trace("Countdown hasn't started");
                // No countdown is pending, so the label shows the full duration and the free-coins
                // button becomes available.
                resetTextViewCoinsTimerText();
            }
        }

        /// <summary>
        /// Shows the full free-coin duration in the shop label. It does nothing before the shop
        /// dialog has been built and textViewCoinsTimer assigned.
        /// </summary>
        private void resetTextViewCoinsTimerText()
        {
            if (textViewCoinsTimer != null)
            {
                //Display countdown value
                TimeSpan time = new TimeSpan(0, 0, gameHelper.FreeCoinsDuration);

                // The escaped letters and colons are literal text, so a duration of 3600 seconds
                // is shown as 0d:1h:0m:0s.
                timerText = time.ToString("d\\d\\:h\\h\\:m\\m\\:s\\s", CultureInfo.InvariantCulture);

                textViewCoinsTimer.Text = timerText;

                buttonVisibility();
            }
        }

        /// <summary>
        /// Last formatted countdown text; each tick and each reset overwrite it.
        /// </summary>
        private string timerText = "00:60:00";
        /// <summary>
        /// Makes OnWindowFocusChanged load the first question only once, on the first time the
        /// window gains focus.
        /// </summary>
        private bool isFirstRun = true;

        /// <summary>
        /// The value is formatted before the post-decrement. With countdown at 1, one tick shows
        /// 0d:0h:0m:1s and leaves 0; the next shows 0s and leaves -1, which awards FreeCoins,
        /// stores a fresh FreeCoinsDuration and stops the timer. The label is updated through
        /// RunOnUiThread so the change is made on the UI thread.
        /// </summary>
        private void timer_Tick(object sender, object e)
        {
            TimeSpan time = new TimeSpan(0, 0, countdown--);
            timerText = time.ToString("d\\d\\:h\\h\\:m\\m\\:s\\s", CultureInfo.InvariantCulture);

            Mvx.Trace("countdown: {0}", countdown.ToString());

            RunOnUiThread(() =>
            {
                textViewCoinsTimer.Text = timerText;
            });

            if (countdown < 0)
            {
                //Award coins
                ViewModel.UserCoins += ViewModel.FreeCoins;
                soundManager.PlaySound("freecoins");
                countdown = settings.CountdownSetting = gameHelper.FreeCoinsDuration;

                RunOnUiThread(() =>
                {
                    resetTextViewCoinsTimerText();
                });

                //Stop timer
                stopTimer();
            }
        }

        /// <summary>
        /// Static, so the timer outlives this activity instance; stopTimer and startTimer are the
        /// only places that replace it, and SaveStuff checks it for null.
        /// </summary>
        private static BackgroundTimer timer;

        /// <summary>
        /// Remaining seconds of the free-coin countdown. It is persisted through
        /// settings.CountdownSetting by SaveStuff and restored by checkTimerRunning.
        /// </summary>
        private int countdown;
        /// <summary>
        /// Any existing timer is stopped first, so only one timer fires timer_Tick at a time.
        /// </summary>
        private void startTimer()
        {
            stopTimer();
            timer = new BackgroundTimer();
            //Time interval
            timer.Interval = new TimeSpan(0, 0, 1);
            //Method that will be fired
            timer.Tick += new EventHandler<object>(timer_Tick);
            //Start timer
            timer.Start();
        }

        /// <summary>
        /// The tick handler is detached before Stop and Dispose, and the field is set to null, so
        /// buttonVisibility and SaveStuff treat the countdown as not running afterwards.
        /// </summary>
        private void stopTimer()
        {
            if (timer == null)
                return;

            if (timer.IsEnabled)
            {
                timer.Tick -= new EventHandler<object>(timer_Tick);
                timer.Stop();
                timer.IsEnabled = false;
                timer.Dispose();
                timer = null;
            }
        }

        private bool isGetCoinsDialogVisible;

        /// <summary>
        /// Opens the coin shop. Connect is called first so the product prices can fill the buy
        /// buttons once the billing service connects; until then the buttons keep their layout
        /// text.
        /// </summary>
        private void getCoinsClicked()
        {
            if (isMenuVisible || isGetCoinsDialogVisible || isDialogHintsVisible)
                return;

            isGetCoinsDialogVisible = true;

            Connect();

            soundManager.PlaySound("ting");

            dialogGetCoins = new Dialog(this, Resource.Style.DialogAnimation);
            dialogGetCoins.Window.RequestFeature(WindowFeatures.NoTitle);
            dialogGetCoins.Window.Attributes.WindowAnimations = Resource.Style.DialogAnimationEffect0;
            dialogGetCoins.SetContentView(Resource.Layout.GetCoins);

            // Dismissing by back or an outside tap persists the running countdown through
            // SaveStuff, which also stops the timer; checkTimerRunning later subtracts the time
            // that passed.
            dialogGetCoins.CancelEvent += (async delegate(object cS, EventArgs cE) {
                isGetCoinsDialogVisible = false;
                await SaveStuff(); 
            });

            var viewGetCoins = (ViewGroup)dialogGetCoins.FindViewById(Resource.Id.mainLayout);
            var customFont = new CustomFont(this);
            customFont.SetFont(viewGetCoins);

            //Paid Coins
            dialogGetCoins.FindViewById<TextView>(Resource.Id.paid1).Text = ViewModel.CoinsForSale1.ToString();
            btnCoins1 = dialogGetCoins.FindViewById<Button>(Resource.Id.buy1);
            btnCoins1.Click += delegate(object buyS1, EventArgs buyE1) {
                soundManager.PlaySound("click");

                // These product ids must match the list queried in getInventory and the cases in
                // consumePurchase, or the purchase is neither priced nor credited.
                BuyItem("songquiz42.coinsforsale1");
            };

            dialogGetCoins.FindViewById<TextView>(Resource.Id.paid2).Text = ViewModel.CoinsForSale2.ToString();
            btnCoins2 = dialogGetCoins.FindViewById<Button>(Resource.Id.buy2);
            btnCoins2.Click += delegate(object buyS2, EventArgs buyE2) {
                soundManager.PlaySound("click");

                BuyItem("songquiz42.coinsforsale2");
            };

            dialogGetCoins.FindViewById<TextView>(Resource.Id.paid3).Text = ViewModel.CoinsForSale3.ToString();
            btnCoins3 = dialogGetCoins.FindViewById<Button>(Resource.Id.buy3);
            btnCoins3.Click += delegate(object buyS3, EventArgs buyE3) {
                soundManager.PlaySound("click");

                BuyItem("songquiz42.coinsforsale3");
            };

            dialogGetCoins.FindViewById<TextView>(Resource.Id.paid4).Text = ViewModel.CoinsForSale4.ToString();
            btnCoins4 = dialogGetCoins.FindViewById<Button>(Resource.Id.buy4);
            btnCoins4.Click += delegate(object buyS4, EventArgs buyE4) {
                soundManager.PlaySound("click");

                BuyItem("songquiz42.coinsforsale4");
            };

            dialogGetCoins.FindViewById<TextView>(Resource.Id.paid5).Text = ViewModel.CoinsForSale5.ToString();
            btnCoins5 = dialogGetCoins.FindViewById<Button>(Resource.Id.buy5);
            btnCoins5.Click += delegate(object buyS5, EventArgs buyE5) {
                soundManager.PlaySound("click");

                BuyItem("songquiz42.coinsforsale5");
            };

            dialogGetCoins.FindViewById<TextView>(Resource.Id.paid6).Text = ViewModel.CoinsForSale6.ToString();
            btnCoins6 = dialogGetCoins.FindViewById<Button>(Resource.Id.buy6);
            btnCoins6.Click += delegate(object buyS6, EventArgs buyE6) {
                soundManager.PlaySound("click");

                BuyItem("songquiz42.coinsforsale6");
            };

            //Free Coins

            dialogGetCoins.FindViewById<TextView>(Resource.Id.shareCoins).Text = string.Format("{0} x {1}", ViewModel.FreeCoinsForShare, ViewModel.ShareCountSetting);
            // Each press uses up one of the remaining share rewards: coins are credited before the
            // share chooser opens, and once ShareCountSetting reaches zero the press only closes
            // the dialog.
            dialogGetCoins.FindViewById<Button>(Resource.Id.buy7).Click += delegate(object s1, EventArgs e1) {

                //decrement ShareCount
                dialogGetCoins.Dismiss();
                isGetCoinsDialogVisible = false;

                if (settings.ShareCountSetting > 0)
                {
                    settings.ShareCountSetting--;
                    ViewModel.UserCoins += ViewModel.FreeCoinsForShare;
                    soundManager.PlaySound("click");
                    shareThisApp();
                }
            };

            //Setting paymentFree4 and Viral
            var paymentFree4 = dialogGetCoins.FindViewById<LinearLayout>(Resource.Id.paymentFree4);
            var viral = dialogGetCoins.FindViewById<TextView>(Resource.Id.viral);
            viral.Text = Java.Lang.String.Format(Resources.GetString(Resource.String.viral), ViewModel.ShareCountSetting);
            // The share-reward row and its text are hidden once no shares remain.
            viral.Visibility = paymentFree4.Visibility = (ViewModel.ShareCountSetting == 0) ? ViewStates.Gone : ViewStates.Visible;

            //FreeCoins
            dialogGetCoins.FindViewById<TextView>(Resource.Id.freeTitle).Text = Java.Lang.String.Format(Resources.GetString(Resource.String.freecoinstitle), ViewModel.FreeCoins);

            //Free Coins Timer
            textViewCoinsTimer = dialogGetCoins.FindViewById<TextView>(Resource.Id.textViewCoinsTimer);

            // Starting the free countdown writes FreeCoinsDuration to both the field and the
            // setting, then hides this button until the countdown finishes.
            btnGetFreeCoins = dialogGetCoins.FindViewById<Button>(Resource.Id.btnGetFreeCoins);
            btnGetFreeCoins.Click += delegate(object s2, EventArgs e2) {
                countdown = settings.CountdownSetting = gameHelper.FreeCoinsDuration;
                startTimer();
                buttonVisibility();
                soundManager.PlaySound("ting");
            };

            // Runs after the timer label and button exist, because it may restart the timer or
            // reset the label.
            checkTimerRunning();

            //Close Button
            dialogGetCoins.FindViewById<TextView>(Resource.Id.closeImage).Click += (async delegate(object s, EventArgs arg) { dialogGetCoins.Dismiss(); isGetCoinsDialogVisible = false;  await SaveStuff(); soundManager.PlaySound("click"); });
                        
            dialogGetCoins.Show();
        }

        bool isDialogHintsVisible;
        /// <summary>
        /// Opens the hints dialog. Each paid option first checks UserCoins plus PurchasedCoins
        /// against its price; when the total is short the dialog closes and the coin shop opens
        /// instead.
        /// </summary>
        private void btnHintClicked()
        {
            if (isMenuVisible || isGetCoinsDialogVisible || isDialogHintsVisible)
                return;

            isDialogHintsVisible = true;

            // Once set, shakeHint no longer shakes the hint button.
            ViewModel.IsHintClicked = true;

            soundManager.PlaySound("ting");

            Dialog dialogHints = new Dialog(this, Resource.Style.DialogAnimation);
            dialogHints.Window.RequestFeature(WindowFeatures.NoTitle);
            dialogHints.Window.Attributes.WindowAnimations = Resource.Style.DialogAnimationEffect0;
            dialogHints.SetContentView(Resource.Layout.UseHints);

            var viewHints = (ViewGroup)dialogHints.FindViewById(Resource.Id.mainLayout);
            var customFont = new CustomFont(this);
            customFont.SetFont(viewHints);

            dialogHints.FindViewById<TextView>(Resource.Id.imageClose).Click += delegate(object s, EventArgs arg) { dialogHints.Dismiss(); isDialogHintsVisible = false; soundManager.PlaySound("click");};

            dialogHints.FindViewById<TextView>(Resource.Id.idCost1).Text = ViewModel.ExposeALetterCoins.ToString();

            // The coins are charged only when exposeALetter reports that it found a visible tile
            // whose letter is in the answer.
            dialogHints.FindViewById<LinearLayout>(Resource.Id.expose).Click += delegate(object s1, EventArgs e1) {

                // check if this user has the coins.
                if (ViewModel.UserCoins + ViewModel.PurchasedCoins >= ViewModel.ExposeALetterCoins)
                {
                    dialogHints.Dismiss();
                    isDialogHintsVisible = false;
                    // update user coin balance
                    if (exposeALetter())
                    {
                        calculateCoinsBalance(ViewModel.ExposeALetterCoins);
                        soundManager.PlaySound("click");
                    }
                }
                else 
                {
                    dialogHints.Dismiss();
                    isDialogHintsVisible = false;
                    getCoinsClicked();
                }
            };

            dialogHints.FindViewById<TextView>(Resource.Id.idCost2).Text = ViewModel.RemoveLettersCoins.ToString();

            LinearLayout removeletters = dialogHints.FindViewById<LinearLayout>(Resource.Id.removeletters);
            // The remove-letters option is hidden once it has been used for this question, because
            // removeLetters sets LettersRemoved.
            removeletters.Visibility = (ViewModel.LettersRemoved)?ViewStates.Gone: ViewStates.Visible;
            removeletters.Click += delegate(object s2, EventArgs e2) {

                // check if this user has the coins.
                if (ViewModel.UserCoins + ViewModel.PurchasedCoins >= ViewModel.RemoveLettersCoins)
                {
                    dialogHints.Dismiss();
                    isDialogHintsVisible = false;
                    // removeLetters runs before the charge, and the charge is made whether or not
                    // any tile was hidden.
                    removeLetters();
                    calculateCoinsBalance(ViewModel.RemoveLettersCoins);
                    soundManager.PlaySound("click");
                }
                else 
                {
                    dialogHints.Dismiss();
                    isDialogHintsVisible = false;
                    getCoinsClicked();
                }
            };

            dialogHints.FindViewById<TextView>(Resource.Id.idCost3).Text = ViewModel.SolveQuestionCoins.ToString();

            dialogHints.FindViewById<LinearLayout>(Resource.Id.solveit).Click += delegate(object s3, EventArgs e3) {

                // check if this user has the coins.
                if (ViewModel.UserCoins + ViewModel.PurchasedCoins >= ViewModel.SolveQuestionCoins)
                {
                    dialogHints.Dismiss();
                    isDialogHintsVisible = false;
                    // solveQuestion fills every slot and checks the answer before the coins are
                    // charged, so the reward dialog may already be open when the balance drops.
                    solveQuestion();

                    // update user coin balance
                    calculateCoinsBalance(ViewModel.SolveQuestionCoins);
                    soundManager.PlaySound("click");
                }
                else 
                {
                    dialogHints.Dismiss();
                    isDialogHintsVisible = false;
                    getCoinsClicked();
                }
            };

            dialogHints.FindViewById<LinearLayout>(Resource.Id.askbutton).Click += delegate(object s4, EventArgs e4) {

                dialogHints.Dismiss();
                isDialogHintsVisible = false;
                soundManager.PlaySound("click");
                // Shares a screenshot of the current question; it costs no coins.
                askFacebook();

            };

            // Clears the flag when the dialog is dismissed without pressing one of its options.
            dialogHints.CancelEvent += delegate(object cSender, EventArgs cE) { isDialogHintsVisible = false; };

            dialogHints.Show();
        }

        /// <summary>
        /// Spends purchased coins first and takes any shortfall from UserCoins. For example, with
        /// PurchasedCoins 10 and a cost of 25, PurchasedCoins becomes -15, so UserCoins drops by 15
        /// and PurchasedCoins is reset to 0.
        /// </summary>
        void calculateCoinsBalance(int minus)
        {
            ViewModel.PurchasedCoins -= minus;

            if (ViewModel.PurchasedCoins < 0)
            {
                ViewModel.UserCoins += ViewModel.PurchasedCoins;
                ViewModel.PurchasedCoins = 0;
            }
        }
		/// <summary>
		/// The picture views are looked up again because OnStop sets them to null. The
		/// PropertyChanged subscription here is balanced by the unsubscription in OnStop.
		/// </summary>
		protected override void OnStart ()
		{
			base.OnStart ();
            imageViewPic1 = FindViewById<ImageView>(Resource.Id.imageViewPic1);
            imageViewPic2 = FindViewById<ImageView>(Resource.Id.imageViewPic2);
            imageViewPic3 = FindViewById<ImageView>(Resource.Id.imageViewPic3);
            imageViewPic4 = FindViewById<ImageView>(Resource.Id.imageViewPic4);
            ViewModel.PropertyChanged += viewModel_PropertyChanged;
		}   

        /// <summary>
        /// Unhooks the view model, drops the picture view references and saves the running
        /// countdown. setImageView looks the views up again if they are still null.
        /// </summary>
        protected override async void OnStop()
        {
            base.OnStop();
            ViewModel.PropertyChanged -= viewModel_PropertyChanged;
            imageViewPic1 = null;
            imageViewPic2 = null;
            imageViewPic3 = null;
            imageViewPic4 = null;
            await SaveStuff();
        }

		/// <summary>
		/// Resumes the banner and catches the countdown up with the time spent away, awarding coins
		/// if it has expired.
		/// </summary>
		protected override void OnResume ()
		{
			base.OnResume ();

            if (settings.IsAdsVisibleSetting && adView != null)
            {
                adView.Resume();
            }

            // Log the Timer info
            checkTimerRunning();
		}

		protected override void OnPause()
        {
            base.OnPause();
            if (settings.IsAdsVisibleSetting && adView != null)
            {
                adView.Pause();
            }
        }

        /// <summary>
        /// The billing connection is closed before the base teardown runs.
        /// </summary>
        protected override void OnDestroy()
        {
            Disconnect();

            base.OnDestroy();
        }

		/// <summary>
		/// Runs on a worker thread. With no timer it saves nothing. Otherwise it stores the
		/// remaining seconds and the current time for checkTimerRunning to subtract from, then
		/// stops the timer.
		/// </summary>
		async Task SaveStuff()
        {
			Mvx.Trace("SaveStuff");

            // Save the Timer info
            await Task.Run(() => { 
            
            //If timer doesn't exist return
            if (timer == null)
            {
                Mvx.Trace("Timer not running. Not saving");
                return;
            }

                
            settings.CountdownSetting = countdown;
            settings.StopTimerSetting = DateTimeOffset.Now;
            stopTimer();
            }); 
        }

        /// <summary>
        /// Plays the wrong-answer fade only when IsWrongAnswer changes to true; checkAnswer sets it
        /// on a wrong full answer and clearing a slot sets it back to false.
        /// </summary>
        void viewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
			if(e.PropertyName  == "IsWrongAnswer" && ViewModel.IsWrongAnswer)
            {
                Animation wrongfader = AnimationUtils.LoadAnimation(this, Resource.Animation.wrongfader);
                buttonWrong.StartAnimation(wrongfader);
            }
        }

		/// <summary>
		/// Runs on every focus gain so topOffset follows the current layout height. The first
		/// question is loaded here, not in OnCreate, because measured sizes are needed by the slot
		/// layout and the tile animations.
		/// </summary>
		public override async void OnWindowFocusChanged (bool hasFocus)
		{
            base.OnWindowFocusChanged(hasFocus);

            if (hasFocus)
            {
                DisplayMetrics dm = new DisplayMetrics();
                this.WindowManager.DefaultDisplay.GetMetrics(dm);
                // For example, a 1920 pixel tall display with a layout measured at 1845 pixels
                // gives 75, which is subtracted from screen y values in the translate methods.
                topOffset = dm.HeightPixels - layout.MeasuredHeight;

                if (isFirstRun)
                {
                    isFirstRun = false;
                    await setImageView();
                    resetGetVisibleInterface();
                    startEffect();
                }

            }
		}

        /// <summary>
        /// Helper that decodes scaled bitmaps and reloads sounds.
        /// </summary>
        private MiscHelpers helpers = new MiscHelpers();
		/// <summary>
		/// Loads the four pictures for the current question and returns false when the view model
		/// gives no drawable name, which the reward dialog treats as the end of the level. Every
		/// call attaches new click handlers, so unloadBitmap must run before the next call to
		/// detach the old ones.
		/// </summary>
		private async Task<bool> setImageView()
        {
			string drawableString;
			drawableString = ViewModel.GetDrawableString();

			if(drawableString != null)
			{
				// Resource ids are found by reflection on Resource.Drawable, using fields named
				// from the view model's string with suffixes _1 to _4.
				int imageId1 = (int)typeof(Resource.Drawable).GetField(string.Format("{0}_1", drawableString)).GetValue(null);

				int imageId2 = (int)typeof(Resource.Drawable).GetField(string.Format("{0}_2", drawableString)).GetValue(null);

				int imageId3 = (int)typeof(Resource.Drawable).GetField(string.Format("{0}_3", drawableString)).GetValue(null);

				int imageId4 = (int)typeof(Resource.Drawable).GetField(string.Format("{0}_4", drawableString)).GetValue(null);

                if (imageViewPic1 == null)
                {
                    imageViewPic1 = FindViewById<ImageView>(Resource.Id.imageViewPic1);
                }
                // The old images are cleared before the new ones are decoded, so the views no
                // longer show the previous question's bitmaps.
                imageViewPic1.SetImageDrawable(null);
                imageViewPic1.SetImageBitmap(null);

                if (imageViewPic2 == null)
                {
                    imageViewPic2 = FindViewById<ImageView>(Resource.Id.imageViewPic2);
                }
                imageViewPic2.SetImageDrawable(null);
                imageViewPic2.SetImageBitmap(null);

                if (imageViewPic3 == null)
                {
                    imageViewPic3 = FindViewById<ImageView>(Resource.Id.imageViewPic3);
                }
                imageViewPic3.SetImageDrawable(null);
                imageViewPic3.SetImageBitmap(null);

                if (imageViewPic4 == null)
                {
                    imageViewPic4 = FindViewById<ImageView>(Resource.Id.imageViewPic4);
                }
                imageViewPic4.SetImageDrawable(null);
                imageViewPic4.SetImageBitmap(null);

                // Handlers are stored in fields so unloadBitmap can remove exactly these delegates
                // later. Each one passes the full-resolution resource id for the zoom view.
                ivHandler1 = (s1, e1) => { ImageViewPic_Click(s1, imageId1); };
                imageViewPic1.Click += ivHandler1;
                
                ivHandler2 = (s2, e2) => { ImageViewPic_Click(s2, imageId2); };
                imageViewPic2.Click += ivHandler2;

                ivHandler3 = (s3, e3) => { ImageViewPic_Click(s3, imageId3); };
                imageViewPic3.Click += ivHandler3;

                ivHandler4 = (s4, e4) => { ImageViewPic_Click(s4, imageId4); };
                imageViewPic4.Click += ivHandler4;

				Android.Graphics.BitmapFactory.Options options1 = await helpers.GetBitmapOptionsOfImageAsync(imageId1);

                Android.Graphics.BitmapFactory.Options options2 = await helpers.GetBitmapOptionsOfImageAsync(imageId2);

                Android.Graphics.BitmapFactory.Options options3 = await helpers.GetBitmapOptionsOfImageAsync(imageId3);

                Android.Graphics.BitmapFactory.Options options4 = await helpers.GetBitmapOptionsOfImageAsync(imageId4);

                // Thumbnails are decoded at reduced size for 100 by 100; the zoom view loads the
                // full resource separately.
                bitmapToDisplay1 = await helpers.LoadScaledDownBitmapForDisplayAsync(options1, imageId1, 100, 100);

                bitmapToDisplay2 = await helpers.LoadScaledDownBitmapForDisplayAsync(options2, imageId2, 100, 100);

                bitmapToDisplay3 = await helpers.LoadScaledDownBitmapForDisplayAsync(options3, imageId3, 100, 100);

                bitmapToDisplay4 = await helpers.LoadScaledDownBitmapForDisplayAsync(options4, imageId4, 100, 100);

                imageViewPic1.SetImageBitmap(bitmapToDisplay1);

                imageViewPic2.SetImageBitmap(bitmapToDisplay2);

                imageViewPic3.SetImageBitmap(bitmapToDisplay3);

                imageViewPic4.SetImageBitmap(bitmapToDisplay4);
						
				return true;
			}

			return false;
        }

        /// <summary>
        /// Decoded thumbnails kept so unloadBitmap can recycle them before the next question loads.
        /// </summary>
        Bitmap bitmapToDisplay1;
        Bitmap bitmapToDisplay2;
        Bitmap bitmapToDisplay3;
        Bitmap bitmapToDisplay4;

        #region Anim and Fonts
        /// <summary>
        /// Non-null while a letter move animation runs. The tile and slot click handlers return
        /// early while it is set, so only one move is in progress at a time.
        /// </summary>
        AnimationSet animSet;

        LinearLayout ll1;
        LinearLayout ll2;
        LinearLayout ll3;
        #endregion

        #region Zoom  

        /// <summary>
        /// Zooms the tapped thumbnail up to fill the main layout. Bounds and start scale are kept
        /// in fields so zoomOutExpandedImageView can reverse the movement to the same thumbnail.
        /// </summary>
        void ImageViewPic_Click(object sender, int imageId)
        {
            thumbnail = ((ImageView)sender);

            soundManager.PlaySound("shutter");

            // If there's an animation in progress, cancel it
            // immediately and proceed with this one.
            if (mCurrentAnimator != null)
            {
                mCurrentAnimator.Cancel();
            }

            // Load the high-resolution "zoomed-in" image.
            expandedImageView.SetImageResource(imageId);

            // Calculate the starting and ending bounds for the zoomed-in image.
            // This step involves lots of math. Yay, math.
            startBounds = new Rect();
            finalBounds = new Rect();
            globalOffset = new Point();

            // The start bounds are the global visible rectangle of the thumbnail,
            // and the final bounds are the global visible rectangle of the container
            // view. Also set the container view's offset as the origin for the
            // bounds, since that's the origin for the positioning animation
            // properties (X, Y).
            thumbnail.GetGlobalVisibleRect(startBounds);
            FindViewById(Resource.Id.mainLayout)
                    .GetGlobalVisibleRect(finalBounds, globalOffset);
            // Both rectangles are shifted into the main layout's coordinates, the same space as
            // the X and Y properties animated below.
            startBounds.Offset(-globalOffset.X, -globalOffset.Y);
            finalBounds.Offset(-globalOffset.X, -globalOffset.Y);

            // Adjust the start bounds to be the same aspect ratio as the final
            // bounds using the "center crop" scaling technique. This prevents
            // undesirable stretching during the animation. Also calculate the
            // start scaling factor (the end scaling factor is always 1.0).

            if ((float)finalBounds.Width() / finalBounds.Height()
        > (float)startBounds.Width() / startBounds.Height())
            {
                // Extend start bounds horizontally
                startScale = (float)startBounds.Height() / finalBounds.Height();
                float startWidth = startScale * finalBounds.Width();
                float deltaWidth = (startWidth - startBounds.Width()) / 2;
                startBounds.Left -= (int)deltaWidth;
                startBounds.Right += (int)deltaWidth;
            }
            else
            {
                // Extend start bounds vertically
                startScale = (float)startBounds.Width() / finalBounds.Width();
                // For example, a 100 by 100 thumbnail zooming to a 400 by 800 container takes this
                // branch: startScale is 100/400 = 0.25, startHeight is 200, so the start bounds
                // grow by 50 above and 50 below to match the container's shape.
                float startHeight = startScale * finalBounds.Height();
                float deltaHeight = (startHeight - startBounds.Height()) / 2;
                startBounds.Top -= (int)deltaHeight;
                startBounds.Bottom += (int)deltaHeight;
            }

            // Hide the thumbnail and show the zoomed-in view. When the animation
            // begins, it will position the zoomed-in view in the place of the
            // thumbnail.
            thumbnail.Alpha = 0f;
            expandedImageView.Visibility = ViewStates.Visible;

            // Set the pivot point for SCALE_X and SCALE_Y transformations
            // to the top-left corner of the zoomed-in view (the default
            // is the center of the view).
            expandedImageView.PivotX = 0f;
            expandedImageView.PivotY = 0f;

            // Construct and run the parallel animation of the four translation and
            // scale properties (X, Y, SCALE_X, and SCALE_Y).
            AnimatorSet set = new AnimatorSet();
            set
                    .Play(ObjectAnimator.OfFloat(expandedImageView, View.X,
                            startBounds.Left, finalBounds.Left))
                    .With(ObjectAnimator.OfFloat(expandedImageView, View.Y,
                            startBounds.Top, finalBounds.Top))
                    .With(ObjectAnimator.OfFloat(expandedImageView,
                            View.ScaleXs, startScale, 1f)).With(
                            ObjectAnimator.OfFloat(expandedImageView,
                                View.ScaleYs, startScale, 1f));
            set.SetDuration(mShortAnimationDuration);
            set.SetInterpolator(new DecelerateInterpolator());
            // The current-animator field is cleared on end or cancel so the next zoom does not try
            // to cancel an animation that has already finished.
            set.AnimationEnd += delegate
            {
                mCurrentAnimator = null;
            };
            set.AnimationCancel += delegate
            {
                mCurrentAnimator = null;
            };
            set.Start();
            mCurrentAnimator = set;
            // Saved for the reverse zoom, which shrinks the view back to this scale.
            startScaleFinal = startScale;
            // Upon clicking the zoomed-in image, it should zoom back down
            // to the original bounds and show the thumbnail instead of
            // the expanded image.

        }

        /// <summary>
        /// Reverses the last zoom, using the start bounds and scale saved by ImageViewPic_Click. On
        /// end or cancel the thumbnail becomes opaque again and the overlay is hidden.
        /// </summary>
        private void zoomOutExpandedImageView()
        {
            soundManager.PlaySound("shutter");

            if (mCurrentAnimator != null)
            {
                mCurrentAnimator.Cancel();
            }

            // Animate the four positioning/sizing properties in parallel,
            // back to their original values.
            AnimatorSet set = new AnimatorSet();
            set.Play(ObjectAnimator.OfFloat(expandedImageView, View.X, startBounds.Left))
                        .With(ObjectAnimator.OfFloat(expandedImageView,
                                View.Y, startBounds.Top))
                        .With(ObjectAnimator.OfFloat(expandedImageView,
                                View.ScaleXs, startScaleFinal))
                        .With(ObjectAnimator.OfFloat(expandedImageView,
                                View.ScaleYs, startScaleFinal));
            set.SetDuration(mShortAnimationDuration);
            set.SetInterpolator(new DecelerateInterpolator());
            set.AnimationEnd += delegate
                    {
                        thumbnail.Alpha = 1f;
                        expandedImageView.Visibility = ViewStates.Invisible;
                mCurrentAnimator = null;
            };
            set.AnimationCancel += delegate
            {
                thumbnail.Alpha = 1f;
                expandedImageView.Visibility = ViewStates.Invisible;
                mCurrentAnimator = null;
            };
            set.Start();
            mCurrentAnimator = set;
        }

        /// <summary>
        /// Detaches the picture click handlers and recycles the decoded thumbnails. It must run
        /// before setImageView loads the next question, or the old handlers stay attached next to
        /// the new ones.
        /// </summary>
        void unloadBitmap()
        {
            if (expandedImageView != null)
            {
                expandedImageView.SetImageBitmap(null);
                expandedImageView.Visibility = ViewStates.Invisible;
            }

            if (imageViewPic1 != null)
            {
                imageViewPic1.SetImageBitmap(null);
                imageViewPic1.Click -= ivHandler1;
            }

            if (imageViewPic2 != null)
            {
                imageViewPic2.SetImageBitmap(null);
                imageViewPic2.Click -= ivHandler2;
            }
            if (imageViewPic3 != null)
            {
                imageViewPic3.SetImageBitmap(null);
                imageViewPic3.Click -= ivHandler3;
            }

            if (imageViewPic4 != null)
            {
                imageViewPic4.SetImageBitmap(null);
                imageViewPic4.Click -= ivHandler4;
            }

            // recycle the already decoded bitmap
            if (bitmapToDisplay1 != null)
            {
                bitmapToDisplay1.Recycle();
                bitmapToDisplay1 = null;
            }

            // recycle the already decoded bitmap
            if (bitmapToDisplay2 != null)
            {
                bitmapToDisplay2.Recycle();
                bitmapToDisplay2 = null;
            }

            // recycle the already decoded bitmap
            if (bitmapToDisplay3 != null)
            {
                bitmapToDisplay3.Recycle();
                bitmapToDisplay3 = null;
            }

            // recycle the already decoded bitmap
            if (bitmapToDisplay4 != null)
            {
                bitmapToDisplay4.Recycle();
                bitmapToDisplay4 = null;
            }
            
        }

        ImageView expandedImageView;
        ImageView thumbnail;
        int mShortAnimationDuration;
        /// <summary>
        /// The zoom animation in progress, or null. A new zoom in either direction cancels it
        /// first.
        /// </summary>
        Animator mCurrentAnimator;
        Rect startBounds = new Rect();
        Rect finalBounds = new Rect();
        Point globalOffset = new Point();
        float startScale;
        float startScaleFinal;

        EventHandler ivHandler1;
        EventHandler ivHandler2;
        EventHandler ivHandler3;
        EventHandler ivHandler4;

        #endregion

        /// <summary>
        /// Plays the start sound, shuffles the tile order and fades the tiles in one after another.
        /// </summary>
        void startEffect()
        {
        // When the start sound does not play, all sounds are cleared and loaded again.
        if (!soundManager.PlaySound("start"))
        {
          soundManager.ClearAllSounds();
          helpers.LoadAllSounds();
        }

            textViewList.Shuffle();

            foreach (TextView textView in textViewList)
            {
                Animation faderbutton = AnimationUtils.LoadAnimation(this, Resource.Animation.faderbutton);
                // Each tile starts 150 ms after the one before it in the shuffled order: the first
                // at 0, the fourth at 450 ms.
                faderbutton.StartOffset = textViewList.IndexOf(textView)*150;

                textView.StartAnimation(faderbutton);
			}
        }

        /// <summary>
        /// Opens the system chooser with a plain-text store link built from this app's package
        /// name.
        /// </summary>
        void shareThisApp()
        {
			Intent emailIntent = new Intent( Android.Content.Intent.ActionSend);
			emailIntent.SetType("text/plain");
	
			emailIntent.PutExtra(Android.Content.Intent.ExtraText, string.Format("http://play.google.com/store/apps/details?id={0}",PackageName));
			StartActivity(Intent.CreateChooser(emailIntent, Resources.GetString(Resource.String.share)));


        }

        /// <summary>
        /// Captures the whole window as a bitmap, stores it in the media library and opens the
        /// chooser to share it as an image.
        /// </summary>
        void askFacebook()
        {
			//first we need to hide the ads
			layoutAdmob.Visibility = ViewStates.Invisible;

			// The banner row is hidden during the capture and shown again right after, so it does
			// not appear in the shared image.
			View v1 = Window.DecorView;

			Bitmap b = Bitmap.CreateBitmap(v1.Width ,v1.Height ,Bitmap.Config.Argb8888);
			Canvas c = new Canvas(b);
			v1.Draw(c);

			layoutAdmob.Visibility = ViewStates.Visible;

			// The image is added to the device media store under the current question's file name,
			// and the returned content URI is what gets shared.
			Android.Net.Uri uri = Android.Net.Uri.Parse(MediaStore.Images.Media.InsertImage(ContentResolver, b, ViewModel.CurrentFileName, null));

            Intent sharingIntent = new Intent(Android.Content.Intent.ActionSend);
            sharingIntent.SetType("image/*");
			sharingIntent.PutExtra(Android.Content.Intent.ExtraStream, uri);
            StartActivity(Intent.CreateChooser(sharingIntent, Resources.GetString(Resource.String.share)));

        }

        /// <summary>
        /// Clears every filled slot, exposed ones included, then for each character of the joined
        /// answer places the first visible tile with that letter into the next empty slot without
        /// animation. Each placement calls checkAnswer, which acts only once every slot is filled.
        /// </summary>
        void solveQuestion()
        {
            //clean edit text first. 
            cleanEditText(isSolving:true);
            //only fill edit text that is null
            string answer = string.Join("", ViewModel.CurrentAnswer);
            for (int i=0 ;i<answer.Length; i++)
            {
                char letter = answer[i];

                foreach (TextView tv in textViewList)
                {
                    if (tv.Visibility == ViewStates.Visible && letter.ToString() == tv.Text)
                    {
                        fillEditText(tv.Text, tv, true);
                        break;
                    }
                }
            }
        }

        #region Hints

        /// <summary>
        /// Clears the player's own letters first so their tiles are visible again, then hides every
        /// tile the view model reports as not needed. Exposed letters stay in place because
        /// cleanEditText skips tagged slots.
        /// </summary>
        void removeLetters()
        {
            cleanEditText();

            ViewModel.AnswerRemoveLetters = ViewModel.AnswerExcludingExposed;

            //only remove letters that are not exposed
            foreach (TextView tv in textViewList)
            {
                if (ViewModel.HideTextView(tv.Text))
                {
                    tv.Visibility = ViewStates.Invisible;
                }
            }

            ViewModel.LettersRemoved = true;
        }

        /// <summary>
        /// Clears the player's own letters, then exposes the letter of the first visible tile found
        /// in the answer. It returns false when no visible tile matches, and the caller then
        /// charges no coins.
        /// </summary>
        bool exposeALetter()
        {
            cleanEditText();

            foreach (TextView tv in textViewList)
            {
                if (tv.Visibility == ViewStates.Visible && ViewModel.CheckLetterInAnswer(tv.Text))
                {
                    // The digits after the first eight characters of the tile's resource entry
                    // name give its 1-based position in ScrambledAnswer.
                    int number = int.Parse(Resources.GetResourceEntryName(tv.Id).Substring(8));

                    fillExposedEditText(ViewModel.ScrambledAnswer[(number) - 1], tv);
                    return true;
                }
            }
            return false;
        }


        #endregion

        /// <summary>
        /// With isSolving set, every filled slot is emptied; otherwise slots tagged as exposed are
        /// kept and only the player's letters go back.
        /// </summary>
        void cleanEditText(bool isSolving = false)
        {
            foreach (EditText editText in editTextList)
            {
                if (isSolving)
                {
                    if (!string.IsNullOrEmpty(editText.Text))
                    {
                        cleaningEditText(editText);
                    }
                }
                else
                {
					if (editText.Tag == null)
					{
						if(!string.IsNullOrEmpty(editText.Text))
						{
							cleaningEditText(editText);
						}
					}
				}
            }
        }

        /// <summary>
        /// Empties one slot, writes a space at its index in UserAnswer and sends the letter back to
        /// its tile with animation.
        /// </summary>
        void cleaningEditText(EditText editText)
        {
            ViewModel.IsWrongAnswer = false;
            editText.Text = "";
            int indexOf = editTextList.IndexOf(editText);
            var userAnswer = new StringBuilder(ViewModel.UserAnswer);
            userAnswer[indexOf] = ' ';
            ViewModel.UserAnswer = userAnswer.ToString();

            // Finds the tile mapped to this slot by scanning the values. When none matches, the
            // default key is 0 and no tile is changed.
            int key = textToEditDict.FirstOrDefault(x => x.Value == editText.Id).Key;
            foreach (TextView textView in textViewList)
            {
                if (textView.Id == key)
                {
                    textToEditDict.Remove(textView.Id);
                    translateEditView(textView, editText);
                    textView.Visibility = ViewStates.Visible;
                    break;
                }

            }
        }

		/// <summary>
		/// A tile tap sends its scrambled letter to the first empty slot. Taps are ignored while a
		/// move animation runs.
		/// </summary>
		void setupTextViewClick()
        {
            foreach (TextView textview in textViewList)
            {
                textview.Click += (sender, e) =>
                {
                    if (animSet != null)
                        return;

                    int number = int.Parse(Resources.GetResourceEntryName(textview.Id).Substring(8));

                    fillEditText(ViewModel.ScrambledAnswer[(number) - 1], textview);
                };
            }
        }

		/// <summary>
		/// Rebuilds the answer slots for the current question: all tiles become visible, the
		/// tile-to-slot map and the old slots are cleared, and new slots are inflated into the
		/// three rows. Each row is as wide as the longest answer word, and only positions inside
		/// each word get a slot.
		/// </summary>
		void resetGetVisibleInterface()
        {
            int count = 3 * 9;
            int second = 9;

            //remove all scrambled TVs
            ll1 = FindViewById<LinearLayout>(Resource.Id.ll1);
            ll2 = FindViewById<LinearLayout>(Resource.Id.ll2);
            ll3 = FindViewById<LinearLayout>(Resource.Id.ll3);

            foreach (TextView tv in textViewList)
            {
                tv.Visibility = ViewStates.Visible;
            }

            textToEditDict.Clear();

            removeEditTexts();

            editTextList.Clear();

            // Picks the longest string in CurrentAnswer; when lengths tie, the later one is kept.
            string longestAnswerString = ViewModel.CurrentAnswer.Aggregate("", (max, cur) => max.Length > cur.Length ? max : cur);
            count = longestAnswerString.Length * 3;
            second = longestAnswerString.Length;

            // For answers ABC and DE, the longest length is 3, so i runs from 0 to 8 in rows of 3;
            // isEditTextVisible keeps i 0 to 2 in the first row and i 3 and 4 in the second,
            // creating five slots.
            for (int i = 0; i < count; i++)
            {
                //Check if this editview is correspond to the answer, only visible to answer.Length+  1/2/3 (first, second, third of the answer)
                if (isEditTextVisible(i + 1, second))
                {
                    EditText editText = (EditText)li.Inflate(Resource.Layout.TextLayout, null);
                    // Slot ids start at 1000 plus the grid position, which keeps them apart from
                    // the tile ids stored as keys in textToEditDict.
                    editText.Id = i + 1000;
                    editText.SetTypeface(Typeface.CreateFromAsset(Assets, "Fonts/underwood_champion.ttf"), TypefaceStyle.Bold);
                    editText.SetTextColor(Color.Rgb(236, 236, 236));

                    if (i < second)
                    {
                        ll1.AddView(editText);
                    }
                    else if (i >= second && i < second * 2)
                    {
                        ll2.AddView(editText);
                    }
                    else
                    {
                        ll3.AddView(editText);
                    }

                    editTextList.Add(editText);
                }
            }

            foreach (EditText editText in editTextList)
            {
                // Tapping a filled slot sends its letter back to the tile. Exposed slots carry a
                // tag and cannot be cleared this way. The tile turns visible when the return
                // animation ends, not here.
                editText.Click += (sender, e) =>
                    {
                        if (animSet != null)
                            return;

                        if (!string.IsNullOrEmpty(editText.Text))
                        {
                            if (editText.Tag != null)
                                return;

                            ViewModel.IsWrongAnswer = false;
                            editText.Text = "";
                            int indexOf = editTextList.IndexOf(editText);
                            var userAnswer = new StringBuilder(ViewModel.UserAnswer);
                            userAnswer[indexOf] = ' ';
                            ViewModel.UserAnswer = userAnswer.ToString();
                            int key = textToEditDict.FirstOrDefault(x => x.Value == editText.Id).Key;
                            foreach (TextView textView in textViewList)
                            {
                                if (textView.Id == key)
                                {
                                    textToEditDict.Remove(key);
                                    translateEditView(textView, editText);
                                    break;
                                }

                            }
                        }
                    };

            }

            // The rows get the scrambled-layout background colour and are invalidated so the new
            // slots are drawn.
            ll1.SetBackgroundColor(Resources.GetColor(Resource.Color.scrambledLayoutBackgroundColor));
            ll1.Invalidate();

            ll2.SetBackgroundColor(Resources.GetColor(Resource.Color.scrambledLayoutBackgroundColor));
            ll2.Invalidate();

            ll3.SetBackgroundColor(Resources.GetColor(Resource.Color.scrambledLayoutBackgroundColor));
            ll3.Invalidate();
        }

        /// <summary>
        /// Animates a letter from a slot back to its tile: animTextView starts over the slot, moves
        /// by the screen distance to the tile and fades in, and the tile is shown when the
        /// animation ends.
        /// </summary>
        private void translateEditView(TextView textView, EditText editText)
        {
            soundManager.PlaySound("back");

            int[] currentEditTextPosition = new int[2];
            editText.GetLocationOnScreen(currentEditTextPosition);

            int[] textviewPosition = new int[2];
            textView.GetLocationOnScreen(textviewPosition);

            animTextView.Text = textView.Text;

            var relativeLayoutParams = new RelativeLayout.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);

            relativeLayoutParams.LeftMargin = currentEditTextPosition[0];
            // Layout margins are relative to the main layout, so topOffset is subtracted from the
            // screen y.
            relativeLayoutParams.TopMargin = currentEditTextPosition[1] - topOffset;

            animTextView.LayoutParameters = relativeLayoutParams;

            if (animSet == null)
                animSet = new AnimationSet(false);

            // The topOffset terms cancel, so the vertical move is the plain difference of the two
            // screen y values.
            TranslateAnimation animtation1 = new TranslateAnimation(
                Dimension.Absolute, 0,
                Dimension.Absolute, (textviewPosition[0] - currentEditTextPosition[0]),
                Dimension.Absolute, 0,
                Dimension.Absolute, textviewPosition[1] - topOffset - (currentEditTextPosition[1] - topOffset)
            );
            animtation1.Duration = 100;

            AlphaAnimation animation2 = new AlphaAnimation(0.0f, 1.0f);
            animation2.Duration = 100;

            animSet.AddAnimation(animtation1);
            animSet.AddAnimation(animation2);

            animSet.AnimationStart += (sender, e) =>
            {
                animTextView.Visibility = ViewStates.Visible;
            };

            // Clearing animSet at the end lets tile and slot taps through again.
            animSet.AnimationEnd += (sender, e) =>
            {
                textView.Visibility = ViewStates.Visible;
                animTextView.Visibility = ViewStates.Gone;
                animSet = null;
            };

			animTextView.StartAnimation(animSet);

	    }

        /// <summary>
        /// Animates a letter from a tile to a slot. The slot's text is set only when the animation
        /// ends, which keeps the slot counted as empty by fillEditText until then.
        /// </summary>
        private void translateTextView(TextView textView, EditText editText, string word)
        {
            soundManager.PlaySound("swish");

            int[] currentEditTextPosition = new int[2];
            editText.GetLocationOnScreen(currentEditTextPosition);

            int[] textviewPosition = new int[2];
            textView.GetLocationOnScreen(textviewPosition);

            animTextView.Text = textView.Text;

            var relativeLayoutParams = new RelativeLayout.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);

            relativeLayoutParams.LeftMargin = textviewPosition[0];
            relativeLayoutParams.TopMargin = textviewPosition[1] - topOffset;

            animTextView.LayoutParameters = relativeLayoutParams;

            if (animSet == null)
                animSet = new AnimationSet(false);

            TranslateAnimation animtation1 = new TranslateAnimation(
                Dimension.Absolute, 0,
                Dimension.Absolute, (currentEditTextPosition[0] - textviewPosition[0]),
                Dimension.Absolute, 0,
                Dimension.Absolute, currentEditTextPosition[1] - topOffset - (textviewPosition[1] - topOffset)
            );
            animtation1.Duration = 100;

            AlphaAnimation animation2 = new AlphaAnimation(1.0f, 0.0f);
            animation2.Duration = 100;

            animSet.AddAnimation(animtation1);
            animSet.AddAnimation(animation2);

            animSet.AnimationStart += (sender, e) =>
            {
                animTextView.Visibility = ViewStates.Visible;
            };

            // Taken before the animation runs, so it reflects UserAnswer already updated by the
            // caller for this move.
            string trimAnswer;
            trimAnswer = ViewModel.UserAnswer.Replace(" ", "");

            animSet.AnimationEnd += async (sender, e) =>
            {
                editText.Text = word;

                animTextView.Visibility = ViewStates.Gone;
                animSet = null;

                // When this move completes the answer, the check waits 50 ms after the slot text
                // is set; any other move checks at once, and checkAnswer then returns without
                // acting.
                if (trimAnswer.Length != editTextList.Count)
                {
                    checkAnswer();
                }
                else
                {
                    await delayCheckAnswer();
                }

                shakeHint();
            };

			animTextView.StartAnimation(animSet);

        }

        /// <summary>
        /// Waits 50 ms before checking the completed answer.
        /// </summary>
        private async Task delayCheckAnswer()
        {
             await Task.Delay(50);
             checkAnswer();
        }

        /// <summary>
        /// Shakes the hint button only when hints have not been opened, the question number is
        /// even, and rand.Next(0, 3) returns 0, one chance in three.
        /// </summary>
        private void shakeHint()
        {
            if (!ViewModel.IsHintClicked && ViewModel.QuestionNo % 2 == 0 && rand.Next(0, 3) == 0)
            {
                Animation animShake = AnimationUtils.LoadAnimation(this, Resource.Animation.shake);
                btnHint.StartAnimation(animShake);
            }
        }

        /// <summary>
        /// Places an exposed letter in the slot the view model gives for it and tags the slot so
        /// the player cannot clear it. An index of -1 leaves everything unchanged.
        /// </summary>
        private void fillExposedEditText(string letter, TextView textView)
        {
            int index = ViewModel.GetLetterIndexInAnswer(letter);

            if (index != -1)
            {
                EditText editText = editTextList[index];
                editText.Tag = "Exposed";
                editText.SetTextColor(Color.ParseColor("#ff7e00"));

                textView.Visibility = ViewStates.Invisible;

                textToEditDict.Add(textView.Id, editText.Id);

                Mvx.Trace("Exposed Before {0}", ViewModel.UserAnswer);

                // UserAnswer is set, extended or has one character replaced, depending on whether
                // the slot index lies past its current end.
                if (string.IsNullOrEmpty(ViewModel.UserAnswer))
                    ViewModel.UserAnswer = letter;
                else
                {
                    if (index > ViewModel.UserAnswer.Length - 1)
                        ViewModel.UserAnswer += letter;
                    else
                    {
                        var userAnswer = new StringBuilder(ViewModel.UserAnswer);
                        userAnswer[index] = Convert.ToChar(letter);
                        ViewModel.UserAnswer = userAnswer.ToString();
                    }
                }

                Mvx.Trace("Exposed After {0}", ViewModel.UserAnswer);

                translateTextView(textView, editText, letter);
            }

        }

        /// <summary>
        /// Puts a tile's letter into the first slot with empty text, records the tile-to-slot link
        /// and updates UserAnswer at that slot's index. When the tile is already mapped, Add throws
        /// and the method returns without filling.
        /// </summary>
        private void fillEditText(string word, TextView textView, bool isSolving = false)
        {
            foreach (EditText editText in editTextList)
            {
                if (string.IsNullOrEmpty(editText.Text))
                {
                    textView.Visibility = ViewStates.Invisible;

                    try
                    {
                        textToEditDict.Add(textView.Id, editText.Id);
                    }
                    catch
                    {
                        return;
                    }

                    int indexOf = editTextList.IndexOf(editText);

                    Mvx.Trace("Before UserAnswer {0} ", ViewModel.UserAnswer);
                    // With slots 0 and 1 holding AB and slot 2 empty, index 2 is past the end, so
                    // C is appended to give ABC; with A C after slot 1 was cleared, B replaces the
                    // space to give ABC.
                    if (string.IsNullOrEmpty(ViewModel.UserAnswer))
                        ViewModel.UserAnswer = word;
                    else
                    {
                        if (indexOf > ViewModel.UserAnswer.Length - 1)
                            ViewModel.UserAnswer += word;
                        else
                        {
                            var userAnswer = new StringBuilder(ViewModel.UserAnswer);
                            userAnswer[indexOf] = Convert.ToChar(word);
                            ViewModel.UserAnswer = userAnswer.ToString();
                        }
                    }

                    Mvx.Trace("After UserAnswer {0} ", ViewModel.UserAnswer);

                    // When solving, the letter is placed at once and checked, skipping the move
                    // animation.
                    if (isSolving)
                        {
                        editText.Text = word;
                        checkAnswer();

                        animTextView.Visibility = ViewStates.Gone;
                    }
                    else
                        translateTextView(textView, editText, word);

                    break;
                }
            }
        }

        /// <summary>
        /// Acts only when UserAnswer holds no spaces and has as many characters as there are slots.
        /// A space marks a cleared slot, so removing spaces and comparing the length tells whether
        /// every slot is filled.
        /// </summary>
        private void checkAnswer()
        {
            if (string.IsNullOrEmpty(ViewModel.UserAnswer))
                return;

            string trimAnswer;
            trimAnswer = ViewModel.UserAnswer.Replace(" ", "");

            Mvx.Trace("trimAnswer {0}", trimAnswer);

            if (trimAnswer.Length == editTextList.Count)
            {
                if (ViewModel.CheckAnswer())
                {

                    // The interstitial may show here, before the reward dialog.
                    showInterstitial();

                    soundManager.PlaySound("angelic");

                    var dialog = new Dialog(this, Resource.Style.DialogAnimation);
                    dialog.Window.RequestFeature(WindowFeatures.NoTitle);
                    dialog.Window.SetBackgroundDrawable(new Android.Graphics.Drawables.ColorDrawable(Android.Graphics.Color.Transparent));
                    dialog.Window.Attributes.WindowAnimations = Resource.Style.DialogAnimationEffect1;
                    dialog.SetContentView(Resource.Layout.ViewAngelicSong);


                    // For the last picture set of the level, the index label shows the completion
                    // text.
                    if (ViewModel.QuestionNo == ViewModel.GetLevelImageCount - 1)
                        dialog.FindViewById<TextView>(Resource.Id.index).Text = Resources.GetText(Resource.String.complete);

                    // Each accepted answer's parts are joined by spaces, and the answers are
                    // separated by commas.
                    dialog.FindViewById<TextView>(Resource.Id.name).Text = string.Join(", ", ViewModel.LevelAnswers[ViewModel.QuestionNo].Select(item => string.Join(" ", item)));
                    dialog.FindViewById<TextView>(Resource.Id.info).Text = ViewModel.GetInfo();
                    dialog.FindViewById<TextView>(Resource.Id.coinsAwarded).Text = string.Format("+ {0}", ViewModel.AwardedCoins);
                    ViewModel.UserCoins += ViewModel.AwardedCoins;

                    var viewAngelicSong = (ViewGroup)dialog.FindViewById(Resource.Id.mainLayout);
                    var customFont = new CustomFont(this);
                    customFont.SetFont(viewAngelicSong);

                    // OK unloads the current pictures and loads the next question; by then
                    // QuestionNo has already been increased below.
                    dialog.FindViewById<Button>(Resource.Id.btnok).Click += async delegate(object sender, EventArgs e)
                    {
                        unloadBitmap();
                        dialog.Dismiss();
                        bool state = await setImageView();
                        if(state)
                        {
                            resetGetVisibleInterface();
                            startEffect();
                        }
                        else
                        {
                            // When no further picture set exists, the view model is asked to go
                            // back.
                            ViewModel.Back();
                        }
                        
                    };

                    dialog.CancelEvent += async delegate(object sender, EventArgs e)
                        {
                            unloadBitmap();
                            bool state = await setImageView();
                            if (state)
                            {
                                resetGetVisibleInterface();
                                startEffect();
                            }
                            else
                            {
                                ViewModel.Back();
                            }

                        };

                    // The question number advances before the dialog shows, so both dialog
                    // handlers load the next question.
                    ViewModel.QuestionNo++;
                    dialog.Show();
                }
                else
                {
                    // Setting IsWrongAnswer triggers the fade in viewModel_PropertyChanged, and
                    // every slot shakes.
                    ViewModel.IsWrongAnswer = true;
                    soundManager.PlaySound("wrong");

                    Animation shakeAnimation = AnimationUtils.LoadAnimation(this, Resource.Animation.shake);
                    // FillAfter keeps the slots at the animation's final transform once the shake
                    // ends.
                    shakeAnimation.FillAfter = true;

                    foreach (EditText editText in editTextList)
                    {
                        editText.StartAnimation(shakeAnimation);
                    }
                }
            }
        }

        /// <summary>
        /// Takes a 1-based grid position and the row width. With three answer words, row k covers
        /// positions after (k-1) times width, up to that plus the word's length. For width 5 and
        /// words of 5, 3 and 4 letters, positions 1-5, 6-8 and 11-14 get slots.
        /// </summary>
        private bool isEditTextVisible(int index, int length)
        {

            if (ViewModel.CurrentAnswer.Count == 3)
            {

                string firstAnswerString = ViewModel.CurrentAnswer[0];
                string secondAnswerString = ViewModel.CurrentAnswer[1];
                string thirdAnswerString = ViewModel.CurrentAnswer[2];

                if (index <= firstAnswerString.Length || (index > length && index <= (secondAnswerString.Length + length)) || (index > length * 2 && index <= (thirdAnswerString.Length + length * 2)))
                {
                    return true;
                }

                return false;
            }

            if (ViewModel.CurrentAnswer.Count == 2)
            {
                string firstAnswerString = ViewModel.CurrentAnswer[0];
                string secondAnswerString = ViewModel.CurrentAnswer[1];

                if (index <= firstAnswerString.Length || (index > length && index <= (secondAnswerString.Length + length)))
                {
                    return true;
                }

                return false;
            }

            // With one answer word, only the first row gets slots.
            string soleAnswerString = ViewModel.CurrentAnswer[0];
            if (index <= soleAnswerString.Length)
            {
                return true;
            }

            return false;
        }

		/// <summary>
		/// Walks the layout tree and collects views whose Java class is exactly TextView and whose
		/// tag is textview; subclasses such as buttons and edit texts are skipped.
		/// </summary>
		private void getTextViews (ViewGroup parent)
		{
            TextView v1 = FindViewById<TextView> (Resource.Id.editText1);
            int count = parent.ChildCount;
            for (int i = 0; i < count; i++)
            {
                View v = parent.GetChildAt(i);
                if (v.Class.Name == "android.widget.TextView")
                {

						if (v.Tag != null)
						{
								if (v.Tag.ToString ()== "textview")
								{
										textViewList.Add ((TextView)v);
								}
						}
                }
                else if (v is ViewGroup)
                {
                    getTextViews((ViewGroup)v);
                }
            }
				
		}

        /// <summary>
        /// Removes every slot from the three rows before new ones are inflated.
        /// </summary>
        private void removeEditTexts()
        {
            ll1 = FindViewById<LinearLayout>(Resource.Id.ll1);
            ll2 = FindViewById<LinearLayout>(Resource.Id.ll2);
            ll3 = FindViewById<LinearLayout>(Resource.Id.ll3);

            ll1.RemoveAllViews();
            ll2.RemoveAllViews();
            ll3.RemoveAllViews();
        }
			
		private void customizeFont()
		{
            customFont = new CustomFont ( this);
            customFont.SetFont (layout);
		}

		/// <summary>
		/// Adds a smart banner only when ads are enabled and a network connection is active. adView
		/// stays null otherwise, which OnResume and OnPause check for.
		/// </summary>
		private void createBannerAd()
		{
            if (settings.IsAdsVisibleSetting && isConnected())
            {

                adView = new AdView(this);
                adView.AdSize = AdSize.SmartBanner;
                adView.AdUnitId = "YOUR_BANNER_AD_UNIT_ID";

                // The emulator and every id in TestDevices.TestDevicesList are registered as test
                // devices for the request.
                AdRequest.Builder requestBuilder = new AdRequest.Builder().AddTestDevice(AdRequest.DeviceIdEmulator);
                foreach (var deviceId in TestDevices.TestDevicesList)
                {
                    requestBuilder.AddTestDevice(deviceId);
                }
                AdRequest request = requestBuilder.Build();

                adView.LoadAd(request);

                layoutAdmob.AddView(adView);
            }
		}

        /// <summary>
        /// Builds the interstitial through AdWrapper under the same conditions as the banner, with
        /// an InterstitialListerner attached.
        /// </summary>
        private void createInterstitial()
        {
            if (settings.IsAdsVisibleSetting && isConnected())
            {

                // Create the interstitial and set the ad unit ID generated from AdMob
                finalAd = AdWrapper.ConstructFullPageAdd(this, "YOUR_INTERSTITIAL_AD_UNIT_ID");
                // Create ad request and load the interstitial into ad
                intlistener = new InterstitialListerner();
                finalAd.AdListener = intlistener;

                AdWrapper.CustomBuild(finalAd);
            }
        }

        /// <summary>
        /// Called before QuestionNo is increased, so the ad can show on the 3rd, 6th and 9th
        /// correct answer (QuestionNo 2, 5, 8), and only when an ad has finished loading.
        /// </summary>
        private void showInterstitial()
        {
            if (settings.IsAdsVisibleSetting && ((ViewModel.QuestionNo + 1) % 3 == 0) && isConnected() && finalAd != null && finalAd.IsLoaded)
            {
                finalAd.Show();
            }
        }

        /// <summary>
        /// The floating view is added to the main layout once and kept gone until a move animation
        /// shows it.
        /// </summary>
        private void createTempTextView()
        {
            //Create the temp TextView that will be used to animate answer.
            animTextView = (TextView)li.Inflate(Resource.Layout.AnimTextView, null);
            var relativeLayoutParams = new RelativeLayout.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);
            relativeLayoutParams.LeftMargin = 0;
            relativeLayoutParams.TopMargin = 0;
            layout.AddView(animTextView, relativeLayoutParams);
            animTextView.Visibility = ViewStates.Gone;
        }

        /// <summary>
        /// Saves the countdown first, then either closes the zoomed picture or asks to leave. On
        /// confirmation the bitmaps are unloaded and the activity finishes.
        /// </summary>
        public override async void OnBackPressed()
        {
            if (timer != null)
            {
                await SaveStuff();
            }

            if (expandedImageView.Visibility == ViewStates.Visible)
            {
                zoomOutExpandedImageView();
            }
            else
            {
                string title = "dialogtitle_game_exit";
                string message = "dialogmessage_game_exit";

                bool confirmed = await Mvx.Resolve<IUserInteraction>().ConfirmAsync(message, title, "OK", "Cancel");
                if (confirmed)
                {
                    unloadBitmap();
                    Finish();
                }
            }
        }

        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            Console.WriteLine("OnActivityResult() called");

            base.OnActivityResult(requestCode, resultCode, data);

            Console.WriteLine("OnActivityResult() resultCode " + resultCode.ToString());

            // The purchase handler is attached before the result is passed on and removes itself
            // when it runs, so one purchase result is handled once.
            BillingConnection.BillingHandler.OnProductPurchased += HandleOnProductPurchased;
            BillingConnection.BillingHandler.HandleActivityResult(requestCode, resultCode, data);
        }

        /// <summary>
        /// A purchase state of 0 is treated as bought; the product id is stored on the purchase
        /// service and the item is consumed, which credits the coins.
        /// </summary>
        private void HandleOnProductPurchased(int response, Purchase purchase, string purchaseData, string purchaseSignature)
        {
            BillingConnection.BillingHandler.OnProductPurchased -= HandleOnProductPurchased;

            Console.WriteLine("HandleOnProductPurchased PurchaseState: " + purchase.PurchaseState.ToString());

            if (purchase.PurchaseState == 0)
            {
                inAppPurchase.ProductId = purchase.ProductId;

                Console.WriteLine("consumePurchase (purchase) from HandleOnProductPurchased");

                consumePurchase(purchase);
            }
        }

        #region Billing

        /// <summary>
        /// Does nothing until getInventory has filled products, or when the key is not among the
        /// queried products.
        /// </summary>
        public void BuyItem(string key)
        {
            if (products != null)
            {
                var product = products.FirstOrDefault(x => x.ProductId == key);
                if (product != null)
                    BillingConnection.BillingHandler.BuyProduct(product);
            }
        }


		/// <summary>
		/// True when an active network exists and reports itself connected.
		/// </summary>
		private bool isConnected()
		{
            var connectivityManager = (ConnectivityManager)GetSystemService(Context.ConnectivityService);
            var activeConnection = connectivityManager.ActiveNetworkInfo;
            return (activeConnection != null) && activeConnection.IsConnected;
		}


        /// <summary>
        /// Without a network it returns at once. Otherwise any earlier connection is closed before
        /// a new one is made, so reopening the shop does not stack connections.
        /// </summary>
        public void Connect()
        {
            if (!isConnected())
                return;

            Disconnect();

            billingConnection = new InAppBillingServiceConnection(this, "YOUR_GOOGLE_PLAY_LICENSE_KEY");
            BillingConnection.Connect();
            // After connecting, error handlers are registered that only set ErrorMessage and
            // IsError, then the inventory is queried to price the buy buttons.
            BillingConnection.OnConnected += async () =>
            {
                Console.WriteLine("Connected!!");
                IsConnected = true;

                BillingConnection.BillingHandler.OnGetProductsError += (responseCode, ownedItems) =>
                {
                    ErrorMessage = Resources.GetText(Resources.GetIdentifier("alert_iap_getproducterror", "string", PackageName));
                    IsError = true;
                };

                BillingConnection.BillingHandler.OnInvalidOwnedItemsBundleReturned += (ownedItems) =>
                {
                    ErrorMessage = Resources.GetText(Resources.GetIdentifier("alert_iap_returned", "string", PackageName));
                    IsError = true;
                };

                BillingConnection.BillingHandler.OnProductPurchasedError += (responseCode, sku) =>
                {
                    var error = Resources.GetText(Resources.GetIdentifier("alert_iap_purchaseerror", "string", PackageName));
                    ErrorMessage = string.Format("{0} {1}", error, sku);
                    IsError = true;
                };

                BillingConnection.BillingHandler.OnPurchaseConsumedError += (responseCode, token) =>
                {
                    ErrorMessage = Resources.GetText(Resources.GetIdentifier("alert_iap_consumeerror", "string", PackageName));
                    IsError = true;
                };

                BillingConnection.BillingHandler.InAppBillingProcesingError += (message) =>
                {
                    var error = Resources.GetText(Resources.GetIdentifier("alert_iap_processingerror", "string", PackageName));
                    ErrorMessage = string.Format("{0} {1}", error, message);
                    IsError = true;
                };

                await getInventory();
            };

        }

        /// <summary>
        /// Closes the billing connection only when one exists and is connected, and clears the
        /// error state with it.
        /// </summary>
        public void Disconnect()
        {
            if (BillingConnection != null && BillingConnection.Connected)
            {
                BillingConnection.Disconnect();
                IsConnected = false;

                ErrorMessage = "";
                IsError = false;

                Console.WriteLine("Disconnect()");
            }
        }

        /// <summary>
        /// Consumes every in-app purchase still owned, which credits its coins through
        /// consumePurchase; when none are owned, a restore-failed alert is shown instead.
        /// </summary>
        public void UpdatePurchasedItems()
        {
            if (!IsConnected)
                return;

            Console.WriteLine("UpdatePurchasedItems ()");

            IList<Purchase> purchases = BillingConnection.BillingHandler.GetPurchases("inapp");
            if (purchases.Count > 0)
            {
                foreach (Purchase purchase in purchases)
                {
                    Console.WriteLine("consumePurchase (purchase)");

                    consumePurchase(purchase);
                }

            }
            else
            {

                string title = "dialogtitle_purchase_restorefail";
                string message = "dialogmessage_purchase_restorefail";

                Mvx.Resolve<IUserInteraction>().Alert(message, null, title, "OK");
            }
        }


        /// <summary>
        /// Id of the last purchase consumed successfully.
        /// </summary>
        public string ProductId { get; set; }

        public bool IsConnected { get; set; }

        public bool IsError { get; set; }

        public string ErrorMessage { get; set; }

        #endregion
        /// <summary>
        /// Same handling as HandleOnProductPurchased, except that the product id is not stored on
        /// the purchase service.
        /// </summary>
        private void handleOnProductPurchased(int response, Purchase purchase, string purchaseData, string purchaseSignature)
        {
            BillingConnection.BillingHandler.OnProductPurchased -= handleOnProductPurchased;

            Console.WriteLine("handleOnProductPurchased PurchaseState: " + purchase.PurchaseState.ToString());

            if (purchase.PurchaseState == 0)
            {
                Console.WriteLine("consumePurchase (purchase) from handleOnProductPurchased");

                consumePurchase(purchase);
            }
        }

        /// <summary>
        /// Consuming the purchase lets the same product be bought again. Once that succeeds, the
        /// matching pack's coins are added to PurchasedCoins and ads are turned off; an unknown
        /// product id adds nothing.
        /// </summary>
        private void consumePurchase(Purchase purchase)
        {
            if (BillingConnection.BillingHandler.ConsumePurchase(purchase))
            {
                Console.WriteLine("consumePurchase: " + purchase.ProductId);
                switch(purchase.ProductId)
                {
                    case "songquiz42.coinsforsale1":
                        ViewModel.PurchasedCoins += ViewModel.CoinsForSale1;
                        settings.IsAdsVisibleSetting = false;
                        break;
                    case "songquiz42.coinsforsale2":
                        ViewModel.PurchasedCoins += ViewModel.CoinsForSale2;
                        settings.IsAdsVisibleSetting = false;
                        break;
                    case "songquiz42.coinsforsale3":
                        ViewModel.PurchasedCoins += ViewModel.CoinsForSale3;
                        settings.IsAdsVisibleSetting = false;
                        break;
                    case "songquiz42.coinsforsale4":
                        ViewModel.PurchasedCoins += ViewModel.CoinsForSale4;
                        settings.IsAdsVisibleSetting = false;
                        break;
                    case "songquiz42.coinsforsale5":
                        ViewModel.PurchasedCoins += ViewModel.CoinsForSale5;
                        settings.IsAdsVisibleSetting = false;
                        break;
                    case "songquiz42.coinsforsale6":
                        ViewModel.PurchasedCoins += ViewModel.CoinsForSale6;
                        settings.IsAdsVisibleSetting = false;
                        break;
                }

                Console.WriteLine("ConsumePurchase() successful");
                ProductId = purchase.ProductId;
            }
            else
            {
                // On failure nothing is credited and only the error state is set.
                ErrorMessage = string.Format(string.Format("There was an error while consuming {0}. Please restart the app and return to this page again.", purchase.ProductId));
                IsError = true;
            }
        }

        public InAppBillingServiceConnection BillingConnection { get { return billingConnection; } }

        /// <summary>
        /// Queries the six coin products and writes each store price onto its buy button. The
        /// buttons are assigned in getCoinsClicked, which calls Connect before showing the shop.
        /// </summary>
        async Task getInventory()
        {
            products = await BillingConnection.BillingHandler.QueryInventoryAsync(new List<string> {
                 "songquiz42.coinsforsale1",
                 "songquiz42.coinsforsale2",
                 "songquiz42.coinsforsale3",
                 "songquiz42.coinsforsale4",
                "songquiz42.coinsforsale5",
                "songquiz42.coinsforsale6"
             }, "inapp");


            // With no products returned, the buttons keep their layout text and BuyItem finds
            // nothing to buy.
            if (products.Count == 0)
            {
                Console.WriteLine("No products available.");
                return;
            }


            foreach (Product item in products)
            {

                if (item.ProductId == "songquiz42.coinsforsale1")
                {
                    btnCoins1.Text = item.Price;
                }
                else if (item.ProductId == "songquiz42.coinsforsale2")
                {
                    btnCoins2.Text = item.Price;
                }
                else if (item.ProductId == "songquiz42.coinsforsale3")
                {
                    btnCoins3.Text = item.Price;
                }
                else if (item.ProductId == "songquiz42.coinsforsale4")
                {
                    btnCoins4.Text = item.Price;
                }
                else if (item.ProductId == "songquiz42.coinsforsale5")
                {
                    btnCoins5.Text = item.Price;
                }
                else if (item.ProductId == "songquiz42.coinsforsale6")
                {
                    btnCoins6.Text = item.Price;
                }
            }
            Console.WriteLine("Products Available ( " + products.Count + " ) : ");
        }

        /// <summary>
        /// Casts the MvvmCross view model to GameViewModel for typed access everywhere in this
        /// activity.
        /// </summary>
        public GameViewModel ViewModel
        {
            get
            {
                return (GameViewModel)base.ViewModel;
            }
        }
    }
}
