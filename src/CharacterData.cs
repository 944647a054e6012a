/*
 * Asset describing one playable character: its shop and unlock rules, prefab, weapons, sounds and
 * effects. Per-player progress (invites, shares, ads watched, ownership) lives in
 * CustomPlayerPrefs under keys built from Name plus a suffix, so Name must be unique and must not
 * change. Ownership also counts an active diamond membership for subscription characters. Restore
 * reapplies ownership from store purchases.
 */
using UnityEngine;
using EasyMobile;

/// <summary>
/// Default is 0, so a new asset is gold-priced; the other values number from 1 upward.
/// </summary>
public enum CharacterOpenType
{
    ChestOnly = 1,
    DailyOnly,
    MoneyOnly,
    Subscription,
    Default = 0,
}

[CreateAssetMenu]
public class CharacterData : ScriptableObject
{
    public string ProductName
    {
        get
        {
            return Name;
        }
    }

    public string MoneyValue
    {
        get
        {
            // Name also serves as the in-app product name, here for the price text and in Restore
            // for ownership.
            return GameManager.GetProductLocalizedString(Name);
        }
    }

    public int FriendsInvited
    {
	    // The key is Name plus FB, so a character named Ninja stores this count under NinjaFB.
	    set { CustomPlayerPrefs.SetInt(Name + "FB", value); }
	    get { return CustomPlayerPrefs.GetInt(Name + "FB"); }
    }

    public int Shares
    {
	    set { CustomPlayerPrefs.SetInt(Name + "Shares", value); }
	    get { return CustomPlayerPrefs.GetInt(Name + "Shares"); }
    }

    public int AdsWatched
    {
	    set { CustomPlayerPrefs.SetInt(Name + "Ads", value); }
	    get { return CustomPlayerPrefs.GetInt(Name + "Ads"); }
    }

    public bool Opened
    {
	    set { CustomPlayerPrefs.SetBool(Name + "Bought", value); }
	    get
	    {
			var opened = CustomPlayerPrefs.GetBool(Name + "Bought");

		    // A subscription character that was never bought outright follows the membership, so
		    // it locks again once IsDiamondMembershipSubscribed turns false; the stored flag stays
		    // as it is.
		    if (!opened && OpenType == CharacterOpenType.Subscription)
			    return Singleton<StatisticsManager>.Instance.IsDiamondMembershipSubscribed;

		    return opened;
	    }
    }

    /// <summary>
    /// Only ever sets Opened to true; a product that isn't owned leaves the stored flag unchanged.
    /// </summary>
    public void Restore()
    {
	    if (InAppPurchasing.IsProductOwned(Name))
		    Opened = true;
    }

    [Space(10f)]
    public string Name;
    public bool Enabled;
    public string Group;
    public string Title;
    public Sprite Icon;
    public Sprite GameIcon;
    [Multiline]
    public string Description;
    public int GoldValue;
    public CharacterOpenType OpenType;
    public int OpenTypeValue;
    [Space(10f)]
    public GameObject CharacterPrefab;
    public WeaponData WeaponData;
    public WeaponData FatalityWeaponData;
    [Space(10f)]
    public AudioClip[] GreetingSound;
    public AudioClip[] Greeting2Sound;
    public AudioClip[] ThrowSound;
    public AudioClip[] HurtSound;
    public AudioClip[] DeathSound;
    public AudioClip[] AimSound;
    [Space(10f)]
    public GameObject StickEffect;
    public GameObject HitEffect;
    public bool CanBeBoughtWithMoney = true;
    [Space(10f)]
    public int Health = 100;

    public bool IsOpenBySubscription()
    {
        return OpenType == CharacterOpenType.Subscription;
    }

    public bool CanBeBoughtWithGold()
    {
        // Only Default-type characters can be bought with gold, and only when gold is at least
        // GoldValue: with 300 gold a 300-gold character qualifies, while a 301-gold one does not.
        return OpenType == CharacterOpenType.Default && (Singleton<Player>.Instance.Gold >= GoldValue);
    }

    public string OpenTypeAsString()
    {
        switch (OpenType)
        {
            case CharacterOpenType.ChestOnly:
                return "Only in chests".Localized();
            case CharacterOpenType.DailyOnly:
                return "Only in daily".Localized();
            case CharacterOpenType.MoneyOnly:
                return "Only for money".Localized();
            case CharacterOpenType.Subscription:
                return "Subscription".Localized();
            default:
                // Default, and any value not listed above, shows the plain gold price, such as
                // 250.
                return string.Format("{0}", GoldValue);
        }
    }
}
