/*
 * Shows ads through EasyMobile's Advertising and reports each one to analytics. A rewarded ad
 * stores its callback, and the handler set up in the static constructor runs it with true when the
 * ad completes.
 */
using System;
using EasyMobile;
using UnityEngine;

public static class GameAdManager
{
    private static Action<bool> _rewardCallback;

    static GameAdManager()
    {
        Advertising.RewardedAdCompleted += location =>
        {
            // The callback is taken and cleared before it runs, so a second completion does
            // nothing and the callback can start another rewarded ad.
            var callback = _rewardCallback;
            _rewardCallback = null;
            if (callback != null)
                callback(true);
        };
    }

    public static void RemoveBanner()
    {
        Advertising.DestroyBannerAd();
    }

    public static void UnmuteGame()
    {
        Singleton<GameManager>.Instance.UpdateAudioMixer();
    }

    /// <summary>
    /// Shows nothing once ads are removed; the callback runs either way.
    /// </summary>
    public static void ShowInterstitial(Action callback, AdLocation location, string place = "")
    {
        if (Singleton<GameManager>.Instance.CanShowAds())
        {
            Singleton<AnalyticsManager>.Instance.AdShowEvent("interstitial", place);
            Advertising.ShowInterstitialAd(location);
            // The audio mixer is refreshed after the ad is shown.
            UnmuteGame();
        }
        if (callback != null)
            callback();
    }

    public static void ShowVideoForReward(Action<bool> callback, AdLocation location, string place)
    {
        // A newer request replaces a callback that has not run yet.
        _rewardCallback = callback;
        Singleton<AnalyticsManager>.Instance.AdShowEvent("rewarded", place);
        Advertising.ShowRewardedAd(location);
        UnmuteGame();
    }
}
