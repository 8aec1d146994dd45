/*
 * Sets MainPage as the root page, then loads an embedded audio resource named by Theme's music
 * field, loops it and starts it. It then wires MainPage's "Mute" and "Unmute" messages to stop and
 * restart that same player.
 */
using System.Reflection;
using Plugin.SimpleAudioPlayer;
using Xamarin.Forms;
using static UltimateTexasHoldem.Theme;

namespace UltimateTexasHoldem
{
    public class App : Application
    {
        // The background music, looped; MainPage's music switch stops and starts it.
        private readonly ISimpleAudioPlayer musicPlayer = CrossSimpleAudioPlayer.CreateSimpleAudioPlayer();

        public App()
        {
            MainPage = new MainPage();

            // The resource name is the "UltimateTexasHoldem." prefix plus the music value, so that
            // value must match an embedded file name exactly.
            musicPlayer.Load(typeof(App).GetTypeInfo().Assembly.GetManifestResourceStream("UltimateTexasHoldem." + music));
            musicPlayer.Loop = true;
            musicPlayer.Play();

            MessagingCenter.Subscribe<MainPage>(this, "Mute", sender => musicPlayer.Stop());
            MessagingCenter.Subscribe<MainPage>(this, "Unmute", sender => musicPlayer.Play());
        }
    }
}
