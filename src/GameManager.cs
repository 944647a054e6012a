/*
 * Game-wide hub for config, settings and popups. Awake loads the GameConfig and PlayerRewards
 * assets from Resources and refreshes the membership expiry, and the rest of the class reads that
 * config for matches, ads, chests and characters. Player settings are not cached: they are read
 * and written through CustomPlayerPrefs on every access. Every popup is a new child object of this
 * manager with a Button that destroys it when clicked. Message popups are also kept in a list, so
 * CloseMessages can remove them all at once. The VIP, rating, tutorial and notification paths also
 * report to AnalyticsManager.
 */
using System;
using System.Collections.Generic;
using EasyMobile;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameManager : Singleton<GameManager>
{
    public const string TenjinApiKey = "API_KEY";

    public GameConfig Config;
    public PlayerRewards PlayerRewards;
    public BattleTypeEnum SelectedGameType;
    public bool FirstRun = true;

    /// <summary>
    /// Holds every popup ShowMessage made, including ones a click has since destroyed, until
    /// CloseMessages empties the list.
    /// </summary>
    private readonly List<GameObject> _messages = new List<GameObject>();

    /// <summary>
    /// Config must be loaded here before any other member reads it. StatisticsManager.Instance
    /// creates a StatisticsManager object if the scene holds none.
    /// </summary>
    private void Awake()
    {
        Config = Resources.Load<GameConfig>("GameConfig");
        PlayerRewards = Resources.Load<PlayerRewards>("PlayerRewards");
        Singleton<StatisticsManager>.Instance.UpdateDiamondMembershipExpiredDate();
    }

    public BattleMatch MatchConfig
    {
        // Read anew on each access, so it follows whatever match the battle settings currently
        // report.
        get { return Config.BattleMatchesSettings.GetCurrentMatch(); }
    }

    /// <summary>
    /// A key never saved reads as true, so a fresh install counts as its first session and starts
    /// with music and sound on.
    /// </summary>
    public bool FirstSessionRun
    {
        get { return CustomPlayerPrefs.GetBool("FirstSessionRun", true); }
        set { CustomPlayerPrefs.SetBool("FirstSessionRun", value); }
    }

    public bool MusicEnabled
    {
        get { return CustomPlayerPrefs.GetBool("MusicEnabled", true); }
        set { CustomPlayerPrefs.SetBool("MusicEnabled", value); }
    }

    public bool SoundEnabled
    {
        get { return CustomPlayerPrefs.GetBool("SoundEnabled", true); }
        set { CustomPlayerPrefs.SetBool("SoundEnabled", value); }
    }

    public BaseTenjin TenjinInstance
    {
        get { return Tenjin.getInstance(TenjinApiKey); }
    }

    public void UpdateAudioMixer()
    {
        // Only SoundEnabled drives the mute; MusicEnabled is not read here.
        Singleton<SoundManager>.Instance.Source.mute = !SoundEnabled;
    }

    public bool CanShowAds()
    {
        return !Singleton<StatisticsManager>.Instance.AdsRemoved;
    }

    public bool CanShowInterstitialAd(string location)
    {
        // Both must hold: ads not removed by a purchase, and the exact location string listed in
        // the settings (List.Contains is case-sensitive here).
        return CanShowAds() && Config.GameSettings.InterstitialLocations.Contains(location);
    }

    /// <summary>
    /// A popup of that name, kept across scenes, that closes when it is clicked; the membership
    /// reward popup's click claims the member's coins.
    /// </summary>
    public GameObject ShowPopup(string name)
    {
        var popup = new GameObject(name);
        popup.transform.SetParent(transform);
        popup.AddComponent<Canvas>();
        var button = popup.AddComponent<Button>();
        // This close listener is added first; listeners added later by callers still run on the
        // same click.
        button.onClick.AddListener(() => Destroy(popup));
        // Only a popup with exactly this name claims coins; the claim method itself refuses a
        // second claim on the same day.
        if (name == "MembershipRewardPopup")
            button.onClick.AddListener(Singleton<StatisticsManager>.Instance.ClaimCoinsByDiamondMembership);
        return popup;
    }

    public void ShowMessage(string title, string message, bool closable = true, Action onClosed = null)
    {
        var popup = ShowPopup("MessagePopup");
        var button = popup.GetComponent<Button>();
        // A popup that cannot be closed ignores clicks, so it stays until CloseMessages destroys
        // it.
        button.interactable = closable;
        if (onClosed != null)
            button.onClick.AddListener(() => onClosed());
        // The title and then the message each become their own Text child, in that order.
        foreach (var text in new[] { title, message })
        {
            var label = new GameObject("Text");
            label.transform.SetParent(popup.transform);
            label.AddComponent<Text>().text = text;
        }
        _messages.Add(popup);
    }

    public void ShowError(string title, string message)
    {
        ShowMessage(title, message);
    }

    public void CloseMessages()
    {
        foreach (var popup in _messages)
            Destroy(popup);
        _messages.Clear();
    }

    public void ShowDiamondMembershipSubscriptionPopup(string place)
    {
        ShowPopup("DiamondMembershipPopup");
        Singleton<AnalyticsManager>.Instance.ShowVIPScreenEvent(place);
    }

    public void ShowRatingRequest()
    {
        ShowPopup("RatingPopup");
        Singleton<AnalyticsManager>.Instance.RateApp();
    }

    public GameObject ShowChestPopup(string chestName, string place)
    {
        var popup = ShowPopup("ChestPopup");
        // The chest is looked up by name in the chest settings and handed to the new ChestPopup
        // together with the place.
        popup.AddComponent<ChestPopup>().Open(Config.ChestAndDailySettings.GetChest(chestName), place);
        return popup;
    }

    /// <summary>
    /// Until the tutorial is done, a new game starts with the tutorial battle.
    /// </summary>
    public void ShowTutorialIfNeed()
    {
        // A saved TutorialDone ends this early; otherwise both the BattleConfiguration flag and
        // SelectedGameType mark the tutorial before the Battle scene loads.
        if (CustomPlayerPrefs.GetBool("TutorialDone"))
            return;
        Singleton<BattleConfiguration>.Instance.IsTutorial = true;
        SelectedGameType = BattleTypeEnum.Tutorial;
        Singleton<AnalyticsManager>.Instance.TutorialStartedEvent();
        SceneManager.LoadScene("Battle");
    }

    public void CheckAndAskForNotifications(bool ask)
    {
        // The key defaults to true. Only when ask is set and notifications were not turned off
        // does the device's answer replace the saved flag, so a refusal stops later asks.
        // Analytics always gets the final status.
        var enabled = CustomPlayerPrefs.GetBool("show_notifications", true);
        if (ask && enabled)
        {
            enabled = LocalNotification.EnableNotifications();
            CustomPlayerPrefs.SetBool("show_notifications", enabled);
        }
        Singleton<AnalyticsManager>.Instance.PushNotificationStatus(enabled);
    }

    public void AddNewCharacter(string name)
    {
        Config.GameSettings.GetCharacter(name).Opened = true;
    }

    /// <summary>
    /// Brings the main menu's buttons up to date with the purchases before a new one starts.
    /// </summary>
    public static void RefreshOldCurrentScreen()
    {
        // Does nothing while no main menu exists.
        if (MainMenuScreen.Instance != null)
            MainMenuScreen.Instance.RefreshButtons();
    }

    public static string GetProductLocalizedString(string productName)
    {
        var product = InAppPurchasing.GetProduct(productName);
        // A product the store does not know gives an empty string, not null.
        return product != null ? product.metadata.localizedPriceString : string.Empty;
    }
}
