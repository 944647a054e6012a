/*
 * Saved statistics and purchase state. Counts and flags are kept through CustomPlayerPrefs,
 * alongside the diamond membership, whose saved expiry date and last claim date decide the
 * subscription and the daily coins. UpdateDiamondMembershipExpiredDate runs from GameManager.Awake
 * and from Restore. While the store reports ownership, it moves the expiry to a day after now, so
 * once ownership stops being reported, the membership lapses within a day. Restore also reapplies
 * no-ads ownership from the store.
 */
using System;
using EasyMobile;
using UnityEngine;

public class StatisticsManager : Singleton<StatisticsManager>
{
    public const string DiamondMembershipName = "Diamond_membership";

    public int MatchesCount
    {
        get { return CustomPlayerPrefs.GetInt("MatchesCount"); }
        set { CustomPlayerPrefs.SetInt("MatchesCount", value); }
    }

    public int WinsCount
    {
        get { return CustomPlayerPrefs.GetInt("WinsCount"); }
        set { CustomPlayerPrefs.SetInt("WinsCount", value); }
    }

    public int OldWinsCount
    {
        get { return CustomPlayerPrefs.GetInt("OldWinsCount"); }
        set { CustomPlayerPrefs.SetInt("OldWinsCount", value); }
    }

    /// <summary>
    /// Not stored here; it is read from the daily settings' count.
    /// </summary>
    public int DailyGiftsOpened
    {
        get { return Singleton<GameManager>.Instance.Config.ChestAndDailySettings.Daily.OpenedDailyNumber; }
    }

    public bool IsDucksButtonPressed
    {
        get { return CustomPlayerPrefs.GetBool("IsDucksButtonPressed"); }
        set { CustomPlayerPrefs.SetBool("IsDucksButtonPressed", value); }
    }

    public bool IsMultiplayerButtonPressed
    {
        get { return CustomPlayerPrefs.GetBool("IsMultiplayerButtonPressed"); }
        set { CustomPlayerPrefs.SetBool("IsMultiplayerButtonPressed", value); }
    }

    public bool IsTournamentButtonPressed
    {
        get { return CustomPlayerPrefs.GetBool("IsTournamentButtonPressed"); }
        set { CustomPlayerPrefs.SetBool("IsTournamentButtonPressed", value); }
    }

    /// <summary>
    /// IsNoAdsPurchased records the purchase, while AdsRemoved is the flag CanShowAds reads; both
    /// are set together here and in IAPShopItem.
    /// </summary>
    public bool IsNoAdsPurchased
    {
        get { return CustomPlayerPrefs.GetBool("IsNoAdsPurchased"); }
        set { CustomPlayerPrefs.SetBool("IsNoAdsPurchased", value); }
    }

    public bool AdsRemoved
    {
        get { return CustomPlayerPrefs.GetBool("AdsRemoved"); }
        set { CustomPlayerPrefs.SetBool("AdsRemoved", value); }
    }

    public bool IsDiamondMembershipSubscribed
    {
        // With no saved date, the fallback is MinValue, which is never later than now, so the
        // player counts as not subscribed.
        get { return CustomPlayerPrefs.GetDateTime("DiamondMembershipExpiredDate", DateTime.MinValue) > DateTime.Now; }
    }

    /// <summary>
    /// A member's coins wait in the membership reward popup until claimed that day; others have
    /// nothing to claim.
    /// </summary>
    public bool IsClaimCoinsByDiamondMembership
    {
        // True means nothing is left to claim: always for non-members, and for members once the
        // saved claim date equals today. Example: a claim dated yesterday differs from today, so
        // this gives false and a claim is open. Today carries no time of day, just like the date
        // that is saved.
        get { return !IsDiamondMembershipSubscribed || CustomPlayerPrefs.GetDateTime("DiamondMembershipClaimDate", DateTime.MinValue) == DateTime.Today; }
    }

    public void ClaimCoinsByDiamondMembership()
    {
        // This guard keeps repeated clicks on the same day from adding coins.
        if (IsClaimCoinsByDiamondMembership)
            return;
        CustomPlayerPrefs.SetDateTime("DiamondMembershipClaimDate", DateTime.Today);
        Singleton<Player>.Instance.AddGold(Singleton<GameManager>.Instance.Config.GameSettings.DiamondMembershipCoins);
    }

    /// <summary>
    /// While the store reports the subscription owned, the membership runs a day past now.
    /// </summary>
    public void UpdateDiamondMembershipExpiredDate()
    {
        // Writes only while the product is owned; otherwise the saved expiry is left to run out.
        if (InAppPurchasing.IsProductOwned(DiamondMembershipName))
            CustomPlayerPrefs.SetDateTime("DiamondMembershipExpiredDate", DateTime.Now.AddDays(1));
    }

    public void Restore()
    {
        // Only sets the flags and never clears them, so a product the store stops reporting keeps
        // its effect.
        if (InAppPurchasing.IsProductOwned(IAPShopItem.NoAdsName))
        {
            IsNoAdsPurchased = true;
            AdsRemoved = true;
        }
        UpdateDiamondMembershipExpiredDate();
    }
}
