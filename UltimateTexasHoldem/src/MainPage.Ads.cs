/*
 * Handles the remove-ads purchase and ad display for the main page, plus formatting of the bank
 * label and mirroring of result labels. The purchase flow goes through MakePurchase and
 * WasItemPurchased, and ends in NoAdsPurchase, which persists a "noAdsLive" string in
 * Application.Current.Properties and sets NoAds. NoAds then gates interstitials, the spin button
 * and the wheel prize. Ad event handlers are attached once by SetEvents from OnAppearing and
 * detached by DisableEvents from OnDisappearing. The shared _shouldSetAdEvents flag keeps that
 * pairing from subscribing twice.
 */
using MarcTron.Plugin;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics;
using UltimateTexasHoldem;
using Xamarin.Forms;
using MarcTron.Plugin.CustomEventArgs;
using SimpleAudioPlayer = Plugin.SimpleAudioPlayer;
using System.Threading.Tasks;

using Xamarin.Essentials;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
using Plugin.InAppBilling;

namespace UltimateTexasHoldem
{
    public partial class MainPage : ContentPage
    {
        /// <summary>
        /// Other code writes raw numbers into pBank.Text, such as Bank.Balance.ToString(), and
        /// relies on this handler to reformat them. A hundred thousand or more switches to a tiny
        /// font scaled by 1.75 so that six or more digits still fit.
        /// </summary>
        private void pBank_TextChanged(object sender, EventArgs e)
        {
            //adds a dollar sign with custom formatting and scales the label if above 5 digits
            if (!pBank.Text.Contains("$"))
            {
                // Parentheses are masked out of the currency style so a value like "(5)" fails to
                // parse rather than becoming a negative amount.
                var val = decimal.Parse(pBank.Text, System.Globalization.NumberStyles.Currency & ~System.Globalization.NumberStyles.AllowParentheses);

                // Setting Text raises this handler again. When the "C0" text contains "$", as
                // "123456" becoming "$123,456" does, the nested call falls through the check and
                // does nothing.
                pBank.Text = val.ToString("C0");

                if(val > 99999)
                {
                    pBank.FontSize =  Device.GetNamedSize(NamedSize.Micro, typeof(Label));
                    pBank.Scale = 1.75;
                    return;
                }
                pBank.FontSize = Device.GetNamedSize(NamedSize.Subtitle, typeof(Label));
                pBank.Scale = 1;
                return;
            }
        }

        /// <summary>
        /// These handlers keep each Alt label an exact copy of its main label. That lets HideUI
        /// show the Alt set while the main set is hidden without losing the text.
        /// </summary>
        private void gResult_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            //Copies the game result to the label shown in the ui
            gResultAlt.Text = gResult.Text;
        }
        private void dResults_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            //Populates the ui result label for the results
            dResultsAlt.Text = dResults.Text;
        }
        private void pResults_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            //Same as above

            pResultsAlt.Text = pResults.Text;
        }
        private void resultsx_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
        }

        //Enables or disables buttons while purchase is being determined
        void BetControlsEnabled(bool enabled)
        {
            // UpdateBankBalance also calls this during the bank count-up animation, so bets and
            // dealing stay locked until the final balance is shown.
            ClearBtn.IsEnabled = enabled;
            Up5.IsEnabled = enabled;
            Up25.IsEnabled = enabled;
            Up100.IsEnabled = enabled;

            RepeatButton.IsEnabled = enabled;
            DealButton.IsEnabled = enabled;
            SpinButton.IsEnabled = enabled;
            CheckButton.IsEnabled = enabled;
            Bet1xButton.IsEnabled = enabled;
            Bet2xButton.IsEnabled = enabled;
            Bet3xButton.IsEnabled = enabled;
            Bet4xButton.IsEnabled = enabled;

            FoldButton.IsEnabled = enabled;
        }


        /// <summary>
        /// Bet controls are disabled for the whole await so no hand can start while the store
        /// dialog is open. They are re-enabled whether the purchase succeeded or failed. When
        /// devMode is set and the local testing flag is true, the same store flow runs. The last
        /// branch grants the unlock locally without contacting the store.
        /// </summary>
        private async void PurchaseButton_Clicked(object sender, EventArgs e)
        {
            bool testing = true;

            if (!devMode)
            {
                BetControlsEnabled(false);

                if (await MakePurchase())
                {
                    await DisplayAlert("Unlocked", "Ads have been removed!", "OK");
                    Unlock();
                }
                else
                {
                    await DisplayAlert("Issue", "There was an error with the purchase.", "OK");
                }

                BetControlsEnabled(true);
            }
            else if (testing)
            {
                BetControlsEnabled(false);

                if (await MakePurchase())
                {
                    await DisplayAlert("Unlocked", "Ads have been removed!", "OK");
                    Unlock();
                }
                else
                {
                    await DisplayAlert("Issue", "There was an error with the purchase.", "OK");
                }

                BetControlsEnabled(true);
            }
            else
            {
                NoAdsPurchase(true);
                Unlock();
                await DisplayAlert("Unlocked", "Ads have been removed!", "OK");
            }
        }

        /// <summary>
        /// The store is queried on every tap before the panel is toggled. A previous purchase is
        /// therefore restored and unlocked here instead of offering the purchase again.
        /// </summary>
        async void RemoveAds_Clicked(object sender, EventArgs e)
        {
            //Calls for determination and determines how to lock/unlock

            NoAds = await WasItemPurchased();


            if (NoAds)
            {
                NoAdsPurchase(true);
                await DisplayAlert("Previously Purchased", "Ads have been removed!", "OK");
                Unlock();
                return;
            }

            //Opens or closes the remove ads panel and enables or disables the config button accordingly
            if (gridNoAdsOpened.IsVisible == true)
            {
                // The config button is disabled while this panel is open, mirroring
                // ConfigButton_Clicked, which disables RemoveAds while the config panel is open.
                // As a result, only one of the two panels opens at a time.
                gridNoAdsOpened.IsVisible = false;
                ConfigButton.IsEnabled = true;
            }
            else
            {
                ConfigButton.IsEnabled = false; 
                gridNoAdsOpened.IsVisible = true;
            }
        }

        /// <summary>
        /// Reads the persisted "noAdsLive" string into NoAds, creating it as "false" on first run.
        /// A debug build then forces NoAds back to false so ads still show. When TestResetPurchase
        /// is set, this method buys and consumes the store test product so the test purchase can be
        /// made again.
        /// </summary>
        protected virtual async void NoAdsPurchaseInit()
        {
            //Sets the initial state to false if this doesn't exist, setting the properties with defaults

            if (Application.Current.Properties.ContainsKey("noAdsLive"))
                NoAds = Convert.ToBoolean(Application.Current.Properties["noAdsLive"]);
            else
            {
                // The value is stored as the string "false", matching the lowercase strings
                // NoAdsPurchase writes, so Convert.ToBoolean reads either form back.
                Application.Current.Properties.Add("noAdsLive", "false");
                NoAds = false;
            }

            if (isDebug)
                NoAds = false;


            if (TestResetPurchase)
            {
                NoAds = false;

                IInAppBilling billing = CrossInAppBilling.Current;

                var connected = await CrossInAppBilling.Current.ConnectAsync();

                if (connected)
                {
                    var purchase = await billing.PurchaseAsync("android.test.purchase", ItemType.InAppPurchase);

                    if (purchase != null)
                    {
                        if (await CrossInAppBilling.Current.ConsumePurchaseAsync(purchase.ProductId, purchase.PurchaseToken))
                        {
                            //successfully removed ads
                            Application.Current.Properties.Remove("noAds");
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Only a true argument has an effect; passing false leaves both the stored property and
        /// NoAds unchanged. The stored text is "true" after ToLower, which Convert.ToBoolean
        /// accepts on the next NoAdsPurchaseInit.
        /// </summary>
        protected virtual void NoAdsPurchase(bool b)
        {
            //This changes the value to on

            if(b == true)
            {
                if (Application.Current.Properties.ContainsKey("noAdsLive"))
                    Application.Current.Properties["noAdsLive"] = Convert.ToString(b).ToLower();
                else
                    Application.Current.Properties.Add("noAdsLive", "true");

                NoAds = Convert.ToBoolean(true.ToString());
            }
        }


        /// <summary>
        /// Returns true when the store connects and the purchase list can be fetched, without
        /// inspecting what was bought. Any exception yields false, and the finally block
        /// disconnects on every path, including the early returns.
        /// </summary>
        public async Task<bool> CheckPurchase()
        {
            var billing = CrossInAppBilling.Current;

            try
            {
                var connected = await billing.ConnectAsync();

                if (!connected)
                    return false;

                //check purchases
                var purchases = await billing.GetPurchasesAsync(ItemType.InAppPurchase);

                if (!connected)
                    return false;

                return true;
            }
            catch (InAppBillingPurchaseException)
            {
                return false;
            }
            catch (Exception)
            {
                return false;
            }
            finally
            {
                await billing.DisconnectAsync();
            }
        }

        /// <summary>
        /// Returns true only when the store lists an in-app purchase whose ProductId equals the
        /// expected item. That item is the store's test product while a debugger is attached, and
        /// "noads" otherwise.
        /// </summary>
        public async Task<bool> WasItemPurchased()
        {
            string purchaseItem;
            var billing = CrossInAppBilling.Current;

            //Specific to emulator check for testing

            if (Debugger.IsAttached)
            {
                // Testing mode is switched on together with the test product id, so a debug
                // session checks the test purchase rather than the real one.
                billing.InTestingMode = true;
                purchaseItem = "android.test.purchased";
            }
            else
            {
                purchaseItem = "noads";
            }

            try
            {
                var connected = await billing.ConnectAsync();

                if (!connected)
                    return false;

                // A null purchase list makes purchases?.Any(...) null, and null == true is false,
                // so a missing list counts as not purchased.
                var purchases = await billing.GetPurchasesAsync(ItemType.InAppPurchase);

                //Signficance here is that this looks for a selected in app purchase, in the event there are more than one in the future
                if (purchases?.Any(p => p.ProductId == purchaseItem) == true)
                    return true;            // if found return true

                return false;
            }
            catch (InAppBillingPurchaseException)
            {
                return false;
            }
            catch (Exception)
            {
                return false;
            }
            finally
            {
                await billing.DisconnectAsync();
            }
        }
        //-----------------------------------------

        //==================ADS===============
        void LoadInterstitial()
        {
            #region Endgame Interstitial

            // The interstitial is loaded when gameCount reaches the threshold and shown on a later
            // call once it has loaded. For example, with the threshold at 6, the call at 6 starts
            // loading and the call at 7 shows the ad and resets gameCount to 0. If the ad is still
            // loading, the show is retried on each following call.
            int GameCountThreshhold = 6;

            if (isDebug)
                GameCountThreshhold = 2;

            if (!NoAds)
            {
                if (gameCount == GameCountThreshhold)
                {
                    CrossMTAdmob.Current.LoadInterstitial("ca-app-pub-0000000000000000/0000000000");
                }

                if (gameCount > GameCountThreshhold)
                {
                    if (CrossMTAdmob.Current.IsInterstitialLoaded())
                    {
                        gameCount = 0;
                        CrossMTAdmob.Current.ShowInterstitial();
                        return;
                    }
                }
            }

            #endregion
        }

        //Set properties happens once to set ad events
        void SetEvents()
        {
            // The guard prevents double subscription when OnAppearing runs repeatedly. Without it,
            // each reward event would fire its handler more than once.
            if (_shouldSetAdEvents == true)
            {
                _shouldSetAdEvents = false;

                CrossMTAdmob.Current.OnRewarded += Current_OnRewarded;
                CrossMTAdmob.Current.OnRewardedVideoAdFailedToLoad += Current_OnRewardedVideoAdFailedToLoad;
                CrossMTAdmob.Current.OnRewardedVideoAdLoaded += Current_OnRewardedVideoAdLoaded;
            }
        }



        void LoadAdVideo()
        {
            #region Video Ad

            // An already loaded rewarded video is kept, so repeated OnAppearing calls don't
            // request another one.
            if (CrossMTAdmob.Current.IsRewardedVideoLoaded()) { }
            else
            {
                var current = Connectivity.NetworkAccess;

                // When the test device id is registered, the first ad unit is loaded without
                // checking connectivity. Otherwise the other unit is requested only when
                // Connectivity reports internet access.
                if (CrossMTAdmob.Current.TestDevices.Contains("TEST_DEVICE_ID"))
                {
                    CrossMTAdmob.Current.LoadRewardedVideo("ca-app-pub-3940256099942544/5224354917");
                }
                else
                {
                    if (current == NetworkAccess.Internet)
                    {
                        CrossMTAdmob.Current.LoadRewardedVideo("ca-app-pub-0000000000000000/0000000000");
                    }
                }

            }
            #endregion
        }

        /// <summary>
        /// videoAdRewarded is the one-shot token that OnPrizeIndexChanged spends to credit a wheel
        /// prize of index 0 to 4.
        /// </summary>
        void Current_OnRewarded(object sender, MTEventArgs e)
        {
            //Marks the reward as received and pushes the bonus page on screen
            videoAdRewarded = true;
            videoAdIsLoaded = false;

            Navigation.PushModalAsync(new BonusPage(this));
        }

        void Current_OnRewardedVideoAdFailedToLoad(object sender, MTEventArgs e)
        {
            videoAdIsLoaded = false;
        }

        void Current_OnRewardedVideoAdLoaded(object sender, EventArgs e)
        {
            videoAdIsLoaded = true;
        }

        /// <summary>
        /// Resetting the flag lets the next OnAppearing re-attach the handlers through SetEvents
        /// after the page returns.
        /// </summary>
        private void DisableEvents()
        {
            //Unhooks the ad events so they can be set again
            _shouldSetAdEvents = true;

            CrossMTAdmob.Current.OnRewardedVideoAdLoaded -= Current_OnRewardedVideoAdLoaded;
            CrossMTAdmob.Current.OnRewardedVideoAdFailedToLoad -= Current_OnRewardedVideoAdFailedToLoad;
            CrossMTAdmob.Current.OnRewarded -= Current_OnRewarded;
        }
    }
}
