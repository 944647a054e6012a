/*
 * Exercises the Menu scene: mode buttons and their win locks, gold labels and particles,
 * purchase-dependent buttons, the settings screen with its links and secret code, and popups shown
 * after a battle or at start. Each test restarts through Play.Start. Tests act through screen
 * methods, host events or typed host commands, then check screens, labels, saved PlayerPrefs and
 * printed log lines.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using Xunit;

public class MenuTests
{
    /// <summary>
    /// First throws if the scene holds no button of the given type.
    /// </summary>
    static MainMenuButton ModeButton(MainMenuButton.MainMenuButtonType type) =>
        Object.FindObjectsOfType<MainMenuButton>().First(b => b.ButtonType == type);

    [Fact]
    public void ModeButtonsSetTheGameTypeOpenTheirScreenAndSaveThePress()
    {
        Play.Start("Menu");
        var menu = MainMenuScreen.Instance;

        menu.OnBirdsPressed();
        Assert.Equal(BattleTypeEnum.Ducks, Play.Game.SelectedGameType);
        Assert.True(CharacterSelectionScreen.Instance.isActiveAndEnabled);
        menu.OnMultiplayerPressed();
        Assert.Equal(BattleTypeEnum.OnlinePVP, Play.Game.SelectedGameType);
        menu.OnTournamentPressed();
        Assert.Equal(BattleTypeEnum.Tournament, Play.Game.SelectedGameType);
        Assert.True(TournamentSelectionScreen.Instance.isActiveAndEnabled);
        menu.OnPlayPressed();
        Assert.Equal(BattleTypeEnum.Battle, Play.Game.SelectedGameType);
        // Pressing each of the three mode buttons leaves a flag of 1 saved under that button's
        // key.
        Assert.Equal(new[] { 1, 1, 1 }, new[] { "IsDucksButtonPressed", "IsMultiplayerButtonPressed", "IsTournamentButtonPressed" }.Select(k => PlayerPrefs.GetInt(k)));
    }

    [Fact]
    public void AModeStaysLockedWithItsWinsUntilTheyAreReached()
    {
        Play.Start("Menu");
        var birds = ModeButton(MainMenuButton.MainMenuButtonType.Birds);
        Assert.False(birds.Button.interactable);
        // Birds stays locked until 3 wins; with no wins it shows 0/3.
        Assert.Equal("0/3 Wins", birds.LabelText.text);
        var play = ModeButton(MainMenuButton.MainMenuButtonType.Play);
        Assert.Equal("Play", play.LabelText.text);
        // Re-enabling the Play button with no animator must log no exception.
        play.PlayAnimator = null;
        play.gameObject.SetActive(false);
        Assert.DoesNotContain("Exception", Play.Log(() => play.gameObject.SetActive(true)));
    }

    [Fact]
    public void WinsCountUpOnAModeThenUnlockItForGood()
    {
        Play.Start("Menu", setup: () =>
        {
            Play.Statistics.WinsCount = 2;
            Play.Statistics.OldWinsCount = 1;
        });
        // The label first shows the old count, 1/3, then counts up to 2/3 within 2.1 s and saves 2
        // as the new old count.
        Assert.Equal("1/3 Wins", ModeButton(MainMenuButton.MainMenuButtonType.Birds).LabelText.text);
        Program.Run(2.1f);
        Assert.Equal("2/3 Wins", ModeButton(MainMenuButton.MainMenuButtonType.Birds).LabelText.text);
        Assert.Equal(2, PlayerPrefs.GetInt("OldWinsCount"));

        // Reaching 3 wins unlocks Birds on the next menu load. The unlock trigger fires, the label
        // shows the mode name, the old count becomes 3, and the next mode, Multiplayer, shows 3/5.
        Play.Statistics.WinsCount = 3;
        SceneManager.LoadScene("Menu");
        Program.Run(2.3f);
        var birds = ModeButton(MainMenuButton.MainMenuButtonType.Birds);
        Assert.Contains("IsUnlock", birds.PlayAnimator.Triggers);
        Assert.Equal(("Birds", 3, true), (birds.LabelText.text, PlayerPrefs.GetInt("OldWinsCount"), birds.Button.interactable));
        Assert.Equal("3/5 Wins", ModeButton(MainMenuButton.MainMenuButtonType.Multiplayer).LabelText.text);

        // With old and current counts equal, a further load shows Birds open without the unlock
        // trigger and plays Click_me instead.
        SceneManager.LoadScene("Menu");
        Program.Run(1.2f);
        birds = ModeButton(MainMenuButton.MainMenuButtonType.Birds);
        Assert.Empty(birds.PlayAnimator.Triggers);
        Assert.Equal(("Birds", true, "Click_me"), (birds.LabelText.text, birds.Button.interactable, birds.SkeletonAnimation.AnimationState.Current));
    }

    [Fact]
    public void GoldLabelsShowTheSavedGoldAndFollowAddedGold()
    {
        // Gold is saved before the scene loads, so both labels start at 50.
        Play.Start("Menu", setup: () => CustomPlayerPrefs.SetInt("Gold", 50));
        var labels = Object.FindObjectsOfType<StubGoldLabel>().Select(l => l.GetComponent<Text>()).ToList();
        Assert.Equal(new[] { "50", "50" }, labels.Select(l => l.text));
        var changes = new System.Collections.Generic.List<(int, int)>();
        System.Action<int, int> changed = (value, difference) => changes.Add((value, difference));
        // OnGoldChanged passes the new total and the change. The handler is removed before the
        // asserts so it does not stay attached to the static event after the test.
        Player.OnGoldChanged += changed;
        var particles = Object.FindObjectOfType<GoldParticles>();
        Singleton<Player>.Instance.AddGold(-50);
        // Losing gold leaves the coin particles hidden; gaining 250 then shows them playing
        // AchieveCoins.
        Assert.False(particles.GetComponent<MeshRenderer>().enabled);
        Singleton<Player>.Instance.AddGold(250);
        Player.OnGoldChanged -= changed;

        Assert.Equal(new[] { (0, -50), (250, 250) }, changes);
        Assert.Equal(new[] { "250", "250" }, labels.Select(l => l.text));
        Assert.True(particles.GetComponent<MeshRenderer>().enabled);
        Assert.Equal("AchieveCoins", particles.Animation.AnimationState.Current);
    }

    [Fact]
    public void PurchaseButtonsFollowThePurchases()
    {
        Play.Start("Menu");
        var menu = MainMenuScreen.Instance;
        Play.Statistics.IsNoAdsPurchased = true;
        // With no-ads bought, the no-ads button is hidden while the membership button stays.
        menu.RefreshButtons();
        Assert.False(menu.NoAdsButton.activeSelf);
        Assert.True(menu.DiamondMembershipButton.activeSelf);

        Play.Statistics.IsNoAdsPurchased = false;
        Play.Statistics.AdsRemoved = true;
        // With neither the purchase nor a membership, refreshing turns AdsRemoved back off.
        menu.RefreshButtons();
        Assert.False(Play.Statistics.AdsRemoved);

        // A membership ending in an hour hides its button and turns AdsRemoved on.
        CustomPlayerPrefs.SetDateTime("DiamondMembershipExpiredDate", System.DateTime.Now.AddHours(1));
        menu.RefreshButtons();
        Assert.False(menu.DiamondMembershipButton.activeSelf);
        Assert.True(Play.Statistics.AdsRemoved);
    }

    [Fact]
    public void BackInTheMainMenuQuits()
    {
        Play.Start("Menu");
        var quit = false;
        System.Action onQuit = () => quit = true;
        Host.QuitRequested += onQuit;
        // Going back from the main menu raises the host's quit request.
        Menu.Back();
        Host.QuitRequested -= onQuit;
        Assert.True(quit);
    }

    [Fact]
    public void SettingsTogglesShowOnOrOffAndAreSaved()
    {
        Play.Start("Menu");
        SettingsScreen.Show();
        var settings = SettingsScreen.Instance;
        Assert.Equal("Sound: On", settings.SoundText.text);
        settings.ToggleSound();
        settings.ToggleMusic();
        settings.ToggleBlood();
        settings.ToggleNotifications();
        Assert.Equal(new[] { "Sound: Off", "Music: Off", "Blood: Off", "Notifications: Off" },
            new[] { settings.SoundText, settings.MusicText, settings.BloodText, settings.NotificationsText }.Select(t => t.text));
        Assert.True(Singleton<SoundManager>.Instance.Source.mute);

        // Going back and reopening settings shows the saved blood setting. Sound and music stay
        // off in the game settings.
        Menu.Back();
        SettingsScreen.Show();
        Assert.Equal("Blood: Off", SettingsScreen.Instance.BloodText.text);
        SettingsScreen.Instance.ToggleNotifications();
        Assert.Equal("Notifications: On", SettingsScreen.Instance.NotificationsText.text);
        Assert.False(Play.Game.SoundEnabled || Play.Game.MusicEnabled);
    }

    [Fact]
    public void SettingsLinksOpenMailAndThePage()
    {
        Play.Start("Menu");
        SettingsScreen.Show();
        string url = null;
        System.Action<string> opened = u => url = u;
        Host.UrlOpened += opened;
        SettingsScreen.Instance.SendBugReport();
        // The bug report opens a mail link with a percent-encoded subject, and the page link opens
        // the screen's FacebookURL.
        Assert.Equal("mailto:support@example.com?subject=Bug%20report%20from%20the%20game", url);
        SettingsScreen.Instance.GoFacebook();
        Host.UrlOpened -= opened;
        Assert.Equal(SettingsScreen.Instance.FacebookURL, url);
    }

    [Fact]
    public void TheSecretCodeOpensTheDebugMenu()
    {
        Play.Start("Menu");
        // Seven taps after opening settings, L R R L R L L, change no scene. The eighth, another
        // L, loads DebugMenu and closes settings.
        var log = Play.Type("tap SettingsButton", "tap L", "tap R", "tap R", "tap L", "tap R", "tap L", "tap L");
        Assert.DoesNotContain("Scene", log);
        Assert.NotNull(SettingsScreen.Instance);
        Assert.Contains("Scene DebugMenu", Play.Type("tap L"));
        Assert.True(SettingsScreen.Instance == null);
    }

    [Fact]
    public void RestoringPurchasesCompletesAndChangesNothing()
    {
        Play.Start("Menu");
        SettingsScreen.Show();
        var log = Play.Log(() => SettingsScreen.Instance.RestorePurchases());
        Assert.Contains("All purchases have been restored successfully.", log);
        var messages = Play.Game.GetComponentsInChildren<Text>().Select(t => t.text).ToList();
        // Restoring shows a two-line message and neither opens characters nor removes ads.
        Assert.Equal(new[] { "Purchase Restore", "Purchases restored" }, messages);
        Assert.Equal(0, Play.Game.Config.GameSettings.NumberOpenedCharacters());
        Assert.True(Play.Game.CanShowAds());
    }

    [Fact]
    public void AfterABattleTheMenuShowsTheEndScreenAndAnInterstitialButNotAfterTheTutorial()
    {
        // Each pass restarts the battle, so the tutorial flag applies only to its own run. The
        // interstitial shows only when the flag is off.
        foreach (var tutorial in new[] { false, true })
        {
            Play.Start("Battle", setup: () => Singleton<BattleConfiguration>.Instance.IsTutorial = tutorial);
            var log = Play.Type("menu CharacterDebugController.SetEnemyHealthToZero", "menu CharacterDebugController.FireBestShot");
            Assert.NotNull(EndGameScreen.Instance);
            Assert.Equal(!tutorial, log.Contains("Ad: interstitial shown at LevelComplete"));
        }
    }

    [Fact]
    public void TheLeaderboardButtonShowsTheLeaderboard()
    {
        Play.Start("Menu");
        Assert.Contains("Leaderboard: Top Killers", Play.Type("tap LeaderboardButton"));
    }

    [Fact]
    public void TheMembershipPopupShowsAtTheFirstSessionWhenRemotelyOnAndAtEachLaterStart()
    {
        // A new player, with the tutorial not done and the remote first-start flag on, gets the
        // membership popup in the menu without any battle starting.
        Play.Start("Menu", newPlayer: true, setup: () => Singleton<RSManager>.Instance.VIPScreenFirstStart = true);
        Assert.False(BattleManager.Instantiated);
        Assert.Contains("[DiamondMembershipPopup]", Play.Type("screen"));

        Play.Start("Menu", setup: () => Play.Game.FirstSessionRun = false);
        Assert.Contains("[DiamondMembershipPopup]", Play.Type("screen"));
        // After the popup is tapped, reloading the menu no longer shows it.
        Assert.DoesNotContain("[DiamondMembershipPopup]", Play.Type("tap DiamondMembershipPopup", "scene Menu", "screen"));
    }

    [Fact]
    public void AMemberClaimsTheDailyCoinsFromTheRewardPopupOnce()
    {
        // An active membership shows one reward popup. Tapping it and reloading gives 200 gold and
        // leaves no popup.
        Play.Start("Menu", setup: () => CustomPlayerPrefs.SetDateTime("DiamondMembershipExpiredDate", System.DateTime.Now.AddHours(1)));
        Assert.Single(Play.Game.GetComponentsInChildren<Canvas>(), c => c.name == "MembershipRewardPopup");
        Play.Type("tap MembershipRewardPopup", "scene Menu", "wait 0.2");
        Assert.Equal(200, Singleton<Player>.Instance.Gold);
        Assert.Empty(Play.Game.GetComponentsInChildren<Canvas>());
    }
}
