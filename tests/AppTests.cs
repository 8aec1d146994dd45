/*
 * Drives the whole game through the test phone with named taps, dialog answers and waits, then
 * reads the bank, game state and labels back on the phone's thread to check payouts, alerts, saved
 * settings, navigation and both bonus games. Rig runs after Deal and replaces the dealt cards, so
 * each round's outcome is fixed. Show captures only what the phone prints for one show command, so
 * visibility checks never match older output.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Xamarin.Forms;
using Xunit;

namespace UltimateTexasHoldem.Tests
{
    // The jobs, through App as MainActivity starts it on the phone, tapped and answered as a person does.
    public class AppTests
    {
        /// <summary>
        /// Goes through Get, so the label lookup runs on the phone's thread like every other read
        /// here.
        /// </summary>
        private static string Text(TestPhone phone, string label) => phone.Get(m => m.FindByName<Label>(label).Text);

        [Fact]
        public void Showdown_PaysByThePayTable_AndRepeatBetsAgainWithoutAnOldBlindPay()
        {
            using var phone = new TestPhone();
            // Two Up5 taps put 10 on the ante, which the blind matches; after ToggleBtn the next
            // chip goes to trips, so the third Up5 is the 5 trips bet.
            phone.Run("tap Up5", "tap Up5", "tap ToggleBtn", "tap Up5", "tap DealButton");
            // Kings in hand with a king on the board make trips against the dealer's pair of
            // fours.
            phone.Rig("KC KD", "4H 4S", "KH 2S 7D JC 9H");
            phone.Run("tap Bet4xButton");
            // no new round while this one's cards are still being turned over
            Assert.DoesNotContain("DealButton", Show(phone));
            phone.Run("wait 6");

            // 1000 less ante 10, blind 10, trips 5 and play 40; the ante and play pay 1:1, trips 3:1, the blind 1:1 on trips.
            Assert.Equal(1075, phone.Get(m => m.Bank.Balance));
            Assert.Equal("$1,075", Text(phone, "pBank"));
            Assert.Equal("Player Wins", phone.Get(m => m.Game.Outcome));
            Assert.Contains("Trips Pays: 15", Text(phone, "gResult"));
            Assert.Equal("cardHighlight.png", phone.Get(m => ((FileImageSource)m.FindByName<Image>("p1xh").Source).File));

            // a chip placed before Repeat goes back to the bank
            phone.Run("tap Up5", "tap RepeatButton");
            // Two low unpaired cards against the dealer's aces lose, and the trips bet misses.
            phone.Rig("2C 3D", "AH AS", "KH 9S 7D JC 4H");
            phone.Run("tap Bet4xButton", "wait 6");

            Assert.Equal("Dealer Wins", phone.Get(m => m.Game.Outcome));
            // Repeat restores the previous 25 (ante 10, blind 10, trips 5) and Bet4x adds 40, all
            // lost; the Up5 chip is not lost because Repeat returned it.
            Assert.Equal(1075 - 25 - 40, phone.Get(m => m.Bank.Balance));
        }

        [Fact]
        public void PlayerWins_WhenTheDealerDoesNotQualify_TheAnteIsReturned()
        {
            using var phone = new TestPhone();
            phone.Run("tap Up5", "tap DealButton");
            // The dealer's 4 and 3 make no pair with this board.
            phone.Rig("KC KD", "4H 3S", "KH 2S 7D JC 9H");
            // Checking before the flop and again on the flop, then betting 1x on the river, puts a
            // play bet of 5 down.
            phone.Run("tap CheckButton", "wait 2", "tap CheckButton", "wait 2", "tap Bet1xButton");
            Assert.DoesNotContain("RepeatButton", Show(phone));
            phone.Run("wait 4");

            // ante 5 back, play 5 paid 1:1, blind 5 paid 1:1 on trips
            Assert.Equal(990 - 5 + 5 + 10 + 10, phone.Get(m => m.Bank.Balance));
            Assert.Contains("Dealer didnt qualify.", Text(phone, "gResult"));
        }

        [Fact]
        public void Fold_LosesTheBetsButPaysTheTrips_AndShowsTheDealersCards()
        {
            using var phone = new TestPhone();
            phone.Run("tap Up5", "tap ToggleBtn", "tap Up5", "tap DealButton");
            // Ante 5, blind 5 and trips 5 leave 985; the player's sevens with the board's seven
            // make trips.
            phone.Rig("7C 7D", "AH 5S", "7H KS 2D 9C 4H");
            phone.Run("tap CheckButton", "wait 2", "tap CheckButton", "wait 2", "tap FoldButton", "wait 4");

            // Folding loses the ante and blind, but trips pays 3:1 on the 5, returning 20.
            Assert.Equal(985 + 20, phone.Get(m => m.Bank.Balance));
            Assert.Equal("Player Folds", phone.Get(m => m.Game.Outcome));
            Assert.Contains("d1x: UltimateTexasHoldem.Images.JPEG.AH.png", Show(phone));
        }

        [Fact]
        public void Bets_AlertWithoutAnAnte_PastTheLimit_AndWithoutReserve_AndClearReturnsTheChips()
        {
            using var phone = new TestPhone();
            phone.Run("tap DealButton");
            // Alerts are written to Output with their button, and answering "OK" dismisses them.
            Assert.Contains("ALERT Ante: An ante (bet) amount is needed before dealing. [OK]", phone.Output.ToString());

            // Five Up100 taps put 500 on trips; the Up5 after them passes the limit and is
            // refused.
            phone.Run("OK", "tap ToggleBtn", "tap Up100", "tap Up100", "tap Up100", "tap Up100", "tap Up100", "tap Up5");
            Assert.Contains("ALERT Bet Limit: The maximum bet is 500 [OK]", phone.Output.ToString());
            Assert.Equal(500, phone.Get(m => m.Bank.Trips));

            // With 500 left, one Up100 on the ante takes 200 (ante and blind) and leaves 300; a
            // second would leave 100, less than the 200 a 1x play would then need, so it is
            // refused.
            phone.Run("OK", "tap ToggleBtn", "tap Up100", "tap Up100");
            Assert.Contains("ALERT Bank: Must have enough in reserve to cover a single 1x bet [OK]", phone.Output.ToString());
            Assert.Equal(100, phone.Get(m => m.Bank.Ante));

            phone.Run("OK", "tap ClearBtn");
            Assert.Equal(1000, phone.Get(m => m.Bank.Balance));
            Assert.Equal("", Text(phone, "pTrips"));
        }

        [Fact]
        public void Bets_OnAPhoneInBrazilianPortuguese_KeepTheBank()
        {
            using var phone = new TestPhone();
            // The culture is set on the phone's thread, where the page formats and parses money.
            phone.Phone.Invoke(() => System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("pt-BR"));
            phone.Run("tap Up5", "tap Up5");

            // Balance parsing under pt-BR must still give 980, while the label shows the Brazilian
            // currency format.
            Assert.Equal(980, phone.Get(m => m.Bank.Balance));
            Assert.Equal("R$ 980", Text(phone, "pBank"));
        }

        [Fact]
        public void Restart_ReadsBackTheBankThePreviousBetAndTheSettings()
        {
            // The directory is passed in, so disposing the first phone leaves it in place for the
            // second start; the test deletes it at the end.
            var data = TestPhone.NewDataDirectory();
            using (var first = new TestPhone(data))
            {
                Assert.Equal("$1,000", Text(first, "pBank"));
                // Up25 stakes 25 on ante and 25 on blind; folding loses both, leaving 950 and a
                // previous bet of 25.
                first.Run("tap Up25", "tap DealButton", "tap CheckButton", "wait 2", "tap CheckButton", "wait 2", "tap FoldButton", "wait 4");
                first.Run("tap ConfigButton", "tap BtnPayout", "tap BtnTableColor", "tap BtnCardBack", "tap BtnCardBack", "tap ShowBankAnimation");
            }

            // The second phone shares only the data directory with the first, so every value read
            // here comes from what the first one saved.
            using var second = new TestPhone(data);
            Assert.Equal(950, second.Get(m => m.Bank.Balance));
            Assert.Equal(25, second.Get(m => m.Bank.PreviousBet));
            Assert.Equal("Pay Table: 2", Text(second, "LblPayout"));
            Assert.Equal(5, second.Get(m => m.Game.Trips.Straight));
            Assert.Equal("Current Color: Purple", Text(second, "LblTableColor"));
            Assert.Equal("Current Back: Red", Text(second, "LblCardBack"));
            Assert.Equal("Bank Animation: Off", Text(second, "ShowBankAnimationLbl"));
            System.IO.Directory.Delete(data, true);
        }

        [Fact]
        public void SettingsPanel_TogglesTheTableUiAndTheSoundSwitches()
        {
            using var phone = new TestPhone();
            phone.Run("tap ConfigButton", "tap MuteButton", "tap MuteSfx", "tap DetailsButton", "tap ConfigButton", "tap hideUiButton");

            Assert.Equal("Music: Off", Text(phone, "MuteButtonLbl"));
            Assert.Equal("Sound Effects: Off", Text(phone, "MuteSfxLbl"));
            // With the UI hidden, show no longer lists ConfigButton; unhideUiButton brings it
            // back.
            Assert.DoesNotContain("ConfigButton", Show(phone));

            phone.Run("tap unhideUiButton");
            Assert.Contains("ConfigButton", Show(phone));
        }

        [Fact]
        public void HowToPlay_OpensAndGoesBack()
        {
            using var phone = new TestPhone();
            phone.Run("tap InfoButton");
            Assert.IsType<HowToPlay>(phone.Top);

            phone.Run("tap Back");
            Assert.IsType<MainPage>(phone.Top);
        }

        [Fact]
        public void ThirdBonusStar_OpensRedDog_AndItsWinningsGoIntoTheMainBank()
        {
            using var phone = new TestPhone();
            // Preset on the phone's thread so that the one round played next earns the third star.
            phone.Phone.Invoke(() => { phone.Main.bonusGameCount = 14; phone.Main.starsEarned = 2; });
            phone.Run("tap Up5", "tap DealButton", "tap Bet4xButton", "wait 6");
            Assert.Equal("3", phone.Get(m => m.FindByName<ImageButton>("bonus3").StyleId));
            // Read before the bonus so the Red Dog winnings can be checked as an exact increase.
            var bank = phone.Get(m => m.Bank.Balance);
            phone.Run("tap bonus3");
            Assert.IsType<RedDog>(phone.Top);

            for (var round = 0; round < 5; round++)
            {
                phone.Run("tap Up5", "wait 1");
                if (round == 1)
                {
                    // Repeat puts the previous bet on the ante in place of the chip there, which goes back to the bank;
                    // the wait lets a win's count-up on the bank label finish first
                    phone.Run("wait 2");
                    // The bank label plus the ante is the money the player holds, which Repeat
                    // must not change.
                    var onTable = RedDogBankAndAnte(phone);
                    phone.Run("tap RepeatButton");
                    Assert.Equal(onTable, RedDogBankAndAnte(phone));
                }
                else
                    phone.Run("tap DealButton");
                phone.Run("wait 2", "tap CheckButton", "wait 2");
            }
            // After the fifth round the bonus ends with an alert holding the total won, which the
            // regex captures.
            var won = Regex.Match(phone.Output.ToString(), @"ALERT Bonus Complete: You Won (\d+) \[Back\]");
            Assert.True(won.Success, phone.Output.ToString());
            // The half-second wait lets the bonus page close before Top is read.
            phone.Run("Back", "wait 0.5");

            Assert.IsType<MainPage>(phone.Top);
            Assert.Equal(bank + int.Parse(won.Groups[1].Value), phone.Get(m => m.Bank.Balance));
        }

        [Fact]
        public void SpinTheWheel_AfterTheRewardedVideo_AddsThePrizeToTheBank()
        {
            using var phone = new TestPhone();
            phone.Run("tap Up5", "tap DealButton", "tap Bet4xButton", "wait 6");
            var bank = phone.Get(m => m.Bank.Balance);

            // "Yes" accepts the rewarded video, and "back" tries to leave the wheel page before it
            // has been spun.
            phone.Run("tap SpinButton", "Yes", "back");
            // no prize and no way back before the wheel has turned
            Assert.IsType<BonusPage>(phone.Top);
            phone.Run("tap spinBtn", "wait 9", "tap btnReturn");

            Assert.IsType<MainPage>(phone.Top);
            var prize = phone.Get(m => m.Bank.Balance) - bank;
            // The prize is taken as the change in balance and must be one of the five wheel
            // amounts.
            Assert.Contains(prize, new float[] { 100, 200, 300, 400, 500 });
            Assert.Contains("gResult: Bonus Rewarded:" + prize, Show(phone));

            // a Red Dog game that ends with 3 chips is not paid as a second wheel prize
            phone.Phone.Invoke(() => phone.Main.PrizeIndex = 3);
            Assert.True(phone.Get(m => m.Bank.Balance) - bank - prize < 100);
        }

        [Fact]
        public void RemoveAds_TheStoreAnswersUnpaid_AndNothingUnlocks()
        {
            using var phone = new TestPhone();
            phone.Run("tap RemoveAds", "tap PurchaseButton");
            Assert.Contains("ALERT Issue: There was an error with the purchase. [OK]", phone.Output.ToString());

            phone.Run("OK", "tap RemoveAds");
            // Reopening the ad-free screen reports no earlier purchase, and noAdsLive stays
            // "false".
            Assert.DoesNotContain("Previously Purchased", phone.Output.ToString());
            Assert.Equal("false", phone.Phone.Invoke(() => Application.Current.Properties["noAdsLive"]));
            phone.Run("tap Up5", "tap DealButton", "tap Bet4xButton", "wait 6");
            Assert.Contains("SpinButton", Show(phone));
        }

        [Fact]
        public void Rate_OpensTheStorePage()
        {
            using var phone = new TestPhone();
            phone.Run("tap RateButton");
            Assert.Contains("open market://details?id=com.companyname.ultimatetexasholdem", phone.Output.ToString());
        }

        /// <summary>
        /// Reads whichever page is on top, here the Red Dog page; the bank label is parsed as
        /// currency under the current culture, and an empty ante counts as 0.
        /// </summary>
        private static float RedDogBankAndAnte(TestPhone phone) => phone.Phone.Invoke(() =>
        {
            var page = phone.Phone.Top;
            var ante = page.FindByName<Label>("pBet").Text;
            return float.Parse(page.FindByName<Label>("pRedDogBank").Text, System.Globalization.NumberStyles.Currency) + (ante == "" ? 0 : float.Parse(ante));
        });

        private static string Show(TestPhone phone)
        {
            // Only text added by this show command is returned, so earlier output cannot satisfy a
            // Contains or break a DoesNotContain.
            var before = phone.Output.ToString().Length;
            phone.Run("show");
            return phone.Output.ToString().Substring(before);
        }
    }
}
