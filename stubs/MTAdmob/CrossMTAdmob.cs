// Stand-in for MarcTron.Plugin (the MarcTron.Admob ad service, not served here): only the members the game calls.
// Loading an ad loads it at once and raises its loaded event; showing a loaded rewarded video rewards.
using System;
using System.Collections.Generic;
using MarcTron.Plugin.CustomEventArgs;

namespace MarcTron.Plugin.CustomEventArgs
{
	public class MTEventArgs : EventArgs
	{
	}
}

namespace MarcTron.Plugin
{
	public interface IMTAdmob
	{
		List<string> TestDevices { get; set; }
		event EventHandler<MTEventArgs> OnRewarded;
		event EventHandler OnRewardedVideoAdLoaded;
		event EventHandler<MTEventArgs> OnRewardedVideoAdFailedToLoad;
		void LoadRewardedVideo(string adUnit);
		bool IsRewardedVideoLoaded();
		void ShowRewardedVideo();
		void LoadInterstitial(string adUnit);
		bool IsInterstitialLoaded();
		void ShowInterstitial();
	}

	public static class CrossMTAdmob
	{
		public static IMTAdmob Current { get; } = new InstantAds();
	}

	internal class InstantAds : IMTAdmob
	{
		private bool rewardedVideoLoaded;
		private bool interstitialLoaded;

		public List<string> TestDevices { get; set; } = new List<string>();
		public event EventHandler<MTEventArgs> OnRewarded;
		public event EventHandler OnRewardedVideoAdLoaded;
		public event EventHandler<MTEventArgs> OnRewardedVideoAdFailedToLoad;

		/// <summary>
		/// Raises the loaded or failed event before returning, where the plugin loads the ad over
		/// the network and raises it later.
		/// </summary>
		public void LoadRewardedVideo(string adUnit)
		{
			if (string.IsNullOrEmpty(adUnit))
			{
				OnRewardedVideoAdFailedToLoad?.Invoke(this, new MTEventArgs());
				return;
			}
			rewardedVideoLoaded = true;
			OnRewardedVideoAdLoaded?.Invoke(this, EventArgs.Empty);
		}

		public bool IsRewardedVideoLoaded() => rewardedVideoLoaded;

		public void ShowRewardedVideo()
		{
			if (!rewardedVideoLoaded)
				return;
			rewardedVideoLoaded = false;
			OnRewarded?.Invoke(this, new MTEventArgs());
		}

		public void LoadInterstitial(string adUnit) => interstitialLoaded = !string.IsNullOrEmpty(adUnit);

		public bool IsInterstitialLoaded() => interstitialLoaded;

		/// <summary>
		/// Shows nothing and raises no event, only clearing the flag, where the plugin shows a
		/// full-screen ad.
		/// </summary>
		public void ShowInterstitial() => interstitialLoaded = false;
	}
}
