/*
 * Runs a short bonus round of a three-card game on a modal page, with its own bank that starts at
 * 300. The player stacks ante chips and deals. The page then shows the outer two cards and waits
 * for a Check, or for a raise no larger than the ante, before it turns the middle card and settles
 * the hand. rdBank holds the chips on the table (Ante, Play) and the balance they came out of, and
 * Game holds the dealt cards and the Outcome string. Chip clicks, settlement and clears all end by
 * refreshing the labels through UpdateBetLabels. After the round limit is reached, or the balance
 * drops below 5, the final balance is written to MainPage.PrizeIndex and the page pops itself.
 */
using System;
using System.ComponentModel;
using Plugin.SimpleAudioPlayer;
using System.Reflection;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Globalization;
using System.IO;
using System.Threading.Tasks;
using static UltimateTexasHoldem.DeckHelper;

namespace UltimateTexasHoldem
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RedDog : ContentPage
    {
        /// <summary>
        /// Starts as the shared player; the constructor swaps it for a player of its own, and a
        /// failed load swaps it again through ResetSound.
        /// </summary>
        private ISimpleAudioPlayer rdplayer = CrossSimpleAudioPlayer.Current;
        /// <summary>
        /// communityHand holds the three cards of the current round. Outcome is read by
        /// UpdateBankBalance to decide whether to append the win line and run the counting
        /// animation.
        /// </summary>
        readonly Deck Game = new Deck();
        /// <summary>
        /// Ante and Play are the chips on the table; they leave Balance when placed and only come
        /// back through a push, a payout or Clear. PreviousBet feeds the Repeat button.
        /// </summary>
        readonly Bank rdBank = new Bank();
        MainPage mainPage;
        public int highCard;
        public int lowCard;
        public int midCard;
        /// <summary>
        /// Set on each deal from the three dealt cards. It picks the odds image, whether the round
        /// settles without a check/raise step, and the payout passed to GetRedDogPayout.
        /// </summary>
        private int spread;
        /// <summary>
        /// Image name used for the face-down middle card until Reveal replaces it; public so
        /// another page can set it.
        /// </summary>
        public string selectedCardBack = blueback;

        /// <summary>
        /// Counts settled rounds; rdGameLimit minus this gives the games-remaining figure shown
        /// after each round.
        /// </summary>
        private int rdGameCount;
        private int rdGameLimit;

        /// <summary>
        /// Offset from a chip button to its target bet spot, recomputed on every chip click so the
        /// chip image can slide there and snap back.
        /// </summary>
        public double moveX;
        public double moveY;


        #region CONSTANTS
        /// <summary>
        /// Prefix for embedded card images; a card image is found as this prefix plus the card's
        /// Text plus ".png".
        /// </summary>
        public const string imageLoc = "UltimateTexasHoldem.Images.JPEG.";
        /// <summary>
        /// Sound names are relative; GetStreamFromFile adds the assembly's root namespace before
        /// loading them.
        /// </summary>
        public const string drawSound = "Audio.deal1.wav";
        public const string dealerWonSound = "Audio.dealerwon.mp3";
        public const string playerWonSound = "Audio.playerwon.mp3";
        public const string blindWinSound = "Audio.old-music-box-1.mp3";
        public const string tripsWinSound = "Audio.old-music-box-1.mp3";
        public const string btnClick = "Audio.click.wav";
        public const string increaseBet = "Audio.blip.wav";
        public const string winMoney = "Audio.winmoney2.mp3";
        public const string winMoney2 = "Audio.old-music-box-1.mp3";
        public const string winMoney3 = "Audio.old-music-box-4.mp3";
        public const string winMoney4 = "Audio.old-music-box-5.mp3";
        public const string pushSound = "Audio.push.wav";
        public const string blueback = "blue_back.png";
        public const string bgback = "black_gold_back.png";
        public const string redback = "red_back.png";
        public const string rbgback = "red_black_back.png";
        public const string layoutgreen = "layoutgreen.jpg";
        public const string layoutpurple = "layoutpurple.jpg";
        public const string layoutred = "layoutred.jpg";
        public const string hflush = "h_flush.png";
        public const string hfull = "h_fullhouse.png";
        public const string hfour = "h_four.png";
        public const string hhighcard = "h_highcard.png";
        public const string honepair = "h_onepair.png,";
        public const string htwopair = "h_twopair.png";
        public const string hroyalf = "h_royalflush.png";
        public const string hstraight = "h_straight.png";
        public const string hthree = "h_three.png,";
        public const string hstraightf = "h_straightfush.png";
        #endregion

        public RedDog(MainPage m)
        {
       
                mainPage = m;

                InitializeComponent();

                // The shared player is stopped and disposed, then replaced with a new instance
                // that this page owns and disposes in GoBackToGame.
                rdplayer.Stop();
                rdplayer.Dispose();
                rdplayer = CrossSimpleAudioPlayer.CreateSimpleAudioPlayer();
                // Muting only sets the volume to zero; sounds are still loaded and played.
                if (mainPage.IsSfxMute) { rdplayer.Volume = 0; }

            rdGameLimit = 5;

                // The bonus bank is separate from the main game; only its final value goes back,
                // as PrizeIndex.
                rdBank.Balance = 300;

                InitGame();

        }

        /// <summary>
        /// Resets the table for a new round without touching Balance or Ante, so the ante already
        /// placed carries into the deal that calls this.
        /// </summary>
        private void InitGame()
        {
            UpdateBetLabels();

            // Shows Deal and hides Check/Raise, and re-enables the chip buttons that a
            // three-of-a-kind style deal or game over disabled.
            RaiseControlsEnabled(false);
            BetControlsEnabled(true);

            Game.cardQueue.Clear();
            Game.communityHand.Clear();
            // Clearing Outcome keeps UpdateBankBalance from adding a win line or animation until
            // the next settlement sets it again.
            Game.Outcome = null;
            

            pResults.Text = "";

            c3rdWin.IsVisible = false;
            c3rdPush.IsVisible = false;

            // Restores the Check button, which placing a raise chip greys out.
            CheckButton.Source= ImageSource.FromFile("drawable/CheckBtn.png");
            CheckButton.IsEnabled = true;
        }

        /// <summary>
        /// Deals only with chips on the ante; those chips were already taken from Balance when they
        /// were placed.
        /// </summary>
        private void DealButton_Clicked(object sender, EventArgs e)
        {
            if (rdBank.Ante > 0)
            {
                InitGame();

                // Remembered so Repeat can place the same ante again after this round.
                rdBank.PreviousBet = rdBank.Ante;

                Game.Shuffle();
                LoadSound(drawSound);
                PlaySound(rdplayer, 2);

                Game.communityHand.Clear();

                // Three cards go into communityHand; index 0 and 2 are shown face up, index 1
                // stays hidden until Reveal.
                Game.DealCommunity(3);

                // OpeningHand is async void and not awaited, so the spread is computed and shown
                // while the cards are still appearing.
                OpeningHand();

                spread = Game.GetSpread(Game.communityHand, false);

                DisplaySpread();

                // Spread 12 settles at once, without showing Check or Raise. Spread 14 shows them
                // but disables the chips and Raise, leaving only Check. Any other spread leaves
                // the chips enabled, and because Deal is now hidden the chips go onto the raise.
                if (spread == 12)
                {
                    DetermineOutcome();
                }
                else if (spread == 14)
                {
                    RaiseControlsEnabled(true);
                    BetControlsEnabled(false);
                }
                else
                {
                    RaiseControlsEnabled(true);
                }

            }
            else
            {
                // The alert is not awaited; the handler returns at once.
                DisplayAlert("Ante", "An ante (bet) amount is needed before dealing.", "OK");
            }
        }

        /// <summary>
        /// Maps spread to an odds image: 1 to 11 give "rdo" plus the number, so spread 4 gives
        /// rdo4.png; 12, 13 and 14 each have their own image. Any other value leaves the name
        /// empty.
        /// </summary>
        private void DisplaySpread()
        {
            string spreadimage = "";

            if (spread > 0)
            {
                if (spread < 12)
                {
                    spreadimage = "rdo" + spread.ToString() + ".png";
                }

            }

            if (spread == 12)
            {
                spreadimage = "rdocons.png";
            }

            if (spread == 13)
            {
                spreadimage = "rdopairs.png";
            }

            if (spread == 14)
            {
                spreadimage = "rdothree.png";
            }


            oddsImage.Source = ImageSource.FromFile("drawable/" + spreadimage);

        }

        /// <summary>
        /// Clears all three spots, then fills them 400 ms apart. The middle spot shows the chosen
        /// card back rather than communityHand[1].
        /// </summary>
        private async void OpeningHand()
        {
            ClearCards();

            int delay = 400;

            c1x.Source = ImageSource.FromResource(imageLoc + Game.communityHand[0].Text + ".png");
            await Task.Delay(delay);

            c2x.Source = ImageSource.FromResource(imageLoc + this.selectedCardBack);
            await Task.Delay(delay);

            c3x.Source = ImageSource.FromResource(imageLoc + Game.communityHand[2].Text + ".png");
            await Task.Delay(delay);
        }

        /// <summary>
        /// Confirms a raise. A Play of 0 shows an alert and then falls through both later checks
        /// doing nothing. A Play above the ante, for example 10 against an ante of 5, alerts and
        /// returns. Only a positive Play within the ante reveals.
        /// </summary>
        private void Bet1xButton_Clicked(object sender, EventArgs e)
        {
            if (rdBank.Play < 1)
            {
                DisplayAlert("Raise", "Add an amount to Raise", "OK");
            }

            if (rdBank.Play > rdBank.Ante)
            {
                DisplayAlert("Raise", "Amount can't exceed Ante", "OK");
                return;
            }


            if (rdBank.Play > 0)
            {
                Reveal();
            }

        }

        /// <summary>
        /// Reveals with no raise, so Play stays 0 and only the ante is settled.
        /// </summary>
        private void CheckButton_Clicked(object sender, EventArgs e)
        {
            Reveal();
        }

        private void InfoButton_Clicked(object sender, EventArgs e)
        {
            DisplayBonusRules();
        }

        /// <summary>
        /// Shows the rules overlay together with its close button; closeBtn_Clicked hides both.
        /// </summary>
        private void DisplayBonusRules()
        {
            rdRules.IsVisible = true;
            closeBtn.IsVisible = true;
        }

        private void closeBtn_Clicked(object sender, EventArgs e)
        {
            rdRules.IsVisible = false;
            closeBtn.IsVisible = false;
        }

        private async void Reveal()
        {
            int delay = 400;
            //one reveal a hand, however often check or raise is tapped
            CheckButton.IsEnabled = false;
            Bet1xButton.IsEnabled = false;

            // Matches the deal's handling: for spread 12 the middle card is not turned here before
            // settling.
            if (spread != 12)
            {
                await Task.Delay(delay);

                c2x.Source = ImageSource.FromResource(imageLoc + Game.communityHand[1].Text + ".png");
                await Task.Delay(delay);

            }


            DetermineOutcome();
        }

        /// <summary>
        /// Takes the result text from Game.RedDogOutcome and matches it against exact strings. Any
        /// other text falls to default and is treated as a loss. Because bets left Balance when
        /// placed, clearing them afterwards keeps the loss: balance 300, ante 10 leaves 290, and a
        /// loss leaves it at 290.
        /// </summary>
        private async void DetermineOutcome()
        {
            pResults.Text = Game.RedDogOutcome(Game.communityHand, spread, false);


            switch (pResults.Text)
            {
                case "Push with Pair":
                    oddsImage.Source = ImageSource.FromFile("drawable/rdopairs.png");
                    // A pair push returns both the ante and the raise to Balance.
                    rdBank.Balance += rdBank.Ante + rdBank.Play;
                    rdBank.Ante = 0;
                    pBet.Text = "";
                    Game.Outcome = "Push";

                    c3rdPush.IsVisible = true;
                    
                    break;

                case "Push w Consecutives":
                    oddsImage.Source = ImageSource.FromFile("drawable/rdocons.png");
                    // This push returns only the ante; Play is zeroed below like every other case.
                    rdBank.Balance += rdBank.Ante;
                    rdBank.Ante = 0;
                    pBet.Text = "";
                    Game.Outcome = "Push";


                    c3rdPush.IsVisible = true;

                    break;

                case "Player Wins":
                    // The amount from GetRedDogPayout is added to Balance and appended to the
                    // result text, for example "Player Wins 20".
                    float payout = Game.GetRedDogPayout(rdBank, spread);


                    c3rdWin.IsVisible = true;

                    pResults.Text += " " + payout.ToString();

                    rdBank.Balance += payout;

                    // Both win cases set this same Outcome, so both get the coin-counting
                    // animation in UpdateBankBalance.
                    Game.Outcome = "Player Wins";

                    break;

                case "Red Dog":
                    payout = Game.GetRedDogPayout(rdBank, spread);


                    c3rdWin.IsVisible = true;

                    pResults.Text += " " + payout.ToString();

                    rdBank.Balance += payout;

                    Game.Outcome = "Player Wins";

                    break;

                default:
                    break;
            }

            // Clears the table in every case, including the pushes that already zeroed Ante.
            rdBank.Ante = 0;
            pBet.Text = "";
            rdBank.Play = 0;
            pRaise.Text = "";

            //update bonus games remaining text and alert if gameover


           rdGameCount++;

            // With the limit of 5 and a count of 3 after the third round, 2 games remain.
            int rdgamesremain = rdGameLimit - rdGameCount;

            // A balance below 5, the smallest chip, can't fund another ante, so the bonus ends as
            // if the games had run out.
            if (rdBank.Balance < 5)
            {

                rdgamesremain = 0;

            }

            gamesRemain.Text = "Bonus Games Remaining: " + rdgamesremain.ToString();


            // Runs with Outcome now set, so the bank label counts up to any win and the win line
            // is added.
            UpdateBetLabels();

            RaiseControlsEnabled(false);
            BetControlsEnabled(true);




            // Disables every way to start another round, waits for the player to dismiss the
            // alert, and only then leaves, passing the balance back.
            if (rdgamesremain <= 0)
            {
                BetControlsEnabled(false);
                DealButton.IsEnabled = false;
                RepeatButton.IsEnabled = false;

                await DisplayAlert("Bonus Complete", "You Won " + rdBank.Balance, "Back");

                this.GoBackToGame();
            }
        }

 

        /// <summary>
        /// Works only between rounds, while Deal is visible. The funds check comes first: a balance
        /// of 20 with a previous bet of 25 is refused.
        /// </summary>
        private void RepeatButton_Clicked(object sender, EventArgs e)
        {
            if (DealButton.IsVisible)
            {
                if (rdBank.Balance - rdBank.PreviousBet < 0)
                {
                    DisplayAlert("Bonus Bank", "Not enough funds to repeat previous bet.", "OK");
                    return;
                }
 
                if (rdBank.PreviousBet < 1)
                {
                    DisplayAlert("Bonus Bank", "No previous bet to repeat.", "OK");
                    return;
                }
                //chips already on the ante go back to the bank before the previous bet replaces them
                rdBank.Balance += rdBank.Ante;
                // Example: ante 5 on the table, balance 95, previous bet 25. The ante returns to
                // make 100, the ante becomes 25, and the balance drops to 75. The deal handler
                // then runs as if Deal were tapped.
                rdBank.Ante = rdBank.PreviousBet;
               
                rdBank.Balance -= rdBank.Ante;

                UpdateBetLabels();

                DealButton_Clicked(sender, e);
            }
        }

        /// <summary>
        /// Deal visibility doubles as the phase flag the chip, Clear and Repeat handlers test:
        /// visible means the ante is being placed, hidden means the raise step.
        /// </summary>
        private void RaiseControlsEnabled(bool enabled)
        {

            DealButton.IsVisible = !enabled;

            CheckButton.IsVisible =enabled;

            Bet1xButton.IsVisible = enabled;


        }

        /// <summary>
        /// Enables or disables Clear, both chips and Raise, and swaps each to its matching normal
        /// or disabled image.
        /// </summary>
        private void BetControlsEnabled(bool enabled)
        {
            ClearBtn.IsEnabled = enabled;
            Up5.IsEnabled = enabled;
            Up25.IsEnabled = enabled;
            Bet1xButton.IsEnabled = enabled;

            if (enabled)
            {
                ClearBtn.Source = ImageSource.FromFile("drawable/ClearBtn.png");
                Bet1xButton.Source = ImageSource.FromFile("drawable/RaiseBtn.png");
                Up5.Source = ImageSource.FromFile("drawable/chip5.png");
                Up25.Source = ImageSource.FromFile("drawable/chip25.png");
            }
            else
            {
                ClearBtn.Source = ImageSource.FromFile("drawable/ClearBtnDisable.png");
                Bet1xButton.Source = ImageSource.FromFile("drawable/RaiseBtndisabled.png");
                Up5.Source = ImageSource.FromFile("drawable/chip5disable.png");
                Up25.Source = ImageSource.FromFile("drawable/chip25disabled.png");
            }
        }

        // updates all bet labels
        public void UpdateBetLabels()
        {
            // Zero amounts show as blank labels rather than "0". The total-bet line is only
            // rewritten while an ante is on the table.
            SetTextColor(pRedDogBank, Color.Goldenrod);

            // UpdateBankBalance is async void and not awaited; it runs up to its first delay, then
            // the labels below are set while the bank figure keeps counting.
            UpdateBankBalance();

            pBet.Text = Convert.ToString(rdBank.Ante);
            if (pBet.Text == "0") { pBet.Text = ""; }

            pRaise.Text = Convert.ToString(rdBank.Play);
            if (pRaise.Text == "0") { pRaise.Text = ""; }

            rdBank.TotalBet = GetBankTotal();
            if (rdBank.Ante > 0)
            {
                gResult.Text = "Total Bet: " + rdBank.TotalBet;
                

            }

            
        }

        /// <summary>
        /// Reads the bank label back as a number and treats any rise of Balance above it as the
        /// win. It appends that win to the result line, and on "Player Wins" steps the label up to
        /// the new balance with a sound.
        /// </summary>
        private async void UpdateBankBalance()
        {
            string bankText = GetpRedDogBankTextVal();

            float currentBankText = 0;

            try
            {
                // The label normally holds currency text written by pRedDogBank_PropertyChanged,
                // with the leading "$" already stripped by GetpRedDogBankTextVal.
                currentBankText = float.Parse(bankText, NumberStyles.Currency);
            }
            catch (Exception)
            {
                //the label can't be read back in every phone language: count from the balance, which stays as it is
                currentBankText = rdBank.Balance;
            }

            float winAmt = 0;

            if (rdBank.Balance > currentBankText)
            {
                winAmt = rdBank.Balance - currentBankText;
            }

                Random winSoundGenerator = new Random();

            // Next(1, 5) returns 1 to 4, one for each sound case below.
            int winSound = winSoundGenerator.Next(1, 5);

            decimal win = Convert.ToDecimal(winAmt);
            
            // The win line is added for any settled outcome, including pushes, where it is the
            // balance rise or 0.
            if (!string.IsNullOrEmpty(Game.Outcome))
            {
                gResult.Text += "\nWin: " + win.ToString("C0");
            }

            
            if (Game.Outcome == "Player Wins")
            {
                var delay = 60;

                int incMultiplier = 1;

                // TotalBet here is the value stored by the previous UpdateBetLabels call, because
                // this line runs before the caller recomputes it. A win above twice that gets the
                // longer sound.
                if (winAmt > (rdBank.TotalBet * 2))
                {
                    LoadSound(winMoney);
                }
                else
                {
                    switch (winSound)
                    {
                        case 1:
                            LoadSound(winMoney2);
                            break;
                        case 2:
                            LoadSound(winMoney3);
                            break;
                        case 3:
                            LoadSound(winMoney4);
                            break;
                        case 4:
                            LoadSound(playerWonSound);
                            break;
                    }
                }


                // Sets the step per frame. A win of 60 gives 60 / 25 = 2, so about 30 frames of 60
                // ms; a win under 25 steps by 1.
                if (winAmt < 25) { incMultiplier = 1; }
                else
                {
                    incMultiplier = (int)Math.Round(winAmt) / 25;
                }

                if (winAmt > 0) { PlaySound(rdplayer, 1); }


                // Stops before a step would pass the win. For a win of 60 in steps of 2, the label
                // shows the old balance plus 0 up to 58, and the final line sets the exact
                // balance.
                for (int i = 0; i < winAmt; i += incMultiplier)
                {
                    if ((i + incMultiplier) > winAmt)
                    {
                        break;
                    }

                    pRedDogBank.Text = Convert.ToString(currentBankText + i);
                    await Task.Delay(delay);
                }

            }

            // Runs on every call, so the label ends at Balance whether or not it animated.
            pRedDogBank.Text = Convert.ToString(rdBank.Balance);



        }

        /// <summary>
        /// Returns the chips on the spot for the current phase to Balance: the raise while Deal is
        /// hidden, otherwise the ante. Both bet labels and the bank are then rewritten.
        /// </summary>
        private void ClearBtn_Clicked(object sender, EventArgs e)

        {
            float originalBet = 0;


            if (!DealButton.IsVisible)
            {
                originalBet = rdBank.Play;

                rdBank.Balance += originalBet;
                rdBank.Play = 0;


            }
            else
            {
                originalBet = rdBank.Ante;

                rdBank.Balance += originalBet;
                rdBank.Ante = 0;

            }

            // This total counts only ante and raise, unlike GetBankTotal.
            gResult.Text = "Total Bet: " + (rdBank.Ante + rdBank.Play);
            pBet.Text = Convert.ToString(rdBank.Ante);

                if (pBet.Text == "0") { pBet.Text = ""; }

                pRaise.Text = Convert.ToString(rdBank.Play);
                if (pRaise.Text == "0") { pRaise.Text = ""; }

                // Written as a plain number; pRedDogBank_PropertyChanged then reformats it as
                // currency.
                pRedDogBank.Text = rdBank.Balance.ToString();

            // With the raise cleared, Check is usable again.
            if (!DealButton.IsVisible)
            {
                CheckButton.Source = ImageSource.FromFile("drawable/CheckBtn.png");
                CheckButton.IsEnabled = true;
            }



        }

        /// <summary>
        /// In the ante phase the chip is capped by the 50 ante limit; in the raise phase it is
        /// capped by the ante. The chip image slides to the bet spot in 200 ms, then jumps back
        /// instantly before the bet is applied.
        /// </summary>
        private async void Up5_Clicked(object sender, EventArgs e)
        {
            if (DealButton.IsVisible)
            {
                    if (IsUnderLimit(5))
                {
                    moveX = Up5.X - antex.X;
                    moveY = Up5.Y - antex.Y;

                    LoadSound(increaseBet);
                    PlaySound(rdplayer, 1);
                    await Up5anima.TranslateTo(-moveX, -moveY, 200);
                    await Up5anima.TranslateTo(moveX, moveY, 0);
                    AdjustBets("Bet", 5, "+");
                }

            }
            else
            {
                if (NotGreaterThanAnte(5))
                {

                    moveX = Up5.X - raise.X;
                    moveY = Up5.Y - raise.Y;

                    LoadSound(increaseBet);
                    PlaySound(rdplayer, 1);
                    await Up5anima.TranslateTo(-moveX, -moveY, 200);
                    await Up5anima.TranslateTo(moveX, moveY, 0);

                    AdjustBets("Raise", 5, "+");



                    // Once a raise chip is down, Check is greyed out so the round goes on through
                    // Raise.
                    CheckButton.Source = ImageSource.FromFile("drawable/CheckBtnDisable.png");
                    CheckButton.IsEnabled = false;


                }
            }
            
        }


        /// <summary>
        /// Same flow as the 5 chip with a 25 chip, except the sound starts before the slide.
        /// </summary>
        private async void Up25_Clicked(object sender, EventArgs e)
        {
                 
            if (DealButton.IsVisible)
            {
                if (IsUnderLimit(25))
                {
                    LoadSound(increaseBet);
                    PlaySound(rdplayer, 1);

                    Up25.IsVisible = true;

                    moveX = Up25.X - antex.X;
                    moveY = Up25.Y - antex.Y;

                    await Up25anima.TranslateTo(-moveX, -moveY, 200);
                    await Up25anima.TranslateTo(moveX, moveY, 0);

                    AdjustBets("Bet", 25, "+");
                }
            }
            else
            {
                if (NotGreaterThanAnte(25))
                {
                    LoadSound(increaseBet);
                    PlaySound(rdplayer, 1);

                    moveX = Up25.X - raise.X;
                    moveY = Up25.Y - raise.Y;

                    await Up25anima.TranslateTo(-moveX, -moveY, 200);
                    await Up25anima.TranslateTo(moveX, moveY, 0);
                    AdjustBets("Raise", 25, "+");

                    CheckButton.Source = ImageSource.FromFile("drawable/CheckBtnDisable.png");
                    CheckButton.IsEnabled = false;
                }
            }
            
        }


        /// <summary>
        /// Example: ante 25 and a raise of 5 already placed; adding 25 makes 30, which is over 25,
        /// so it alerts and refuses.
        /// </summary>
        private bool NotGreaterThanAnte(int amount)
        {
            if ((rdBank.Play + amount) > rdBank.Ante)
            {
                DisplayAlert("Raise", "Amount can't exceed Ante", "OK");
                return false;
            }

            return true;
        }

        /// <summary>
        /// Caps the ante at 50: an ante of 30 plus 25 makes 55 and is refused.
        /// </summary>
        private bool IsUnderLimit(int amount)
        {
            if ((rdBank.Ante + amount) > 50)
            {

                OverLimit();
                return false;

            }
            return true;
        }

        /// <summary>
        /// Async void, so IsUnderLimit returns false without waiting for the alert to close.
        /// </summary>
        private async void OverLimit()
        {
            await DisplayAlert("Bet Limit", "The maximum bet is 50", "OK");
        }

        /// <summary>
        /// Only "+" is handled. The amount moves from Balance to the ante or the raise when Balance
        /// covers it; a balance of 3 refuses a 5 chip with an alert and changes nothing.
        /// </summary>
        private void AdjustBets(string type, int amount, string sign)
        {


            if (type == "Bet")
            {
                if (sign == "+")
                {
                    if ((rdBank.Balance - amount) >= 0)
                    {
                        rdBank.Ante += amount;
                        rdBank.Balance -= amount;
                    }
                    else
                    {
                        DisplayAlert("Bank", "Not enough funds", "OK");
                    }
                }
            }

            //adjust raise
            if (type == "Raise")
            {
                if (sign == "+")
                {
                    if ((rdBank.Balance - amount) >= 0)
                    {
                        rdBank.Play += amount;
                        rdBank.Balance -= amount;
                    }
                    else
                    {
                        DisplayAlert("Bank", "Not enough funds", "OK");
                    }

                    // Compares the single chip amount, not the raise total, with the ante; the
                    // total was already checked by NotGreaterThanAnte.
                    if (amount > rdBank.Ante)
                    {
                        DisplayAlert("Raise", "Raise amount can't be higher than Ante", "OK");
                    }
                }
            }



            // Labels refresh even when the bet was refused.
            UpdateBetLabels();

        }

        private void ToggleBtn_Clicked(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// A load failure replaces the player through ResetSound, and that sound is not loaded.
        /// </summary>
        private void LoadSound(string soundName)
        {
            try

            {
                rdplayer.Load(GetStreamFromFile(soundName));
            }
            catch (Exception)
            {
                ResetSound();
            }
        }

        /// <summary>
        /// Plays once, then for each further repeat waits in a loop until the current play ends
        /// before playing again; times 2 plays the sound twice back to back.
        /// </summary>
        private void PlaySound(ISimpleAudioPlayer rdplayer, int times)
        {
            rdplayer.Play();

            int j = 1;

            while (j < times)
            {

                while (rdplayer.IsPlaying == true)
                { }

                rdplayer.Play();
                j++;
            }
        }

        /// <summary>
        /// Gives the page a new player after a failed load; the new one gets the default volume.
        /// </summary>
        private void ResetSound()
        {
            rdplayer.Stop();
            rdplayer.Dispose();
            rdplayer = CrossSimpleAudioPlayer.CreateSimpleAudioPlayer();
        }

        /// <summary>
        /// This page changes only Ante and Play; Blind and Trips are added as they stand in the
        /// bank.
        /// </summary>
        private float GetBankTotal()
        {
            return rdBank.Ante + rdBank.Blind + rdBank.Play + rdBank.Trips;
        }

        /// <summary>
        /// Turns the bank label into parseable text: an empty label becomes "0", and a label
        /// containing "$" loses its first character, so "$300" gives "300".
        /// </summary>
        private string GetpRedDogBankTextVal()
        {
            string bankText = pRedDogBank.Text;

            if (bankText == "")
            {
                bankText = "0";
            }

            if (bankText.Contains("$"))
            {
                bankText = bankText.Remove(0, 1);
            }

            return bankText;
        }

        private void SetTextColor(Label _label, Color _color)
        {
            _label.TextColor = _color;
        }


        /// <summary>
        /// Puts the empty card outline in all three spots before a new deal.
        /// </summary>
        private void ClearCards()

        {
            c1x.Source = ImageSource.FromResource(imageLoc + "cardOutline.png");
            c2x.Source = ImageSource.FromResource(imageLoc + "cardOutline.png");
            c3x.Source = ImageSource.FromResource(imageLoc + "cardOutline.png");
        }

        protected void AllowGoBack()
        {
        }


        /// <summary>
        /// Returning true stops the default back handling; GoBackToGame closes the modal itself.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            this.GoBackToGame();

            return true;
        }

        #region Load Media

        /// <summary>
        /// Example: "Audio.click.wav" is read as "UltimateTexasHoldem.Audio.click.wav" from the
        /// assembly that holds App.
        /// </summary>
        private Stream GetStreamFromFile(string fileName)
        {
            return typeof(App).GetTypeInfo().Assembly.GetManifestResourceStream("UltimateTexasHoldem." + fileName);
        }

        #endregion

        private void btnReturn_Clicked(object sender, EventArgs e)
        {
            this.GoBackToGame();
        }

        /// <summary>
        /// The balance is truncated to an int for the main page, so 312.5 becomes 312. The player
        /// is disposed before the page is popped; the pop is not awaited.
        /// </summary>
        private void GoBackToGame()
        {
            mainPage.PrizeIndex = (int)rdBank.Balance;

            rdplayer.Dispose();

            Navigation.PopModalAsync();


        }

        /// <summary>
        /// Fires on any property change of the label. Text without "$" is parsed and rewritten as
        /// currency with no decimals, which fires this handler again. That second call finds "$"
        /// and stops, as does the call from the FontSize change. Balances above 99999 switch to a
        /// small font scaled up by 1.75.
        /// </summary>
        private void pRedDogBank_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {



            if (!pRedDogBank.Text.Contains("$"))
            {
                decimal ret = Decimal.Parse(pRedDogBank.Text, NumberStyles.AllowCurrencySymbol | NumberStyles.AllowDecimalPoint | NumberStyles.AllowLeadingSign | NumberStyles.AllowLeadingWhite | NumberStyles.AllowThousands | NumberStyles.AllowTrailingSign | NumberStyles.AllowTrailingWhite);
                pRedDogBank.Text = ret.ToString("C0");

                if (ret > 99999)
                {
                    pRedDogBank.FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label));
                    pRedDogBank.Scale = 1.75;
                }
                else
                {
                    pRedDogBank.FontSize = Device.GetNamedSize(NamedSize.Subtitle, typeof(Label));

                }
            }
        }

        private void resultsx_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
        }

        private void gResult_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
        }

        private void dResults_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
        }

        private void pResults_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
        }

    }
}
