/*
 * Drives the main menu. Each mode button stores the chosen battle type on the GameManager before
 * it opens the next selection screen, and some buttons also set a statistics flag. On Start the
 * menu decides between a membership popup and the tutorial, clears the first-run flags, then runs
 * MainMenuInit, which handles the return from a battle: an interstitial check, the end-game screen
 * and flag resets. RefreshButtons matches the ad and membership buttons and the AdsRemoved flag to
 * purchase state, and runs on start, enable and focus. The No Ads button registers scene objects
 * that NoAdsScreen hides while it is open.
 */
using EasyMobile;
using System;
using UnityEngine;
using UnityEngine.UI.Extensions;

public class MainMenuScreen : SimpleMenu<MainMenuScreen>
{
    public bool CharacterSuggested;
    public GameObject NoAdsButton;
    public GameObject DiamondMembershipButton;

    protected GameObject CurrentPlayer;
    protected GameObject PersistentScreen;

    public void OnPlayPressed()
    {
        Singleton<GameManager>.Instance.SelectedGameType = BattleTypeEnum.Battle;
        CharacterSelectionScreen.Show();
    }

    public void OnBirdsPressed()
    {
        Singleton<GameManager>.Instance.SelectedGameType = BattleTypeEnum.Ducks;
        CharacterSelectionScreen.Show();

        Singleton<StatisticsManager>.Instance.IsDucksButtonPressed = true;
    }

    public void OnMultiplayerPressed()
    {
        Singleton<GameManager>.Instance.SelectedGameType = BattleTypeEnum.OnlinePVP;
        CharacterSelectionScreen.Show();

        Singleton<StatisticsManager>.Instance.IsMultiplayerButtonPressed = true;
    }

    public void OnTournamentPressed()
    {
        Singleton<GameManager>.Instance.SelectedGameType = BattleTypeEnum.Tournament;
        TournamentSelectionScreen.Show();

        Singleton<StatisticsManager>.Instance.IsTournamentButtonPressed = true;
    }

    public void OnApplicationFocus()
    {
        RefreshButtons();
    }

    private void Start()
    {
        // Records whether a membership popup opened, so the tutorial is not shown on top of it.
        var isVipPopup = false;
        if (Singleton<GameManager>.Instance.FirstSessionRun)
        {
            // On the first session the popup needs both the remote flag and the config switch.
            // Later sessions fall to the FirstRun branch, which needs only its own config switch.
            if (Singleton<RSManager>.Instance.VIPScreenFirstStart && Singleton<GameManager>.Instance.Config.GameSettings.IsEnabledFirstSessionVIP)
            {
                Singleton<GameManager>.Instance.ShowDiamondMembershipSubscriptionPopup("first session");
                isVipPopup = true;
            }
        }
        else if (Singleton<GameManager>.Instance.FirstRun && Singleton<GameManager>.Instance.Config.GameSettings.IsEnabledAppStartVIP)
        {
            Singleton<GameManager>.Instance.ShowDiamondMembershipSubscriptionPopup("start app");
            isVipPopup = true;
        }

        if (!isVipPopup)
        {
            Singleton<GameManager>.Instance.ShowTutorialIfNeed();
        }

        // Both flags are cleared after the checks, so a later Start in the same run takes neither
        // popup branch.
        Singleton<GameManager>.Instance.FirstRun = false;
        Singleton<GameManager>.Instance.FirstSessionRun = false;

        MainMenuInit();
        GameAdManager.RemoveBanner();

        RefreshButtons();
    }

    public void ToggleCharacterShowcase(bool isActive)
    {
        // The showcase is looked up by object name on each call, and nothing changes if the object
        // or its component is missing. Passing false stops random interactions and mutes its
        // sound.
        var currentCharacterObject = GameObject.Find("CurrentCharacter");
        if (currentCharacterObject != null)
        {
            var currentCharacterShowcase = currentCharacterObject.GetComponent<CurrentCharacterShowcase>();

            if (currentCharacterShowcase != null)
            {
                currentCharacterShowcase.DisableRandomInteraction = !isActive;
                currentCharacterShowcase.SpineController.SoundMuted = !isActive;
            }
        }
    }

    public void ShowInterstitialAfterBattle()
    {
        // The ad location key comes from the battle result: a won tutorial gives after_tutorial,
        // any other win gives after_battle_won, and a loss or a left game keeps after_battle. Only
        // the check uses this key; the ad itself always uses LevelComplete.
        var location = "after_battle";
        if (Singleton<BattleConfiguration>.Instance.PlayerWon && Singleton<BattleConfiguration>.Instance.IsTutorial)
        {
            location = "after_tutorial";
        }
        else if (Singleton<BattleConfiguration>.Instance.PlayerWon)
        {
            location = "after_battle_won";
        }

        if (Singleton<GameManager>.Instance.CanShowInterstitialAd(location))
        {
            GameAdManager.ShowInterstitial(null, AdLocation.LevelComplete, "battle exit");
        }
    }

    public void MainMenuInit()
    {
        // Reseeds Unity's random generator from the current millisecond, so the seed is one of
        // 1000 values from 0 to 999.
        UnityEngine.Random.InitState(DateTime.Now.Millisecond);

        // A finished battle and an abandoned battle both get an interstitial check. GameLeft is
        // reset here, while GameEnded stays set until the end-game screen below has been shown.
        if (Singleton<BattleConfiguration>.Instance.GameEnded || Singleton<BattleConfiguration>.Instance.GameLeft)
        {
            Singleton<BattleConfiguration>.Instance.GameLeft = false;
            ShowInterstitialAfterBattle();
        }

        if (Singleton<BattleConfiguration>.Instance.GameEnded)
        {
            Debug.Log("Showing EndGame");

            if (Singleton<BattleConfiguration>.Instance.IsTutorial)
            {
                // After a tutorial battle the player is also asked about notifications, and
                // analytics records the tutorial screen instead of the battle screen.
                Singleton<GameManager>.Instance.CheckAndAskForNotifications(true);
                Singleton<AnalyticsManager>.Instance.ScreenChange("tutorial", "endgame");
            }
            else
            {
                Singleton<AnalyticsManager>.Instance.ScreenChange("battle", "endgame");
            }

            EndGameScreen.Show();
            Singleton<BattleConfiguration>.Instance.GameEnded = false;
        }

        // This popup is requested on every menu init until the statistics record that the
        // membership coins were claimed.
        if (!Singleton<StatisticsManager>.Instance.IsClaimCoinsByDiamondMembership)
        {
            Singleton<GameManager>.Instance.ShowPopup("MembershipRewardPopup");
        }
    }

    public void RefreshButtons()
    {
        // The membership expiry data is refreshed first, so the subscription check below reads
        // current state.
        Singleton<StatisticsManager>.Instance.UpdateDiamondMembershipExpiredDate();

        if (Singleton<StatisticsManager>.Instance.IsNoAdsPurchased && NoAdsButton != null)
        {
            NoAdsButton.SetActive(false);
        }

        // AdsRemoved becomes true with an active subscription and false only when there is neither
        // a subscription nor a No Ads purchase. With only a No Ads purchase it keeps its earlier
        // value.
        if (Singleton<StatisticsManager>.Instance.IsDiamondMembershipSubscribed)
        {
            DiamondMembershipButton.SetActive(false);
            Singleton<StatisticsManager>.Instance.AdsRemoved = true;
        }else if (!Singleton<StatisticsManager>.Instance.IsNoAdsPurchased)
        {
            Singleton<StatisticsManager>.Instance.AdsRemoved = false;
        }
    }

    protected void InitNoAdsScreen()
    {
        // Each object is found once and cached. The Contains check keeps the static list free of
        // duplicates when a new menu instance starts with empty cache fields.
        if (CurrentPlayer == null)
        {
            CurrentPlayer = FindObjectOfType<CurrentCharacterShowcase>().gameObject;
            if (!NoAdsScreen.DisabledObjects.Contains(CurrentPlayer))
            {
                NoAdsScreen.DisabledObjects.Add(CurrentPlayer);
            }
        }

        if (PersistentScreen == null)
        {
            PersistentScreen = FindObjectOfType<PersistentScreen>().gameObject;
            if (!NoAdsScreen.DisabledObjects.Contains(PersistentScreen))
            {
                NoAdsScreen.DisabledObjects.Add(PersistentScreen);
            }
        }
    }

    /// <summary>
    /// Runs each time the menu becomes active, for example on return from another screen: it
    /// refreshes the purchase buttons, reseeds random, redraws the showcase character and stops any
    /// looping sound.
    /// </summary>
    private void OnEnable()
    {
        RefreshButtons();

        UnityEngine.Random.InitState(DateTime.Now.Millisecond);

        var currentCharacterObject = GameObject.Find("CurrentCharacter");
        if (currentCharacterObject != null)
        {
            var currentCharacterShowcase = currentCharacterObject.GetComponent<CurrentCharacterShowcase>();

            if (currentCharacterShowcase != null)
            {
                currentCharacterShowcase.UpdateCharacter(false);
            }
        }

        Singleton<SoundManager>.Instance.StopLoopedSound();
    }

    public Player GetPlayer()
    {
        // Both helpers log each access and return the shared singletons.
        Debug.Log("Getting Player");
        return Singleton<Player>.Instance;
    }

    private GameManager GetGame()
    {
        Debug.Log("Getting Game");
        return Singleton<GameManager>.Instance;
    }

    public void OnSettingsPressed()
    {
        SettingsScreen.Show();
    }

    public void OnNoAdsPressed()
    {
        InitNoAdsScreen();

        // The instance is read before Show, so null here means Show has just created the screen.
        // The purchase handler is attached only in that case, which keeps one handler per screen
        // instance when the button is pressed again.
        var noAdsScreenInstance = NoAdsScreen.Instance;
        NoAdsScreen.Show();

        var isNewScreen = noAdsScreenInstance == null;

        if (isNewScreen)
        {
            NoAdsScreen.Instance.OnPurchaseNoAds += delegate
            {
                NoAdsButton.gameObject.SetActive(false);
            };
        }
    }
    public void OnDiamondMembershipPressed()
    {
        Singleton<GameManager>.Instance.ShowDiamondMembershipSubscriptionPopup("main menu icon");
    }

    public override void OnBackPressed()
    {
        // Pressing back on the main menu exits the application.
        Application.Quit();
    }
}
