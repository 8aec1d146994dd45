using System;
using System.Collections.Generic;
using System.IO;
using UltimateTexasHoldem;
using UltimateTexasHoldem.Droid;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace UltimateTexasHoldem.Tests
{
    // Starts the app as the launcher does, on the stand-in phone, with a data folder of its own.
    internal sealed class TestPhone : IDisposable
    {
        public readonly StringWriter Output = new StringWriter();
        public readonly string DataDirectory;
        public readonly Phone Phone;
        private readonly bool ownsDirectory;

        public TestPhone(string dataDirectory = null)
        {
            ownsDirectory = dataDirectory == null;
            DataDirectory = dataDirectory ?? NewDataDirectory();
            // Each start is a fresh process on a phone: a rewarded video that an earlier test's app loaded is used up.
            MarcTron.Plugin.CrossMTAdmob.Current.ShowRewardedVideo();
            Phone = new Phone(Output, DataDirectory);
            Phone.Launch(typeof(MainActivity).Assembly);
        }

        public static string NewDataDirectory() => Path.Combine(Path.GetTempPath(), "uth-tests", Guid.NewGuid().ToString("N"));

        public MainPage Main => (MainPage)Phone.Application.MainPage;

        public void Run(params string[] lines)
        {
            foreach (var line in lines)
                Phone.Run(line);
        }

        public T Get<T>(Func<MainPage, T> read) => Phone.Invoke(() => read(Main));

        public Page Top => Phone.Invoke(() => Phone.Top);

        // Deals the next round's cards: the player's, the dealer's and the five community cards in turn.
        public void Rig(string player, string dealer, string community) => Phone.Invoke(() =>
        {
            Main.Game.playersHand = DeckHelperTests.Cards("P", player);
            Main.Game.dealerHand = DeckHelperTests.Cards("D", dealer);
            Main.Game.cardQueue = new Queue<DeckHelper.Card>(DeckHelperTests.Cards("C", community));
        });

        public void Dispose()
        {
            Phone.Quit();
            if (ownsDirectory && Directory.Exists(DataDirectory))
                Directory.Delete(DataDirectory, true);
        }
    }
}
