/*
 * Runs the main page's settings, round scoring and bank display. Toggle buttons keep their state
 * in StyleId strings such as "show"/"hide" or color keys. SaveConfig copies those strings and
 * selectedPayout into Application.Current.Properties, and ConfigThemeInit reads them back on
 * start, over defaults. BankMath settles a finished hand into Bank from Game.Outcome.
 * UpdateBankBalance then compares Bank.Balance with the number on pBank, animates the difference
 * and writes the final balance, which pBank_TextChanged formats as currency. The prize wheel sets
 * PrizeIndex, whose setter credits the bank through OnPrizeIndexChanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Timers;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static UltimateTexasHoldem.DeckHelper;
using Plugin.SimpleAudioPlayer;
using Xamarin.Essentials;
using Valvonix.WheelPickerForms;
using Plugin.InAppBilling;
using static UltimateTexasHoldem.Theme;

namespace UltimateTexasHoldem
{
    public partial class MainPage : ContentPage
    {

        /// <summary>
        /// Copies the current ante and trips into Bank and persists them under "previousBet" and
        /// "previousTrips". The ContainsKey check is needed because Add throws on an existing key.
        /// </summary>
        private void SavePreviousBet()
        {
            Bank.PreviousBet = Bank.Ante;
            Bank.PreviousTrips = Bank.Trips;
            if (Application.Current.Properties.ContainsKey("previousBet"))
            {
                Application.Current.Properties["previousBet"] = Bank.PreviousBet;
            }
            else
            {
                Application.Current.Properties.Add("previousBet", Bank.PreviousBet);
            }

            if (Application.Current.Properties.ContainsKey("previousTrips"))
            {
                Application.Current.Properties["previousTrips"] = Bank.PreviousTrips;
            }
            else
            {
                Application.Current.Properties.Add("previousTrips", Bank.PreviousTrips);
            }
        }

        /// <summary>
        /// Works only when highlighting is on. It first dims every slot, then lights each best-hand
        /// card by Location ("D" dealer, "P" player, "C" community) and IndexPosition. Positions
        /// outside 0–1 for hole cards or 0–4 for community cards stay dimmed.
        /// </summary>
        private void DrawOutline(Results _results)
        {
            if (ShowHighlighting.StyleId == "show")
            {
                DimAllCards();
                string imageName = "cardHighlight.png";
                foreach (Card eachCard in _results.BestHand)
                {
                    string cardLocation = eachCard.Location;
                    int cardPosition = eachCard.IndexPosition;

                    if (cardLocation == "D")
                    {
                        if (cardPosition == 0)
                        {
                            d1xh.Source = imageName;
                            d1xh.Opacity = 1;
                        }
                        else if (cardPosition == 1)
                        {
                            d2xh.Source = imageName;
                            d2xh.Opacity = 1;
                        }
                    }

                    if (cardLocation == "P")
                    {
                        if (cardPosition == 0)
                        {
                            p1xh.Source = imageName;
                            p1xh.Opacity = 1;
                        }
                        else if (cardPosition == 1)
                        {
                            p2xh.Source = imageName;
                            p2xh.Opacity = 1;
                        }
                    }

                    if (cardLocation == "C")
                    {
                        switch (cardPosition)
                        {
                            case 0:
                                {
                                    c1xh.Source = imageName;
                                    c1xh.Opacity = 1;
                                    break;
                                }
                            case 1:
                                {
                                    c2xh.Source = imageName;
                                    c2xh.Opacity = 1;
                                    break;
                                }
                            case 2:
                                {
                                    c3xh.Source = imageName;
                                    c3xh.Opacity = 1;
                                    break;
                                }
                            case 3:
                                {
                                    c4xh.Source = imageName;
                                    c4xh.Opacity = 1;
                                    break;
                                }
                            case 4:
                                {
                                    c5xh.Source = imageName;
                                    c5xh.Opacity = 1;
                                    break;
                                }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Makes all nine highlight slots visible at 0.3 opacity with the dim image. DrawOutline
        /// then raises only the best-hand slots to full opacity.
        /// </summary>
        private void DimAllCards()
        {
            string imageName = "dimCard.png";
            double opacity = 0.3;
            d1xh.Source = imageName;
            d1xh.IsVisible = true;
            d1xh.Opacity = opacity;
            d2xh.Source = imageName;
            d2xh.IsVisible = true;
            d2xh.Opacity = opacity;

            p1xh.Source = imageName;
            p1xh.IsVisible = true;
            p1xh.Opacity = opacity;
            p2xh.Source = imageName;
            p2xh.IsVisible = true;
            p2xh.Opacity = opacity;

            c1xh.Source = imageName;
            c1xh.IsVisible = true;
            c1xh.Opacity = opacity;
            c2xh.Source = imageName;
            c2xh.IsVisible = true;
            c2xh.Opacity = opacity;
            c3xh.Source = imageName;
            c3xh.IsVisible = true;
            c3xh.Opacity = opacity;
            c4xh.Source = imageName;
            c4xh.IsVisible = true;
            c4xh.Opacity = opacity;
            c5xh.Source = imageName;
            c5xh.IsVisible = true;
            c5xh.Opacity = opacity;
        }

        /// <summary>
        /// Settles one hand into Bank. The win and lose amounts are reset first, so a previous
        /// hand's totals never carry over. Balance only gains here: stakes returned and winnings
        /// are added, while lost stakes are recorded in LoseAmount.
        /// </summary>
        private void BankMath()
        {
            Bank.LoseAmount = 0;
            Bank.WinAmount = 0;

            // The dealer qualifies with any rank scoring 1 or more; a score of 0 does not qualify.
            if (Game.dealerResults.Rank.Score >= 1)
            {
                Game.dealerQualified = true;
            }
            else
            {
                Game.dealerQualified = false;
            }

            switch (Game.Outcome)
            {
                case "Dealer Wins":
                    {
                        Bank.LoseAmount = Bank.Blind + Bank.Play;

                        if (Game.dealerQualified)
                        {
                            Bank.LoseAmount += Bank.Ante;
                        }
                        else
                        {
                            // When the dealer doesn't qualify, the ante goes back to the balance
                            // while blind and play are still lost.
                            Bank.Balance += Bank.Ante;
                        }

                        break;
                    }
                case "Player Wins":
                    {
                        // For example, with ante 10 and play 30 against a qualified dealer,
                        // WinAmount is 10 + 60 + 10 = 80 before bonus payouts.
                        Bank.WinAmount = Bank.Ante + (Bank.Play * 2);
                        if (Game.dealerQualified)
                        {
                            Bank.WinAmount += Bank.Ante;
                        }

                        break;
                    }
                case "Player Folds":
                    {
                        Bank.LoseAmount = Bank.Ante + Bank.Blind + Bank.Play;
                        break;
                    }
                case "Push":
                    {
                        // A push returns every stake to the balance and leaves both amounts at
                        // zero.
                        Bank.Balance += Bank.Ante + Bank.Blind + Bank.Play;
                        Bank.LoseAmount = 0;
                        Bank.WinAmount = 0;
                        break;
                    }
            }

            // Game.GetPayouts adds the side payouts for every outcome, including a fold.
            Bank.WinAmount += Game.GetPayouts(Bank);
            // A trips bet that paid nothing counts as lost.
            if (Bank.TripsPay == 0)
            {
                Bank.LoseAmount += Bank.Trips;
            }
            Bank.Balance += Bank.WinAmount;
        }

        /// <summary>
        /// Returning true marks the back press as handled, so the hardware back button doesn't
        /// close the game page.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            return true;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // The spin button appears only when the balance is under 15 and ads are still on,
            // since the wheel is reached through a rewarded video.
            if (Bank.Balance < 15 && !NoAds)
            {
                SpinButton.IsVisible = true;
            }
            else
            {
                SpinButton.IsVisible = false;
            }
            // Ad events are attached before the video is requested, so the loaded or failed
            // callback has a handler when it arrives.
            SetEvents();
            LoadAdVideo();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Detaching here pairs with SetEvents in OnAppearing. Without it, handlers would pile
            // up on the shared CrossMTAdmob instance across page visits.
            DisableEvents();
        }

        private void ToggleBtn_Clicked(object sender, EventArgs e)
        {
            if (ToggleBtn.StyleId == "ante")
            {
                ToggleBtn.Source = "ToggleTripsBtn.png";
                ToggleBtn.StyleId = "trips";
            }
            else
            {
                ToggleBtn.Source = "ToggleAnteBtn.png";
                ToggleBtn.StyleId = "ante";
            }
        }

        private void ClearBtn_Clicked(object sender, EventArgs e)
        {
            // Twice the ante is refunded to cover ante plus blind, together with trips. For
            // example, ante 25 and trips 5 return 55. Bank.Play is neither refunded nor cleared
            // here.
            float val = (Bank.Ante * 2) + Bank.Trips;
            Bank.Balance += val;

            Bank.Ante = 0;
            Bank.Blind = 0;
            Bank.Trips = 0;
            gResult.Text = "Total Bet:  ";
            clearCount++;
            // On the eighth clear, DevBonus adds 500 and resets the counter.
            if (clearCount == 8) {
                DevBonus();
            }
            // A zero bet is shown as an empty label rather than "0".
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
            if(pTrips.Text == "0")
            {
                pTrips.Text = "";
            }
            // pBank_TextChanged reformats this plain number as currency.
            pBank.Text = Bank.Balance.ToString();
        }

        private void DevBonus()
        {
            Bank.Balance += 500;
            clearCount = 0;
        }

        private void Rate_Clicked(object sender, EventArgs e)
        {
            MessagingCenter.Send(this, "Rate");
        }

        private void hideUiButton_Clicked(object sender, EventArgs e)
        {
            HideUI(true);
        }

        private void unhideUiButton_Clicked(object sender, EventArgs e)
        {
            HideUI(false);
        }

        /// <summary>
        /// Hiding clears the result text. When results text is enabled, it also swaps the main
        /// result labels for their Alt copies, which the PropertyChanged handlers keep in sync.
        /// With results text off, both sets stay hidden either way.
        /// </summary>
        private void HideUI(bool hide)
        {
            hideUiButton.IsVisible = !hide;
            unhideUiButton.IsVisible = hide;
            gridConfigClosed.IsVisible = !hide;
            oddsImage.IsVisible = !hide;

            pResults.Text = "";
            pResultsAlt.Text = "";
            dResults.Text = "";
            dResultsAlt.Text = "";

            if (DetailsButton.StyleId == "details")
            {
                resultsx.IsVisible = !hide;
                gResult.IsVisible = !hide;
                dResults.IsVisible = !hide;
                pResults.IsVisible = !hide;
                resultsAltx.IsVisible = hide;
                gResultAlt.IsVisible = hide;
                dResultsAlt.IsVisible = hide;
                pResultsAlt.IsVisible = hide;
            }
            else
            {
                resultsx.IsVisible = false;
                gResult.IsVisible = false;
                dResults.IsVisible = false;
                pResults.IsVisible = false;
                resultsAltx.IsVisible = false;
                gResultAlt.IsVisible = false;
                dResultsAlt.IsVisible = false;
                pResultsAlt.IsVisible = false;
            }
        }

        private async void AddCreditsButton_Clicked(object sender, EventArgs e)
        {
            // The check is strictly greater than, so a balance of exactly 100,000 can still add
            // 1,000.
            if (Bank.Balance > 100000)
            {
                await DisplayAlert("", "Can only add if balance is under $100,000", "OK");
            }
            else
            {
                Bank.Balance += 1000;
                pBank.Text = Bank.Balance.ToString();
            }
        }

        /// <summary>
        /// Toggles the results text setting in StyleId and shows or hides the main result labels,
        /// which HideUI also reads.
        /// </summary>
        private void DetailsButton_Clicked(object sender, EventArgs e)
        {
            if (DetailsButton.StyleId == "details")
            {
                DetailsButton.StyleId = "no";
                detailsLbl.Text = "Results Text: Off";
                gResult.IsVisible = false;
                dResults.IsVisible = false;
                pResults.IsVisible = false;   
                resultsx.IsVisible = false;
            }
            else
            {
                DetailsButton.StyleId = "details";
                detailsLbl.Text = "Results Text: On";
                gResult.IsVisible = true;
                dResults.IsVisible = true;
                pResults.IsVisible = true;
                resultsx.IsVisible = true;

            }

        }

        /// <summary>
        /// The config panel and the remove-ads button are mutually exclusive, matching
        /// RemoveAds_Clicked. The pay table view is refreshed each time the panel opens.
        /// </summary>
        private void ConfigButton_Clicked(object sender, EventArgs e)
        {
            if (gridConfigOpened.IsVisible)
            {
                gridConfigOpened.IsVisible = false;
                RemoveAds.IsEnabled = true;
            }
            else
            {
                gridConfigOpened.IsVisible = true;
                RemoveAds.IsEnabled = false;
                UpdatePayoutView();
            }

            // The pay table panel always follows the config panel's visibility.
            gridConfigOpenedPayTable.IsVisible = gridConfigOpened.IsVisible;
        }

        /// <summary>
        /// Shows each Game.Trips multiplier as "N:1" for the selected table. A selectedPayout
        /// outside 1–4 leaves the odds image unchanged.
        /// </summary>
        private void UpdatePayoutView()
        {
            payTable.Text = "Pay Table " + selectedPayout.ToString();
            ptrf.Text = Game.Trips.RoyalFlush + ":1";
            ptsf.Text = Game.Trips.StraightFlush + ":1";
            ptquad.Text = Game.Trips.Quads + ":1";
            ptfh.Text = Game.Trips.FullHouse + ":1";
            ptf.Text = Game.Trips.Flush + ":1";
            pts.Text = Game.Trips.Straight + ":1";
            ptthree.Text = Game.Trips.ThreeofK + ":1";

            switch (selectedPayout)
            {
                case 1: oddsImage.Source = "odds.png"; break;
                case 2: oddsImage.Source = "odds2.png"; break;
                case 3: oddsImage.Source = "odds3.png"; break;
                case 4: oddsImage.Source = "odds4.png"; break;
            }
        }

        private void ShowDealerButton_Clicked(object sender, EventArgs e)
        {
            if (ShowDealerButton.StyleId == "show")
            {
                ShowDealerButton.Source = "hideDealer.png";
                ShowDealerButton.StyleId = "hide";
            }
            else
            {
                ShowDealerButton.Source = "showDealer.png";
                ShowDealerButton.StyleId = "show";
            }
        }

        private void ShowHighlighting_Clicked(object sender, EventArgs e)
        {
            if (ShowHighlighting.StyleId == "show")
            {
                ShowHighlighting.Source = "hideHighlight.png";
                ShowHighlighting.StyleId = "hide";
            }
            else
            {
                ShowHighlighting.Source = "showHighlight.png";
                ShowHighlighting.StyleId = "show";
            }
        }

        private void btnRedDog_Clicked(object sender, EventArgs e)
        {
            if (isDebug)
            {
                Navigation.PushModalAsync(new RedDog(this));
            }
        }

        private void bonus3_Clicked(object sender, EventArgs e)
        {
            // StyleId holds the number of stars earned as text. Below "3", a tap only shows the
            // rules; at "3", it starts the bonus game.
            switch (bonus3.StyleId)
            {
                case "0": DisplayBonusRules(); break;
                case "1": DisplayBonusRules(); break;
                case "2": DisplayBonusRules(); break;
                case "3": PlayBonus(); break;
            }
        }

        /// <summary>
        /// Resets the stars and the bonus game count before opening the bonus page, so a new round
        /// of stars starts from zero.
        /// </summary>
        private void PlayBonus()
        {
            bonus3.Source = ImageSource.FromFile("drawable/bonusbase.png");
            bonus3.StyleId = "0";
            starsEarned = 0;
            bonusGameCount = 0;
            Navigation.PushModalAsync(new RedDog(this));
        }

        private void DisplayBonusRules()
        {
            rdRules.IsVisible = true;
            closeBtn.IsVisible = true;
        }

        private void closeBtn_Clicked(object sender, EventArgs e)
        {
            rdRules.IsVisible = false;
            closeBtn.IsVisible = false;
            // Clears the first-time flag both in memory and in the persisted "firstTimeBonus"
            // property.
            isFirstTimeBonus = false;
            if (Application.Current.Properties.ContainsKey("firstTimeBonus"))
            {
                Application.Current.Properties["firstTimeBonus"] = false;
            }
            else
            {
                Application.Current.Properties.Add("firstTimeBonus", false);
            }
        }

        private void BankAnimation_Clicked(object sender, EventArgs e)
        {
            if (ShowBankAnimation.StyleId == "show")
            {
                ShowBankAnimation.StyleId = "hide";
                ShowBankAnimationLbl.Text = "Bank Animation: Off";
            }else{
                ShowBankAnimation.StyleId = "show";
                ShowBankAnimationLbl.Text = "Bank Animation: On";
            }

            // SaveConfig persists every setting at once, not only the animation flag.
            SaveConfig();
        }

        /// <summary>
        /// Every set runs OnPrizeIndexChanged, even when the value doesn't change, so each wheel
        /// result is credited as its own event.
        /// </summary>
        public int PrizeIndex
        {
            get { return prizeIndex; }
            set
            {
                prizeIndex = value;
                OnPrizeIndexChanged();
            }
        }

        /// <summary>
        /// Indexes 0–4 map to 100–500 and are credited only while videoAdRewarded holds. For
        /// example, index 2 adds 300 and then clears the flag. A value of 5 or more is credited as
        /// that raw amount without needing a reward. A negative value credits nothing.
        /// </summary>
        private void OnPrizeIndexChanged()
        {
            // The sound player is replaced before crediting, so a new sound can start without
            // clashing with the old one.
            ResetSound();
            float val = 0;
            if (prizeIndex > -1 && prizeIndex < 5)
            {
                switch (prizeIndex)
                {
                    case 0: val = 100; break;
                    case 1: val += 200; break;
                    case 2: val += 300; break;
                    case 3: val += 400; break;
                    case 4: val += 500; break;
                }

                if (videoAdRewarded)
                {
                    Bank.Balance += val;
                    gResult.Text = "Bonus Rewarded:" + val.ToString();
                    UpdateBankBalance();
                    //one video, one wheel prize
                    videoAdRewarded = false;
                   
                    // "Rewarded" is sent only after a video-backed prize, not for raw amounts.
                    MessagingCenter.Send(this, "Rewarded");
                }
            }
            else if(prizeIndex > -1){
                val = prizeIndex;
                Bank.Balance += val;
                gResult.Text = "Bonus Rewarded:" + val.ToString();
                UpdateBankBalance();
            }
        }

        /// <summary>
        /// The player is stopped and disposed before a new instance replaces it, so only one native
        /// player is held at a time.
        /// </summary>
        private void ResetSound()
        {
            splayer.Stop();
            splayer.Dispose(); 
            splayer = CrossSimpleAudioPlayer.CreateSimpleAudioPlayer();
        }

        /// <summary>
        /// Cycles the table 1→2→3→4→1 by StyleId. Game.Trips is rebuilt from the new table before
        /// the view is refreshed, so the shown multipliers match the payouts used in play.
        /// </summary>
        private void BtnPayout_Clicked(object sender, EventArgs e)
        {
            if (LblPayout.StyleId == "1")
            {
                LblPayout.Text = "Pay Table: 2";
                LblPayout.StyleId = "2";
                selectedPayout = 2;
            }
            else if (LblPayout.StyleId == "2")
            {
                LblPayout.Text = "Pay Table: 3";
                LblPayout.StyleId = "3";
                selectedPayout = 3;
            }
            else if (LblPayout.StyleId == "3")
            {
                LblPayout.Text = "Pay Table: 4";
                LblPayout.StyleId = "4";
                selectedPayout = 4;
            }
            else if (LblPayout.StyleId == "4")
            {
                LblPayout.Text = "Pay Table: 1";
                LblPayout.StyleId = "1";
                selectedPayout = 1;
            }
            SaveConfig();
            Game.Trips = Game.ReturnPayout(selectedPayout);
            UpdatePayoutView();
        }

        /// <summary>
        /// Cycles green → purple → red → green. The background is set even if the StyleId matches
        /// none of these, using the unchanged selectedTableColor.
        /// </summary>
        private void BtnTableColor_Clicked(object sender, EventArgs e)
        {
            if (LblTableColor.StyleId == "green")
            {
                LblTableColor.Text = "Current Color: Purple";
                LblTableColor.StyleId = "purple";
                selectedTableColor = layoutpurple;
            }
            else if (LblTableColor.StyleId == "purple")
            {
                LblTableColor.Text = "Current Color: Red";
                LblTableColor.StyleId = "red";
                selectedTableColor = layoutred;
            }    
            else if(LblTableColor.StyleId == "red")
            {
                LblTableColor.Text = "Current Color: Green";
                LblTableColor.StyleId = "green";
                selectedTableColor = layoutgreen;
            }
            SaveConfig();
            BackgroundImageSource = ImageSource.FromFile("drawable/" + selectedTableColor);
        }

        /// <summary>
        /// Defaults are applied first: pay table 1 and green. Each persisted setting then overrides
        /// them only when its key exists. The card back has no default here, so it keeps whatever
        /// state it had until "cardBack" is found.
        /// </summary>
        private void ConfigThemeInit()
        {

            selectedPayout = 1;
            LblPayout.StyleId = "1";
            LblPayout.Text = "Pay Table: 1";

            selectedTableColor = layoutgreen;
            LblTableColor.StyleId = "green";
            LblTableColor.Text = "Current Color: Green";

            // An unknown stored color leaves green selected, but the background is still applied.
            if (Application.Current.Properties.ContainsKey("layoutColor"))
            {

                string layoutColor = Convert.ToString(Application.Current.Properties["layoutColor"]);
                switch (layoutColor)
                {
                    case "purple":
                        {
                            selectedTableColor = layoutpurple;
                            LblTableColor.StyleId = "purple";
                            LblTableColor.Text = "Current Color: Purple";
                            break;
                        }
                    case "green":
                        {
                            selectedTableColor = layoutgreen;
                            LblTableColor.StyleId = "green";
                            LblTableColor.Text = "Current Color: Green";
                            break;
                        }
                    case "red":
                        {
                            selectedTableColor = layoutred;
                            LblTableColor.StyleId = "red";
                            LblTableColor.Text = "Current Color: Red";
                            break;
                        }
                }
                BackgroundImageSource = ImageSource.FromFile("drawable/" + selectedTableColor);
            }

            if (Application.Current.Properties.ContainsKey("cardBack"))
            {
                string cardBack = Convert.ToString(Application.Current.Properties["cardBack"]);
                switch (cardBack)
                {
                    case "blue":
                        {
                            selectedCardBack = blueback;
                            LblCardBack.StyleId = "blue";
                            LblCardBack.Text = "Current Back: Blue";
                            break;
                        }
                    case "bg":
                        {
                            selectedCardBack = bgback;
                            LblCardBack.StyleId = "bg";
                            LblCardBack.Text = "Current Back: Black and Gold";
                            break;
                        }
                    case "red":
                        {
                            selectedCardBack = redback;
                            LblCardBack.StyleId = "red";
                            LblCardBack.Text = "Current Back: Red";
                            break;
                        }
                    case "rb":
                        {
                            selectedCardBack = rbgback;
                            LblCardBack.StyleId = "rb";
                            LblCardBack.Text = "Current Back: Red and Black";
                            break;
                        }
                }
            }

            if (Application.Current.Properties.ContainsKey("payoutTable"))
            {
                string payTable = Convert.ToString(Application.Current.Properties["payoutTable"]);
                // SaveConfig stores the payout as an int and it is read back through its string
                // form. A stored 3, for example, sets StyleId "3" and rebuilds Game.Trips for
                // table 3.
                selectedPayout = Convert.ToInt32(payTable);
                LblPayout.StyleId = payTable;
                LblPayout.Text = "Pay Table: " + payTable;
                Game.Trips = Game.ReturnPayout(selectedPayout);
                UpdatePayoutView();
            }

            // Any stored value other than "hide" shows the label as On, while StyleId keeps the
            // stored text.
            if (Application.Current.Properties.ContainsKey("bankAnimation"))
            {
                string style = Convert.ToString(Application.Current.Properties["bankAnimation"]);
                 ShowBankAnimation.StyleId = style;
                if(style == "hide")
                {
                    ShowBankAnimationLbl.Text = "Bank Animation: Off";
                }
                else
                {
                    ShowBankAnimationLbl.Text = "Bank Animation: On";
                }
            }
        }

        /// <summary>
        /// Cycles blue → black and gold → red → red and black → blue by StyleId, then persists the
        /// choice.
        /// </summary>
        private void BtnCardBack_Clicked( object sender, EventArgs e)
        {
            if (LblCardBack.StyleId == "blue")
            {
                LblCardBack.Text = "Current Back: Black and Gold";
                LblCardBack.StyleId = "bg";
                selectedCardBack = bgback;
            }
            else if (LblCardBack.StyleId =="bg")
            {
                LblCardBack.Text = "Current Back: Red";
                LblCardBack.StyleId = "red";
                selectedCardBack = redback;
            }else if(LblCardBack.StyleId == "red")
            {
                LblCardBack.Text = "Current Back: Red and Black";
                LblCardBack.StyleId = "rb";
                selectedCardBack = rbgback;
            }
            else if (LblCardBack.StyleId == "rb")
            {
                LblCardBack.Text = "Current Back: Blue";
                LblCardBack.StyleId = "blue";
                selectedCardBack = blueback;
            }
            SaveConfig();
        }

        /// <summary>
        /// Each key is written through the indexer when present and added otherwise, since Add on
        /// an existing key throws. The label StyleIds are saved as they are, which are exactly the
        /// strings ConfigThemeInit switches on.
        /// </summary>
        private void SaveConfig()
        {
            if (Application.Current.Properties.ContainsKey("layoutColor"))
            {
                Application.Current.Properties["layoutColor"] = LblTableColor.StyleId;
            }
            else
            {
                Application.Current.Properties.Add("layoutColor", LblTableColor.StyleId);
            }

            if (Application.Current.Properties.ContainsKey("cardBack"))
            {
                Application.Current.Properties["cardBack"] = LblCardBack.StyleId;
            }
            else
            {
                Application.Current.Properties.Add("cardBack", LblCardBack.StyleId);
            }

            if (Application.Current.Properties.ContainsKey("payoutTable"))
            {
                Application.Current.Properties["payoutTable"] = selectedPayout;
            }
            else
            {
                Application.Current.Properties.Add("payoutTable", selectedPayout);
            }

            if (Application.Current.Properties.ContainsKey("bankAnimation"))
            {
                Application.Current.Properties["bankAnimation"] = ShowBankAnimation.StyleId;
            }
            else
            {
                Application.Current.Properties.Add("bankAnimation", ShowBankAnimation.StyleId);
            }

        }

        /// <summary>
        /// Works out how much was won from the gap between Bank.Balance and the number on pBank.
        /// When the animation is on, it counts the label up in steps of 60 ms, then writes the
        /// exact final balance. If the label can't be parsed, the gap becomes 0 and no count-up
        /// runs.
        /// </summary>
        private async void UpdateBankBalance()
        {
            string bankText = GetpBankTextVal();

            float currentBankText = 0;
            try
            {
                currentBankText = Single.Parse(bankText, System.Globalization.NumberStyles.Currency);

            }
            catch (Exception)
            {
                //the label can't be read back in every phone language: count from the balance, which stays as it is
                currentBankText = Bank.Balance;
                if (!NoAds)
                {
                    SpinButton.IsVisible = true;
                }
            }

            float winAmt = 0;
         
            // A lower or equal balance, as after a loss, gives a win of 0.
            if (Bank.Balance > currentBankText)
            {
                winAmt = Bank.Balance - currentBankText;
            }

            Random winSoundGenerator = new Random();
            // Next(1, 5) excludes the upper bound, so winSound is 1 to 4 and every case below is
            // reachable.
            int winSound = winSoundGenerator.Next(1, 5);
            decimal amt = Convert.ToDecimal(winAmt);
            // The win line is appended only when a hand outcome is set; a bonus credit leaves
            // Outcome empty.
            if (Game.Outcome != "") { gResult.Text += "\nWin: " + amt.ToString("C0"); }

            if (Game.Outcome == "Player Wins" || Bank.TripsPay > 0)
            {
                var delay = 60; 
                int incMultiplier = 1; 
                BetControlsEnabled(false);
                // A win of more than twice the total bet picks the big-win sound; smaller wins get
                // one of four sounds at random.
                if (winAmt > Bank.TotalBet * 2){
                    LoadSound(winMoney);
                }
                else{
                    switch (winSound)
                    {
                        case 1: LoadSound("Audio.old-music-box-1.mp3"); break;
                        case 2: LoadSound(winMoney3); break;
                        case 3: LoadSound(winMoney4); break;
                        case 4: LoadSound(playerWonSound); break;
                    }
                }
               
                if (winAmt < 25)
                {
                    incMultiplier = 1;
                }
                else
                {
                    // Integer division sets the step size. For example, a win of 130 steps by 5
                    // through 26 frames, about 1.6 s. A win of 24 steps by 1 through 24 frames.
                    incMultiplier = (int)Math.Round(winAmt) / 25;
                }

                if (winAmt > 0)
                {
                    PlaySound(splayer, 1);
                }
                if (ShowBankAnimation.StyleId == "show")
                {
                    for (int i = 0; i < winAmt; i += incMultiplier)
                    {
                        // The loop stops before overshooting. For example, with a win of 130 and
                        // steps of 5, the last frame shows +125 and the exact total is written
                        // afterwards.
                        if (i + incMultiplier > winAmt)
                        {
                            break;
                        }
                        else
                        {
                            pBank.Text = Convert.ToString(currentBankText + i);
                            await Task.Delay(delay);
                        }
                    }
                }
                
            }
            BetControlsEnabled(true);
            // The exact balance is always written last, so the label ends correct even when the
            // animation is off, was skipped or stopped short.
            pBank.Text = Convert.ToString(Bank.Balance);
            if (Bank.Balance < 15 && !NoAds)
            {
                SpinButton.IsVisible = true;
            }
        }

        private void InfoButton_Clicked_1(object sender, EventArgs e)
        {
            Navigation.PushModalAsync(new HowToPlay(this));
        }

        /// <summary>
        /// Turns the bank label back into parseable text. An empty label becomes "0", and a label
        /// containing "$" loses its first character, as "$1,250" becomes "1,250".
        /// </summary>
        private string GetpBankTextVal()
        {
            string bankText = pBank.Text;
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
    }
}
