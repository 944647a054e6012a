// Stand-in for EasyMobile's advertising and game services: an ad is printed as shown and completes
// at once; the leaderboard is printed.
using System;
using UnityEngine;

namespace EasyMobile
{
    public enum AdLocation { Default, Startup, HomeScreen, MainMenu, GameScreen, LevelComplete, Settings, ItemStore }

    public static class Advertising
    {
        public static event Action<AdLocation> InterstitialAdCompleted = l => { };
        public static event Action<AdLocation> RewardedAdCompleted = l => { };

        public static void ShowInterstitialAd(AdLocation location)
        {
            Debug.Log("Ad: interstitial shown at " + location);
            InterstitialAdCompleted(location);
        }

        public static void ShowRewardedAd(AdLocation location)
        {
            Debug.Log("Ad: rewarded video shown at " + location);
            RewardedAdCompleted(location);
        }

        public static void DestroyBannerAd()
        {
        }
    }

    public static class GameServices
    {
        public static void ShowLeaderboardUI(string leaderboardName) => Debug.Log("Leaderboard: " + leaderboardName);
    }
}
