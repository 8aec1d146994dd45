/*
 * Starts the Android host for the shared Forms app. It registers the wheel picker renderer and
 * initializes that library and Forms before loading App. It also subscribes to the "Rate" message
 * so that a MainPage request opens the store listing through Device.OpenUri.
 */
using System;
using Android.App;
using Android.OS;
using Valvonix.WheelPickerForms;
using Valvonix.WheelPickerForms.Droid;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(WheelPicker), typeof(WheelPickerRenderer))]

namespace UltimateTexasHoldem.Droid
{
    [Activity(Label = "Ultimate Texas Holdem", MainLauncher = true)]
    public class MainActivity : FormsAppCompatActivity
    {
        private const string storePage = "market://details?id=com.companyname.ultimatetexasholdem";

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            WheelPickerRenderer.InitializeForms();
            Forms.Init(this, savedInstanceState);

            // The subscription is made before LoadApplication, so the handler is in place before
            // MainPage exists and can send "Rate".
            MessagingCenter.Subscribe<MainPage>(this, "Rate", sender => Device.OpenUri(new Uri(storePage)));

            LoadApplication(new App());
        }
    }
}
