using System;
using System.IO;
using Xunit;

public class StartTests
{
    static string Type(params string[] lines) => Play.Log(() =>
    {
        foreach (var line in lines)
        {
            Program.Command(line.Split(' '));
            Program.Run(0.1f);
        }
    });

    [Fact]
    public void ANewPlayerGoesThroughTheTutorialToTheMenuAndItsScreens()
    {
        Play.Start("Menu", newPlayer: true);
        Assert.True(BattleManager.Instantiated);
        var log = Type("drag 640 360 482 202", "wait 2", "drag 640 360 482 202", "wait 2", "drag 640 360 482 202", "wait 2",
            "drag 640 360 482 202", "wait 2", "drag 640 360 482 202", "wait 1");
        Assert.Contains("End tutorial step 2", log);
        Assert.NotNull(EndGameScreen.Instance);

        log = Type("back", "tap MainMenuScreen.OnSettingsPressed", "tap SettingsScreen.ToggleMusic", "screen", "back",
            "tap OpenIAPButton.OpenIAP", "tap IAPItem#2.Buy", "back", "tap MainMenuScreen.OnNoAdsPressed", "tap NoAdsScreen.OnClickBuy", "screen");
        Assert.Contains("\"Music: Off\"", log);
        Assert.Contains("Store: purchase of Gold_small refused", log);
        Assert.Contains("NoAdsScreen\n  \"USD 2.99\"", log);
        Assert.Contains("[Button#", log);
    }
}
