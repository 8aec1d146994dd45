/*
 * Runs one round of Ultimate Texas Hold'em on this page: it restores the balance and last bets
 * from Application properties, lets the player stack ante and trips chips, deals two hole cards
 * each, then moves the round along by which bet button is pressed. Each bet handler takes the play
 * stake from Bank.Balance and calls DealCommunity with a code that picks the cards to deal and the
 * buttons to offer next. The reveal chain of Flop, Turn and RevealDealer ends in FinalizeGame,
 * while Fold ends in FinalizeGameFold. Both finalizers score the hands, count the hand toward the
 * bonus stars, zero the table spots and refresh the labels. Game and Bank hold the state every
 * handler shares, and ToggleDealButtons with Unlock decides which controls are offered between
 * rounds.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using MarcTron.Plugin;
using Plugin.InAppBilling;
using Plugin.SimpleAudioPlayer;
using Xamarin.Essentials;
using Xamarin.Forms;
using static UltimateTexasHoldem.DeckHelper;
using static UltimateTexasHoldem.Theme;
namespace UltimateTexasHoldem
{
    public partial class MainPage : ContentPage
    {
        /// <summary>
        /// Balance used when no "bankBalance" property has been saved yet, as on a first launch.
        /// </summary>
        private const float startingBalance = 1000;

        /// <summary>
        /// Outcome starts as the same empty string DealButton_Clicked resets it to, so the string
        /// comparisons in FinalizeGame have a value to compare.
        /// </summary>
        internal Deck Game = new Deck { Outcome = "" };
        /// <summary>
        /// Holds the Ante, Blind, Play and Trips spots, the Balance and the pays; every bet handler
        /// reads and writes it.
        /// </summary>
        internal Bank Bank = new Bank();
        /// <summary>
        /// One player serves every sound effect: LoadSound replaces the loaded clip each time, so a
        /// sound must be loaded right before it is played.
        /// </summary>
        private ISimpleAudioPlayer splayer = CrossSimpleAudioPlayer.Current;

        private bool NoAds;
        private bool IsMute;
        public bool IsSfxMute;
        private readonly bool isDebug = false;
        private readonly bool devMode = false;
        /// <summary>
        /// When set, FinalizeGame swaps both hands for fixed ones from DebugHelper before scoring,
        /// and the flag is also passed on to Analyze.
        /// </summary>
        private readonly bool debugHands = false;
        private readonly bool TestResetPurchase = false;
        private bool videoAdRewarded;
        /// <summary>
        /// Unlock reads this to decide whether SpinButton appears between rounds.
        /// </summary>
        private bool videoAdIsLoaded;
        private bool _shouldSetAdEvents = true;
        /// <summary>
        /// Restored from the "firstTimeBonus" property when it exists.
        /// </summary>
        private bool isFirstTimeBonus = true;
        private int gameCount;
        /// <summary>
        /// Counts finished hands toward the bonus stars; IncreaseGameCount stops adding to it once
        /// bonus3 shows the third star.
        /// </summary>
        internal int bonusGameCount;
        internal int starsEarned;
        /// <summary>
        /// With 5, the star check fires when bonusGameCount reaches 5, 10 and 15.
        /// </summary>
        private readonly int earnBonusEveryNumberOfHands = 5;
        private int clearCount;
        private int prizeIndex = -1;
        private int selectedPayout = 1;
        private string selectedTableColor = layoutgreen;
        /// <summary>
        /// Image resource name drawn for the dealer's face-down cards until RevealDealer turns them
        /// over.
        /// </summary>
        private string selectedCardBack = blueback;

        public MainPage()
        {
            InitializeComponent();

            // Saved values come back as objects and go through Convert; a missing key leaves the
            // Bank default untouched, except the balance, which falls back to startingBalance.
            var properties = Application.Current.Properties;
            Bank.Balance = properties.ContainsKey("bankBalance") ? Convert.ToSingle(properties["bankBalance"]) : startingBalance;
            if (properties.ContainsKey("previousBet"))
                Bank.PreviousBet = Convert.ToSingle(properties["previousBet"]);
            if (properties.ContainsKey("previousTrips"))
                Bank.PreviousTrips = Convert.ToSingle(properties["previousTrips"]);
            if (properties.ContainsKey("firstTimeBonus"))
                isFirstTimeBonus = Convert.ToBoolean(properties["firstTimeBonus"]);

            ConfigThemeInit();
            NoAdsPurchaseInit();

            // ToggleDealButtons runs after the init calls because it ends in Unlock, which reads
            // NoAds to pick the controls to show.
            UpdateBetLabels();
            ToggleDealButtons(true);
        }

        /// <summary>
        /// Sums the four spots now on the table, not the balance; for example ante 25, blind 25,
        /// play 100 and trips 5 give 155.
        /// </summary>
        private float GetBankTotal()
        {
            return Bank.Ante + Bank.Blind + Bank.Play + Bank.Trips;
        }

        /// <summary>
        /// A round can only start with an ante on the table; the blind always mirrors it through
        /// AdjustBets or RepeatButton_Clicked.
        /// </summary>
        private void DealButton_Clicked(object sender, EventArgs e)
        {
            if (Bank.Ante > 0)
            {
                // a fresh round: no hand, outcome or pay of the previous round carries over
                Game.playersHand.Clear();
                // The community hand must be empty again, because CheckButton_Clicked picks the
                // next step from its card count.
                Game.dealerHand.Clear();
                Game.communityHand.Clear();
                Game.Outcome = "";
                Bank.Play = 0;
                Bank.BlindPay = 0;
                Bank.TripsPay = 0;

                ClearCards();
                TurnOffHighlights();
                winhandx.IsVisible = false;
                pwx.IsVisible = false;
                dwx.Opacity = 0;
                p1tx.IsVisible = true;
                d1tx.IsVisible = true;
                pResults.Text = "";
                dResults.Text = "";

                // Shuffle comes before Deal(2), which must leave at least two cards in both
                // playersHand and dealerHand, since indexes 0 and 1 are read right after.
                Game.Shuffle();
                LoadSound(drawSound);
                PlaySound(splayer, 2);

                Game.Deal(2);

                // Card faces are embedded resources named imageLoc plus the card's Text plus
                // ".png".
                p1x.Source = ImageSource.FromResource(imageLoc + Game.playersHand[0].Text + ".png");
                p2x.Source = ImageSource.FromResource(imageLoc + Game.playersHand[1].Text + ".png");
                d1x.Source = ImageSource.FromResource(imageLoc + selectedCardBack);
                d2x.Source = ImageSource.FromResource(imageLoc + selectedCardBack);

                // Hiding the deal controls also runs Unlock, which hides SpinButton while a hand
                // is in play.
                ToggleDealButtons(false);
                // Before the flop the player may raise 4x or 3x, or check; DealCommunity hides the
                // raise buttons on every later step.
                Bet4xButton.IsVisible = true;
                Bet3xButton.IsVisible = true;
                CheckButton.IsVisible = true;
            }
            else
            {
                DisplayAlert("Ante", "An ante (bet) amount is needed before dealing.", "OK");
            }
        }

        #region WaitOnDealerReveal

        /// <summary>
        /// Resets all nine card slots to the outline image so no face from the previous round stays
        /// visible.
        /// </summary>
        private void ClearCards()
        {
            p1x.Source = ImageSource.FromResource(imageLoc + "cardOutline.png");
            p2x.Source = ImageSource.FromResource(imageLoc + "cardOutline.png");
            c1x.Source = ImageSource.FromResource(imageLoc + "cardOutline.png");
            c2x.Source = ImageSource.FromResource(imageLoc + "cardOutline.png");
            c3x.Source = ImageSource.FromResource(imageLoc + "cardOutline.png");
            c4x.Source = ImageSource.FromResource(imageLoc + "cardOutline.png");
            c5x.Source = ImageSource.FromResource(imageLoc + "cardOutline.png");
            d1x.Source = ImageSource.FromResource(imageLoc + "cardOutline.png");
            d2x.Source = ImageSource.FromResource(imageLoc + "cardOutline.png");
        }

        /// <summary>
        /// Needs communityHand to hold at least three cards already, so Game.DealCommunity must run
        /// before it; bet controls stay disabled while the cards appear 350 ms apart.
        /// </summary>
        private async Task Flop()
        {
            BetControlsEnabled(false);
            int delay = 350;
            //deal the cards one at a time with a delay in between
            c1x.Source = ImageSource.FromResource(imageLoc + Game.communityHand[0].Text + ".png");
            await Task.Delay(delay);
            c2x.Source = ImageSource.FromResource(imageLoc + Game.communityHand[1].Text + ".png");
            await Task.Delay(delay);
            c3x.Source = ImageSource.FromResource(imageLoc + Game.communityHand[2].Text + ".png");

            BetControlsEnabled(true);
        }

        /// <summary>
        /// Shows community cards four and five from indexes 3 and 4, so communityHand must already
        /// hold five cards.
        /// </summary>
        private async Task Turn()
        {
            BetControlsEnabled(false);
            int delay = 350;
            c4x.Source = ImageSource.FromResource(imageLoc + Game.communityHand[3].Text + ".png");
            await Task.Delay(delay);
            c5x.Source = ImageSource.FromResource(imageLoc + Game.communityHand[4].Text + ".png");

            BetControlsEnabled(true);
        }

        /// <summary>
        /// Path for a 3x or 4x raise before the flop: all five community cards, then the dealer's
        /// cards, each stage 350 ms apart; being async void, the caller does not wait for it.
        /// </summary>
        private async void FlopTurn()
        {
            int delay = 350;
            await Flop();
            await Task.Delay(delay);
            await Turn();
            await Task.Delay(delay);
            await RevealDealer();
        }

        /// <summary>
        /// Path for a 2x bet after the flop: turn and river, then the dealer reveal and scoring.
        /// </summary>
        private async Task TurnReveal()
        {
            await Turn();
            await RevealDealer();
        }

        /// <summary>
        /// Last step of every path that does not fold: turns the dealer's cards face up, offers the
        /// deal controls again, then scores the round through FinalizeGame.
        /// </summary>
        private async Task RevealDealer()
        {
            BetControlsEnabled(false);
            int delay = 350;
            //deal dealers cards one at a time with a delay in between
            d1x.Source = ImageSource.FromResource(imageLoc + Game.dealerHand[0].Text + ".png");
            await Task.Delay(delay);
            d2x.Source = ImageSource.FromResource(imageLoc + Game.dealerHand[1].Text + ".png");
            BetControlsEnabled(true);
            //every card is shown: the next round can be dealt once this one settles
            ToggleDealButtons(true);

            await FinalizeGame();
        }

        #endregion

        /// <summary>
        /// Hides the highlight overlay on all nine card slots so the next round starts with no hand
        /// outlined.
        /// </summary>
        private void TurnOffHighlights()
        {
            d1xh.IsVisible = false;
            d2xh.IsVisible = false;
            p1xh.IsVisible = false;
            p2xh.IsVisible = false;
            c1xh.IsVisible = false;
            c2xh.IsVisible = false;
            c3xh.IsVisible = false;
            c4xh.IsVisible = false;
            c5xh.IsVisible = false;
        }

        private void SetTextColor(Label _label, Color _color)
        {
            _label.TextColor = _color;
        }

        /// <summary>
        /// A load that throws goes to ResetSound instead, so a sound problem does not escape from a
        /// button handler.
        /// </summary>
        private void LoadSound(string soundName)
        {
            try
            {
                splayer.Load(GetStreamFromFile(soundName));
            }
            catch (Exception)
            {
                ResetSound();
            }
        }

        /// <summary>
        /// Plays once, then for each extra repeat waits until IsPlaying is false before playing
        /// again; with times 2 the clip sounds twice in a row.
        /// </summary>
        private void PlaySound(ISimpleAudioPlayer _splayer, int times)
        {
            //play sound a certain amout of times
            splayer.Play();
            for (int i = 1; i < times; i++)
            {
                while (splayer.IsPlaying)
                {
                    continue;
                }
                splayer.Play();
            }
        }

        /// <summary>
        /// Manifest resource names are the root namespace plus the file name, as in
        /// "UltimateTexasHoldem." followed by the sound name.
        /// </summary>
        private System.IO.Stream GetStreamFromFile(string fileName)
        {
            var assembly = typeof(App).GetTypeInfo().Assembly;
            return assembly.GetManifestResourceStream("UltimateTexasHoldem." + fileName);
        }

        #region Deal/Repeat Buttons

        /// <summary>
        /// The check button's next step depends on the community card count: 0 cards maps to 3
        /// (deal the flop) and 3 cards to 2 (deal turn and river); any other count leaves 0, which
        /// DealCommunity treats as revealing the dealer.
        /// </summary>
        private void CheckButton_Clicked(object sender, EventArgs e)
        {
            LoadSound(btnClick);
            PlaySound(splayer, 1);
            //store the number of cards flopped
            int num = 0;

            //checking the number of cards flopped then calling the proper method
            if (Game.communityHand.Count == 0)
            {
                num = 3;
            }

            if (Game.communityHand.Count == 3)
            {
                num = 2;
            }

            DealCommunity(num);
        }

        /// <summary>
        /// Between rounds the chip, toggle, clear, repeat and deal controls are shown together;
        /// every call ends in Unlock so the purchase-dependent buttons follow the same state.
        /// </summary>
        private void ToggleDealButtons(bool visible)
        {
            DealButton.IsVisible = visible;
            RepeatButton.IsVisible = visible;
            Up5.IsVisible = visible;
            Up25.IsVisible = visible;
            Up100.IsVisible = visible;
            ToggleBtn.IsVisible = visible;
            ClearBtn.IsVisible = visible;

            Unlock();
        }

        /// <summary>
        /// With NoAds set, the spin and purchase controls go away and AddCreditsButton follows
        /// DealButton; otherwise ad events are set, a video is loaded, and SpinButton appears only
        /// between rounds and only when a video has loaded.
        /// </summary>
        private void Unlock()
        {
            if (NoAds)
            {
                SpinButton.IsVisible = false;
                gridNoAdsOpened.IsVisible = false;
                RemoveAds.IsVisible = false;
                ConfigButton.IsEnabled = true;
                AddCreditsButton.IsVisible = DealButton.IsVisible;
            }
            else
            {
                SetEvents();
                LoadAdVideo();
                if (DealButton.IsVisible)
                {
                    SpinButton.IsVisible = videoAdIsLoaded;
                }
                else
                {
                    SpinButton.IsVisible = false;
                }
                
            }
        }

        #endregion

        #region Deal Game

        /// <summary>
        /// howMany is a step code, not always a card count: 0 reveals the dealer after a 1x bet, 99
        /// ends a fold, 2 deals turn and river after a flop check, 22 deals them after a 2x bet and
        /// reveals, 3 deals the flop, and 5 deals all five after a 3x or 4x raise. The codes are
        /// distinct, so at most one branch runs per call; any other value only hides the raise
        /// buttons.
        /// </summary>
        private void DealCommunity(int howMany)
        {
            //hide the 4x
            Bet4xButton.IsVisible = false;
            // Raises of 3x or 4x exist only before the flop, so every step hides them.
            Bet3xButton.IsVisible = false;

            if (howMany == 0)
            {
                //hide the show button
                FoldButton.IsVisible = false;
                Bet1xButton.IsVisible = false;

                // Not awaited: the click handler returns while the reveal and scoring go on.
                RevealDealer();
            }

            if (howMany == 99)
            {
                //hide the show button
                FoldButton.IsVisible = false;
                Bet1xButton.IsVisible = false;

                // A fold shows the deal controls at once, since no further cards are dealt.
                ToggleDealButtons(true);
            }

            if (howMany == 2)
            {
                Bet2xButton.IsVisible = false;
                CheckButton.IsVisible = false;
                // After the river only a 1x bet or a fold is left to choose.
                Bet1xButton.IsVisible = true;
                FoldButton.IsVisible = true;

                Game.DealCommunity(howMany);
                Turn();
            }

            if (howMany == 22)
            {
                Bet2xButton.IsVisible = false;
                CheckButton.IsVisible = false;

                // Deals the two remaining community cards, the same count as code 2, but goes
                // straight on to the dealer reveal.
                Game.DealCommunity(2);
                TurnReveal();
            }

            if (howMany == 3)
            {
                // After the flop a 2x bet is offered alongside check.
                Bet2xButton.IsVisible = true;
                Game.DealCommunity(howMany);
                Flop();
            }

            if (howMany == 5)
            {
                Bet3xButton.IsVisible = false;
                Bet4xButton.IsVisible = false;
                CheckButton.IsVisible = false;
                FoldButton.IsVisible = false;
                Bet1xButton.IsVisible = false;

                // All five community cards are dealt at once because the raise ends the player's
                // choices.
                Game.DealCommunity(howMany);
                FlopTurn();
            }
        }

        /// <summary>
        /// The funds check reads Ante and the stake reads Blind; the two are equal because the
        /// blind mirrors the ante. With ante 25 the play is 75, and a balance of 500 drops to 425.
        /// </summary>
        private void Bet3x_Clicked(object sender, EventArgs e)
        {
            if(Bank.Balance < Bank.Ante * 3)
            {
                DisplayAlert("Bank", "Not enough funds for this bet.", "OK");
            }
            else
            {
                LoadSound(btnClick);
                PlaySound(splayer, 1);

                Bank.Play = Bank.Blind * 3;
                Bank.Balance = Bank.Balance - Bank.Play;

                pBank.Text = Convert.ToString(Bank.Balance);
                pPlay.Text = Bank.Play.ToString();
                Bank.TotalBet = this.GetBankTotal();
                gResult.Text = "Total Bet: " + Bank.TotalBet.ToString();

                DealCommunity(5);
            }
        }

        /// <summary>
        /// With blind 25 the play is 100, so at least 100 must remain in the balance.
        /// </summary>
        private void Bet4x_Clicked(object sender, EventArgs e)
        {
            if (Bank.Balance < Bank.Blind * 4)
            {
                DisplayAlert("Bank", "Not enough funds for this bet.", "OK");
            }
            else
            {
                LoadSound(btnClick);
                PlaySound(splayer, 1);

                Bank.Play = Bank.Blind * 4;
                Bank.Balance = Bank.Balance - Bank.Play;

                pBank.Text = Convert.ToString(Bank.Balance);
                pPlay.Text = Bank.Play.ToString();
                Bank.TotalBet = this.GetBankTotal();
                gResult.Text = "Total Bet: " + Bank.TotalBet.ToString();

                DealCommunity(5);
            }
        }

        /// <summary>
        /// No funds check here: AdjustBets only accepts an ante or trips raise that leaves a
        /// balance at least equal to the ante, which is what this 1x play costs.
        /// </summary>
        private void Bet1x_Clicked(object sender, EventArgs e)
        {
                LoadSound(btnClick);
                PlaySound(splayer, 1);

                Bank.Play = Bank.Blind;
                Bank.Balance = Bank.Balance - Bank.Play;

                pBank.Text = Convert.ToString(Bank.Balance);
                pPlay.Text = Bank.Play.ToString();
                Bank.TotalBet = this.GetBankTotal();
                gResult.Text = "Total Bet: " + Bank.TotalBet.ToString();

                DealCommunity(0);
        }

        /// <summary>
        /// A 2x bet after the flop; with blind 25 the play is 50, then code 22 deals turn and river
        /// and reveals the dealer.
        /// </summary>
        private void Bet2x_Clicked(object sender, EventArgs e)
        {
            if (Bank.Balance < Bank.Blind * 2)
            {
                DisplayAlert("Bank", "Not enough funds for this bet.", "OK");
            }
            else
            {
                LoadSound(btnClick);
                PlaySound(splayer, 1);

                Bank.Play = Bank.Blind * 2;
                Bank.Balance = Bank.Balance - Bank.Play;

                pBank.Text = Convert.ToString(Bank.Balance);
                pPlay.Text = Bank.Play.ToString();
                Bank.TotalBet = this.GetBankTotal();
                gResult.Text = "Total Bet: " + Bank.TotalBet.ToString();

                //turn/reveal
                DealCommunity(22);
            }
        }

        #endregion

        #region Bank

        /// <summary>
        /// ToggleBtn's StyleId decides which spot the chips go to, "ante" or "trips"; the 500 limit
        /// is checked before the sound and the bet.
        /// </summary>
        private void Up5_Clicked(object sender, EventArgs e)
        {
            if (IsUnderLimit(5, ToggleBtn.StyleId))
            {
                LoadSound(increaseBet);
                PlaySound(splayer, 1);

                if (ToggleBtn.StyleId == "ante")
                {
                    // "Bet" raises the ante and blind together.
                    AdjustBets("Bet", 5, "+");
                }

                if (ToggleBtn.StyleId == "trips")
                {
                    AdjustBets("Trips", 5, "+");
                }
            }
        }

        private void Up25_Clicked(object sender, EventArgs e)
        {
            if (IsUnderLimit(25, ToggleBtn.StyleId))
            {

                LoadSound(increaseBet);
                PlaySound(splayer, 1);

                if (ToggleBtn.StyleId == "ante")
                {
                    AdjustBets("Bet", 25, "+");
                }

                if (ToggleBtn.StyleId == "trips")
                {
                    AdjustBets("Trips", 25, "+");
                }
            }
        }

        private void Up100_Clicked(object sender, EventArgs e)
        {
            if (IsUnderLimit(100, ToggleBtn.StyleId))
            {
                LoadSound(increaseBet);
                PlaySound(splayer, 1);

                if (ToggleBtn.StyleId == "ante")
                {
                    AdjustBets("Bet", 100, "+");
                }

                if (ToggleBtn.StyleId == "trips")
                {
                    AdjustBets("Trips", 100, "+");
                }
            }
        }

        /// <summary>
        /// Any StyleId other than "ante" is checked against trips. Each spot is capped at 500: ante
        /// 480 plus 25 gives 505 and is refused, while 480 plus 5 is accepted.
        /// </summary>
        private bool IsUnderLimit(int amount, string styleId)
        {
            float amt;

            if(styleId == "ante")
            {
                amt = Bank.Ante;
            }
            else
            {
                amt = Bank.Trips;
            }

            if (amt + amount > 500)
            {
                OverLimit();
                return false;
            }
            return true;
        }

        /// <summary>
        /// async void, so IsUnderLimit returns false without waiting for the alert to close.
        /// </summary>
        private async void OverLimit()
        {
            await DisplayAlert("Bet Limit", "The maximum bet is 500", "OK");
        }

        /// <summary>
        /// An ante raise costs twice the amount because the blind goes up with it, and it must
        /// leave at least the new ante in the balance for a later 1x play. Balance 100, ante 25,
        /// amount 25: 100 - 50 = 50 is at least 50, so the ante becomes 50 and the balance 50; with
        /// balance 90, 40 is less than 50 and the alert shows instead.
        /// </summary>
        private void AdjustBets(string type, int amount, string sign)
        {
            if (type == "Bet")
            {
                if (sign == "+")
                {
                    if (Bank.Balance - (amount * 2) >= Bank.Ante + amount)
                    {
                        Bank.Ante += amount;
                        Bank.Balance -= amount * 2;
                    }
                    else
                    {
                        DisplayAlert("Bank", "Must have enough in reserve to cover a single 1x bet", "OK");
                    }
                }

                // Runs whether or not the raise was accepted, so the blind always ends equal to
                // the ante.
                Bank.Blind = Bank.Ante;
            }

            if (type == "Trips")
            {
                if (sign == "+")
                {
                    // A trips raise costs only its amount but must still leave at least the ante
                    // for a 1x play.
                    if (Bank.Balance - amount >= Bank.Ante)
                    {
                        Bank.Trips += amount;
                        Bank.Balance -= amount;
                    }
                    else
                    {
                        DisplayAlert("Bank Error", "Must have enough in reserve to cover a single 1x bet", "OK");
                    }
                }
                else
                {
                    // Taking chips off trips is refused with the error sound if it would go below
                    // zero; otherwise the chips go back to the balance.
                    if ((Bank.Trips - amount) < 0)
                    {
                        PlayError();
                    }
                    else
                    {
                        Bank.Trips -= amount;
                        Bank.Balance += amount;
                    }
                }
            }
            //updates the text labels and buttons
            UpdateBetLabels();
        }

        private async void SpinButton_Clicked(object sender, EventArgs e)
        {
            // DisplayAlert with two buttons returns true for "Yes".
            bool result = await DisplayAlert("Bonus", "Watch a video ad to earn (100 to 500) chips?", "Yes", "No");

            if (result)
            {
                // The rewarded video is only requested when Essentials reports internet access.
                if (Connectivity.NetworkAccess == NetworkAccess.Internet)
                {
                    CrossMTAdmob.Current.ShowRewardedVideo();
                }
                else
                {
                    await DisplayAlert("No Internet", "An internet connection is required", "OK");
                }
            }
        }

        /// <summary>
        /// Reuses the dealer-won sound as the error cue.
        /// </summary>
        private void PlayError()
        {
            LoadSound(dealerWonSound);
            PlaySound(splayer, 1);
        }

        /// <summary>
        /// Zero amounts show as blank labels. The "Total Bet" line is written only while an ante or
        /// trips is placed, so after a round zeros every spot the result summary in gResult stays
        /// on screen.
        /// </summary>
        public void UpdateBetLabels()
        {
            SetTextColor(pBank, Color.Goldenrod);
            UpdateBankBalance();
            pBet.Text = Convert.ToString(Bank.Ante);
            if (pBet.Text == "0")
            {
                pBet.Text = "";
            }
            pBlind.Text = Convert.ToString(Bank.Blind);
            if (pBlind.Text == "0")
            {
                pBlind.Text = "";
            }
            pPlay.Text = Convert.ToString(Bank.Play);
            if (pPlay.Text == "0")
            {
                pPlay.Text = "";
            }
            pTrips.Text = Convert.ToString(Bank.Trips);
            if (pTrips.Text == "0")
            {
                pTrips.Text = "";
            }
            Bank.TotalBet = this.GetBankTotal();
            if (Bank.Ante > 0 || Bank.Trips > 0)
            {
                gResult.Text = "Total Bet: " + Bank.TotalBet.ToString();
            }
        }

        /// <summary>
        /// Music is muted by sending "Mute" through MessagingCenter; this page only swaps the
        /// buttons and the label.
        /// </summary>
        private void MuteButton_Clicked(object sender, EventArgs e)
        {
            IsMute = true;
            MuteButton.IsVisible = false;
            unMuteButton.IsVisible = true;
            MuteButtonLbl.Text = "Music: Off";

            MessagingCenter.Send<MainPage>(this, "Mute");
        }

        private void unMuteButton_Clicked(object sender, EventArgs e)
        {
            IsMute = false;

            MuteButton.IsVisible = true;
            unMuteButton.IsVisible = false;
            MuteButtonLbl.Text = "Music: On";

            MessagingCenter.Send<MainPage>(this, "Unmute");
        }

        /// <summary>
        /// The player's volume is the real state: 0 means muted, so each press flips between 0 and
        /// 1, and IsSfxMute mirrors it.
        /// </summary>
        private void MuteSfx_Clicked(object sender, EventArgs e)
        {
            if(splayer.Volume == 0)
            {
                IsSfxMute = false;
                splayer.Volume = 1;
                MuteSfxLbl.Text = "Sound Effects: On";
            }
            else
            {
                IsSfxMute = true;
                splayer.Volume = 0;
                MuteSfxLbl.Text = "Sound Effects: Off";
            }
        }

        #endregion

        #region Play Game

        //repeat last bets
        private void RepeatButton_Clicked(object sender, EventArgs e)
        {
            // Needs enough for the previous ante, blind and a 1x play, three times the previous
            // bet, plus the previous trips: with previous bet 25 and trips 5 the balance must hold
            // 80.
            var num = Bank.Balance - ((Bank.PreviousBet * 3) + Bank.PreviousTrips);
            if (num < 0)
            {
                DisplayAlert("Bank Error", "Not enough funds to repeat previous bet.", "OK");
            }
            else
            {
                if(Bank.PreviousBet < 1)
                {
                    DisplayAlert("Bank", "No previous bet to repeat.", "OK");
                }
                else
                {
                    //chips already placed go back to the bank before the previous bet replaces them
                    Bank.Balance += Bank.Ante + Bank.Blind + Bank.Trips;
                    // Ante and blind both come from PreviousBet, keeping them equal as a round
                    // requires.
                    Bank.Ante = Bank.PreviousBet;
                    Bank.Blind = Bank.PreviousBet;
                    Bank.Trips = Bank.PreviousTrips;
                    Bank.Balance = Bank.Balance - (Bank.Ante + Bank.Blind + Bank.Trips);

                    // The labels are refreshed before dealing so the restored bets show at once.
                    UpdateBetLabels();

                    // Starts the round straight away through the same path as the Deal button.
                    DealButton_Clicked(sender, e);
                }                
            }    
        }

        //ENDS THE CURRENT ROUND
        private void Fold_Clicked(object sender, EventArgs e)
        {
            // Code 99 hides the fold and 1x buttons and shows the deal controls again.
            DealCommunity(99);

            gResult.Text = "Player Folds";
            // Saved here so Repeat can restore the folded round's bets.
            SavePreviousBet();

            Game.Outcome = "Fold";

            // The dealer's cards are shown on a fold only when ShowDealerButton's StyleId is
            // "show".
            if(ShowDealerButton.StyleId == "show")
            {
                d1x.Source = ImageSource.FromResource(imageLoc + Game.dealerHand[0].Text + ".png");
                d2x.Source = ImageSource.FromResource(imageLoc + Game.dealerHand[1].Text + ".png");
            }            

            // Not awaited; FinalizeGameFold replaces the "Fold" outcome with "Player Folds".
            FinalizeGameFold();
        }

        /// <summary>
        /// Scores a hand that reached showdown: counts it for the bonus, analyzes both hands, sets
        /// Outcome, runs BankMath, builds the result text and banner, then saves the bets and
        /// clears the table for the next round.
        /// </summary>
        private async Task FinalizeGame()
        {
            pBank.Text = Bank.Balance.ToString();
            IncreaseGameCount();

            if (!NoAds)
            {
                LoadInterstitial();
            }

            if (debugHands)
            {
                DebugHelper debug = new DebugHelper();
                // Replaces the dealt hands before analysis, so the fixed hands are what gets
                // scored.
                Game.playersHand = debug.PlayerHand();
                Game.dealerHand = debug.DealerHand();
            }

            Game.playerResults = Game.Analyze(Game.playersHand, debugHands);
            Game.dealerResults = Game.Analyze(Game.dealerHand, debugHands);

            #region Show Results

            if (resultsx.IsVisible || resultsAltx.IsVisible)
            {
                // Result labels get text only when one of the two result panels is visible.
                pResults.Text = "Player: " + Game.playerResults.Rank.Text;
                dResults.Text = "Dealer: " + Game.dealerResults.Rank.Text;
            }
            #endregion

            // The strings "Dealer Wins", "Player Wins" and "Push" drive the branches below.
            Game.Outcome = Game.DetermineOutcome();

            // BankMath runs after the outcome is set; the pay lines below read TripsPay and
            // BlindPay after it.
            BankMath();

            //trips results
            float tripsPayout = Bank.TripsPay - Bank.Trips;
            // Gain over the stake, clamped at zero so only a profit is shown: trips 5 with
            // TripsPay 20 prints "Trips Pays: 15", while a TripsPay of 0 prints nothing.
            float blindPayout = Bank.BlindPay - Bank.Blind;

            if (tripsPayout < 0)
            {
                tripsPayout = 0;
            }

            if (blindPayout < 0)
            {
                blindPayout = 0;
            }

            // Computed before the spots are zeroed, so the summary shows this round's stake.
            Bank.TotalBet = this.GetBankTotal();
            gResult.Text = "Total Bet: " + Bank.TotalBet.ToString();

            if (Game.Outcome == "Dealer Wins" || Game.Outcome == "Player Wins")
            {
                if (!Game.dealerQualified)
                {
                    gResult.Text = gResult.Text + "\nDealer didnt qualify.\nAnte Returned.";
                }
            }

            if (tripsPayout > 0)
            {
                gResult.Text = gResult.Text + "\nTrips Pays: " + tripsPayout.ToString();
            }

            if (blindPayout > 0)
            {
                gResult.Text = gResult.Text + "\nBlind Pays: " + blindPayout.ToString();
            }

            //dealer wins
            if (Game.Outcome == "Dealer Wins")
            {
                // Opacity starts at 0 so the FadeTo at the end of this branch fades the banner in.
                dwx.Opacity = 0;
                dwx.Source = ImageSource.FromFile("drawable/dealerwins.png");

                DrawOutline(Game.dealerResults);
                // true shows the player result label and hides the dealer one, false the reverse.
                ResultsToggle(true);

                DisplayWinningHandText("D");

                p1tx.IsVisible = false;

                LoadSound(dealerWonSound);
                PlaySound(splayer, 1);

                dwx.FadeTo(1, 500);
            }

            //player wins
            if (Game.Outcome == "Player Wins")
            {
                pwx.Opacity = 0;
                pwx.Source = ImageSource.FromFile("drawable/playerwins.png");
                pwx.IsVisible = true;

                DrawOutline(Game.playerResults);
                ResultsToggle(false);

                DisplayWinningHandText("P");

                d1tx.IsVisible = false;

                pwx.FadeTo(1, 500);
            }

            if (Game.Outcome == "Push")
            {
                pwx.Opacity = 0;
                pwx.Source = ImageSource.FromFile("drawable/push.png");
                pwx.IsVisible = true;

                ResultsToggle(true);

                DrawOutline(Game.playerResults);

                DisplayWinningHandText("Push");

                LoadSound(pushSound);
                PlaySound(splayer, 1);

                pwx.FadeTo(1, 500);
            }

            // Saved before the spots are zeroed so RepeatButton_Clicked can restore them.
            SavePreviousBet();

            Bank.Play = 0;
            Bank.Ante = 0;
            Bank.Blind = 0;
            Bank.Trips = 0;
            // The chip buttons go back to betting the ante for the next round.
            ToggleBtn.StyleId = "ante";
            ToggleBtn.Source = "ToggleAnteBtn.png";

            UpdateBetLabels();
            LoadAdVideo();
            // Below 15 a new round can't be funded, so without NoAds the player is pointed to the
            // wheel or the unlock.
            if(Bank.Balance < 15 && !NoAds)
            {
                NotEnoughFunds();
            }
        }

        /// <summary>
        /// Each results panel is only touched while it is visible, so a hidden panel keeps its
        /// labels as they were.
        /// </summary>
        private void ResultsToggle(bool b)
        {
            if (resultsx.IsVisible)
            {
                pResults.IsVisible = b;
                dResults.IsVisible = !b;
            }

            if (resultsAltx.IsVisible)
            {
                pResultsAlt.IsVisible = b;
                dResultsAlt.IsVisible = !b;
            }
        }

        private void NotEnoughFunds()
        {
            DisplayAlert("No Funds", "Not enough funds to place a bet (min of 15). Click Spin the Wheel to earn more chips or Unlock the game to add unlimited chips.", "OK");
        }

        /// <summary>
        /// Scores a folded hand: both hands are still analyzed so a trips bet can be settled, all
        /// result labels are hidden, and the player's result reappears only when TripsPay is above
        /// zero.
        /// </summary>
        private async Task FinalizeGameFold()
        {
            pBank.Text = Bank.Balance.ToString();
            IncreaseGameCount();

            if(!NoAds)
            {
                LoadInterstitial();
            }

            // The dealer's hand is analyzed too, though a fold only settles trips.
            Game.playerResults = Game.Analyze(Game.playersHand, debugHands);
            Game.dealerResults = Game.Analyze(Game.dealerHand, debugHands);

            //shows the results of the dealer and players hands
            pResults.Text = "Player: " + Game.playerResults.Rank.Text;
            dResults.Text = "Dealer: " + Game.dealerResults.Rank.Text;

            Game.Outcome = "Player Folds";

            pResults.IsVisible = false;
            pResultsAlt.IsVisible = false;
            dResults.IsVisible = false;
            dResultsAlt.IsVisible = false;

            BankMath();

            // Same clamp as in FinalizeGame: only a trips gain is reported.
            float tripsPayout = Bank.TripsPay - Bank.Trips;

            if (tripsPayout < 0)
            {
                tripsPayout = 0;
            }

            Bank.TotalBet = this.GetBankTotal();
            gResult.Text = "Total Bet: " + Bank.TotalBet.ToString();

            gResult.Text = gResult.Text + "\nPlayer Folds.";

            if (tripsPayout > 0)
            {
                gResult.Text = gResult.Text + "\nTrips Pays: " + tripsPayout.ToString();
            }          

            //player wins trips
            if (Bank.TripsPay > 0)
            {
                // A winning trips hand is outlined even though the player folded.
                DrawOutline(Game.playerResults);
                if (resultsx.IsVisible)
                {
                    pResults.IsVisible = true;
                }

                if (resultsAltx.IsVisible)
                {
                    pResultsAlt.IsVisible = true;
                }
            }

            SavePreviousBet();

            Bank.Play = 0;
            Bank.Ante = 0;
            Bank.Blind = 0;
            Bank.Trips = 0;
            ToggleBtn.StyleId = "ante";
            ToggleBtn.Source = "ToggleAnteBtn.png";

            UpdateBetLabels();
            LoadAdVideo();
        }

        /// <summary>
        /// gameCount counts every finished hand; bonusGameCount stops once bonus3's StyleId is "3",
        /// the third star. The label blink is not awaited.
        /// </summary>
        private void IncreaseGameCount()
        {
            gameCount++;
            if (bonus3.StyleId != "3")
            {
                bonusGameCount = bonusGameCount + 1;
            }
            LabelFadeTo(lBonusCount, 1);
            CheckBonusCount();
        }

        /// <summary>
        /// At each multiple of earnBonusEveryNumberOfHands a star is added and bonus3 shows its
        /// image; with 5, hands 5, 10 and 15 give stars 1, 2 and 3.
        /// </summary>
        private async void CheckBonusCount()
        {
            if(bonusGameCount % earnBonusEveryNumberOfHands == 0)
            {
                starsEarned++;
                switch (starsEarned)
                {
                    case 0:
                        bonus3.Source = ImageSource.FromFile("drawable/bonusbase.png");
                        bonus3.StyleId = "0";
                        break;
                    case 1:
                        bonus3.Source = ImageSource.FromFile("drawable/bonus1.png");
                        bonus3.StyleId = "1";
                        break;
                    case 2:
                        bonus3.Source = ImageSource.FromFile("drawable/bonus2.png");
                        bonus3.StyleId = "2";
                        break;
                    case 3:
                        bonus3.Source = ImageSource.FromFile("drawable/bonus3.png");
                        bonus3.StyleId = "3";
                        break;
                }
                await ImageButtonFadeTo(bonus3, 3);
            }               
        }

        /// <summary>
        /// Fades out and in repeat + 1 times at 300 ms per step; repeat 3 gives four blinks lasting
        /// 2.4 seconds in all.
        /// </summary>
        private async Task ImageButtonFadeTo(ImageButton img, int repeat)
        {
            int count = 0;

            while (count < repeat+1)
            {
                await img.FadeTo(0, 300);
                await img.FadeTo(1, 300);
                count += 1;
            }
        }

        /// <summary>
        /// Same blink loop for a label; repeat 1 gives two blinks.
        /// </summary>
        private async Task LabelFadeTo(Label label, int repeat)
        {
            int count = 0;

            while (count < repeat + 1)
            {
                await label.FadeTo(0, 300);
                await label.FadeTo(1, 300);
                count += 1;
            }
        }

            /// <summary>
            /// "D" and "P" pick the dealer's or player's rank text; "Push" falls to the default and
            /// uses the dealer's rank.
            /// </summary>
            private void DisplayWinningHandText(string winner)
        {
            string handRank = "";

            switch (winner)
            {
                case "D":
                    handRank = Game.dealerResults.Rank.Text;
                    break;
                case "P":
                    handRank = Game.playerResults.Rank.Text;
                    break;
                default:
                    handRank = Game.dealerResults.Rank.Text;
                    break; 
            }

            // Order matters: "Royal" and "Straight Flush" are tested before "Flush", since both
            // contain that word. Straights are only matched by the text "High Straight".
            if (handRank.Contains("High Card"))
            {
                winhandx.Source = hhighcard;
            }
            else if (handRank.Contains("Pair of"))
            {
                winhandx.Source = honepair;
            }
            else if (handRank.Contains("Two Pair"))
            {
                winhandx.Source = htwopair;
            }
            else if (handRank.Contains("Three of"))
            {
                winhandx.Source = hthree;
            }
            else if (handRank.Contains("High Straight"))
            {
                winhandx.Source = hstraight;
            }
            else if (handRank.Contains("Royal"))
            {
                winhandx.Source = hroyalf;
            }
            else if (handRank.Contains("Straight Flush"))
            {
                winhandx.Source = hstraightf;
            }
            else if (handRank.Contains("Flush"))
            {
                winhandx.Source = hflush;
            }
            else if (handRank.Contains("Four"))
            {
                winhandx.Source = hfour;
            }
            else if (handRank.Contains("Full"))
            {
                winhandx.Source = hfull;
            }

            // Shown even when no text matched, in which case the image from the last match stays
            // in place.
            winhandx.IsVisible = true;
        }


        #endregion
    }
}
