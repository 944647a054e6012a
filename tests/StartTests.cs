/*
 * Tests start the game with Play.Start, send scripted commands through Play.Type, and check the
 * returned log and the game state afterwards.
 */
using Xunit;

public class StartTests
{
    [Fact]
    public void ANewPlayerGoesThroughTheTutorialToTheMenu()
    {
        Play.Start("Menu", newPlayer: true);
        Assert.True(BattleManager.Instantiated);
        // The same drag is repeated five times with waits between, and the assertions below expect
        // the tutorial to have finished by the end.
        var log = Play.Type("drag 640 360 460 180", "wait 2", "drag 640 360 460 180", "wait 2", "drag 640 360 460 180", "wait 2",
            "drag 640 360 460 180", "wait 2", "drag 640 360 460 180", "wait 1");
        Assert.Contains("End tutorial step 2", log);
        Assert.NotNull(EndGameScreen.Instance);
        Assert.Contains("[PlayButton]", Play.Type("back", "screen"));
    }

    [Fact]
    public void TheHostPressesOnlyButtonsAndContextMenuItems()
    {
        Play.Start("Menu");
        // Method names are sent as taps and menu items, and the log must report them as missing.
        // The last two taps open settings and press Sound, which should leave sound off.
        var log = Play.Type("tap StatisticsManager.set_IsNoAdsPurchased", "tap OpenIAPButton", "menu IAPScreen.GiveGoldForAds",
            "menu GameManager.AddNewCharacter", "menu StubGoldLabel.AddGold", "back", "tap SettingsButton", "tap Sound");
        Assert.Contains("No active button StatisticsManager.set_IsNoAdsPurchased", log);
        Assert.Contains("No context menu item IAPScreen.GiveGoldForAds", log);
        Assert.Contains("No context menu item GameManager.AddNewCharacter", log);
        Assert.False(Play.Statistics.IsNoAdsPurchased);
        Assert.Equal(100, Singleton<Player>.Instance.Gold);
        Assert.False(Play.Game.SoundEnabled);
    }
}
