using System;
using System.IO;
using UltimateTexasHoldem;
using UltimateTexasHoldem.Droid;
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

        public TestPhone(string dataDirectory = null)
        {
            DataDirectory = dataDirectory ?? Path.Combine(Path.GetTempPath(), "uth-tests", Guid.NewGuid().ToString("N"));
            Phone = new Phone(Output, DataDirectory);
            Phone.Launch(typeof(MainActivity).Assembly);
        }

        public MainPage Main => (MainPage)Phone.Application.MainPage;

        public void Run(params string[] lines)
        {
            foreach (var line in lines)
                Phone.Run(line);
        }

        public T Get<T>(Func<MainPage, T> read) => Phone.Invoke(() => read(Main));

        public void Dispose() => Phone.Quit();
    }
}
