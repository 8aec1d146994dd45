/*
 * Buys the remove-ads item through the in-app billing plugin. It returns true only when the store
 * reports the purchase as Purchased. In that case NoAdsPurchase persists the unlock before the
 * purchase is finalized. Store connection failures and billing errors are shown to the player,
 * other exceptions yield false silently, and the billing connection is closed on every path.
 */
using Plugin.SimpleAudioPlayer;
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace UltimateTexasHoldem
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MainPage : ContentPage
    {
        async Task<bool> MakePurchase()
        {
            var billing = Plugin.InAppBilling.CrossInAppBilling.Current;
            // With a debugger attached, testing mode and the store test product are used together
            // so a debug session never buys the real item.
            if (Debugger.IsAttached)
            {
                billing.InTestingMode = true;
            }

            string iapProd;
            if (Debugger.IsAttached)
            {
                iapProd = "android.test.purchased";
            }
            else
            {
                iapProd = "noads";
            }

            try
            {
                var connected = await billing.ConnectAsync(true);

                if (!connected)
                {
                    await DisplayAlert("Unable to Connect", "Unable to connect to the app store, check your internet connectivity and try again.", "OK");
                    return false;
                }

                var purchase = await Plugin.InAppBilling.CrossInAppBilling.Current.PurchaseAsync(iapProd, Plugin.InAppBilling.ItemType.InAppPurchase);
                // A null purchase result is treated as no purchase, so the caller shows its error
                // alert and the app stays locked.
                if (purchase == null)
                {
                    return false;
                }
                else if (purchase.State == Plugin.InAppBilling.PurchaseState.Purchased)
                {
                    // The unlock is persisted before finalizing. A failing finalize is swallowed
                    // below and still returns true, so the player keeps the unlock they paid for.
                    NoAdsPurchase(true);
                    try
                    {
                        var consumedItem = await Plugin.InAppBilling.CrossInAppBilling.Current.FinalizePurchaseAsync(new string[] { purchase.PurchaseToken });
                    }
                    catch (Exception)
                    {

                    }
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (Plugin.InAppBilling.InAppBillingPurchaseException purchaseEx)
            {
                // Only billing exceptions show their message. Any other exception returns false
                // quietly and leaves PurchaseButton_Clicked to show its generic error.
                await DisplayAlert("Billing Error:", purchaseEx.Message, "OK");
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
    }
}
