/*
 * Runs a one-time bonus wheel as a modal page: a spin press plays the wheel sound, spins the
 * picker by a random offset, flashes the selection lines and then unlocks returning. Returning
 * writes the selected slot index into the main page's PrizeIndex and pops the modal. The return
 * button's opacity serves as the "spin finished" flag, and both exit routes check it.
 */
using Plugin.SimpleAudioPlayer;
using System;
using System.Linq;
using System.IO;
using System.Reflection;
using System.Threading.Tasks;
using Valvonix.WheelPickerForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Collections.Generic;
using Random = System.Random;


namespace UltimateTexasHoldem
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BonusPage : ContentPage
    {
        MainPage mainPage;

        public IntegerList integerList = new IntegerList();

        public const string spinSound = "Audio.wheel-spin.wav";
        ISimpleAudioPlayer bsplayer = CrossSimpleAudioPlayer.Current;

        public BonusPage(MainPage m)
        {
            mainPage = m;
            InitializeComponent();

            // The shared Current player is stopped and disposed, then replaced by a page-owned
            // player preloaded with the spin sound.
            bsplayer.Stop();
            bsplayer.Dispose();
            bsplayer = CrossSimpleAudioPlayer.CreateSimpleAudioPlayer();
            bsplayer.Load(GetStreamFromFile(spinSound));

            BindingContext = new BonusPageModel();
        }

        private async void ButtonSpin_OnClicked(object sender, EventArgs e)
        {
            bsplayer.Play();
            // Neither control is re-enabled on this page, so only one spin is possible.
            spinBtn.IsEnabled = false;
            SlotPicker.IsEnabled = false;
            // The index is in [0, item count of the first column), offset by 100; for example,
            // index 5 spins by -105.
            var randomIndex = new Random().Next(0, SlotPicker.ItemsSourceMulti[0].Count());
            var randomWheelRotation = 100 + randomIndex;
            SlotPicker.Spin(-randomWheelRotation, 0);
            // Waits out the spin, then flashes the lines white and blue over about 1.5 seconds.
            await Task.Delay(4500);

            SlotPicker.SelectionLinesColor = Color.White;
            await Task.Delay(500);
            SlotPicker.SelectionLinesColor = Color.Blue;
            await Task.Delay(500);
            SlotPicker.SelectionLinesColor = Color.White;
            await Task.Delay(500);
            SlotPicker.SelectionLinesColor = Color.Blue;

            AllowGoBack();
        }

        protected void AllowGoBack()
        {
            btnReturn.Opacity = 1;
        }

        protected override bool OnBackButtonPressed()
        {
            GoBackToGame();
            // Returning true swallows the hardware back press, so leaving happens only after the
            // spin finishes.
            return true;
        }

        private Stream GetStreamFromFile(string fileName)
        {
            Assembly assembly = typeof(App).GetTypeInfo().Assembly;
            // Embedded resources are named by namespace plus dotted path, such as
            // "UltimateTexasHoldem.Audio.wheel-spin.wav".
            return assembly.GetManifestResourceStream("UltimateTexasHoldem." + fileName);
        }

        void btnReturn_Clicked(object sender, EventArgs e)
        {
            GoBackToGame();
        }

        void GoBackToGame()
        {
            //the prize is the wheel's only once it has been spun and has stopped
            if (btnReturn.Opacity < 1)
                return;
            bsplayer.Dispose();
            // Only the first column's selection is reported as the prize.
            mainPage.PrizeIndex = SlotPicker.SelectedItemsIndex[0];
            Navigation.PopModalAsync();
        }
    }

    internal class BonusPageModel
    {        
        public BonusModel Slot { get; } = new BonusModel();
    }
        
    public class CustomItemModel
    {
        public string ImageRef { get; set; }
        public string PrizeType { get; set; }
        public float PrizeAmount { get; set; }
    }
}
