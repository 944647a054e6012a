/*
 * Checks what the analytics manager reports. A real-money purchase registers its receipt and
 * forwards the parsed order and signature as a transaction. Battle ends are reported only at
 * certain match counts, the push-notification status is written once, and the tutorial start and
 * second-step end are reported. Each test starts from the Menu scene and reads the log captured
 * around each call.
 */
using UnityEngine.Purchasing;
using Xunit;

public class AnalyticsTests
{
    static AnalyticsManager Analytics => Singleton<AnalyticsManager>.Instance;

    /// <summary>
    /// Fetches the Gold_small product and overwrites its receipt, so each case controls the text
    /// the purchase code has to parse.
    /// </summary>
    static Product Product(string receipt)
    {
        var product = EasyMobile.InAppPurchasing.GetProduct("Gold_small");
        product.receipt = receipt;
        return product;
    }

    [Fact]
    public void AMoneyBuyRegistersTheReceiptAndSendsItsTransaction()
    {
        Play.Start("Menu");
        // The receipt is JSON whose Payload is itself a JSON string holding json and signature,
        // and the expected line shows order-1 and sig-1 taken from that inner layer.
        var receipt = "{\"Payload\":\"{\\\"json\\\":\\\"order-1\\\",\\\"signature\\\":\\\"sig-1\\\"}\"}";
        var log = Play.Log(() => Analytics.BuyEvent(new BuyEventParams { BuyType = BuyType.Money, Place = "shop", Product = Product(receipt) }));
        Assert.Contains("Receipt registered: Gold_small from shop", log);
        Assert.Contains("Tenjin transaction: Gold_small 1 x 0 USD receipt=order-1 signature=sig-1", log);

        // An unparsable receipt is still sent as a transaction, with none in place of both values.
        log = Play.Log(() => Analytics.BuyEvent(new BuyEventParams { BuyType = BuyType.Money, Place = "shop", Product = Product("not json") }));
        Assert.Contains("RegisterTenjinIAP Invalid Receipt: not json", log);
        Assert.Contains("receipt=none signature=none", log);

        Assert.Equal("", Play.Log(() => Analytics.BuyEvent(new BuyEventParams { BuyType = BuyType.Gold, Cost = 10 })));
    }

    [Fact]
    public void BattleEndsAreAttributedAtFiveTenFifteenAndTwenty()
    {
        Play.Start("Menu");
        // 4 and 21 fall outside the range, while 5, 10, 15 and 20 are multiples of five no greater
        // than 20, so only those should log End game.
        foreach (var count in new[] { 4, 5, 10, 15, 20, 21 })
        {
            Play.Statistics.MatchesCount = count;
            var log = Play.Log(() => Analytics.GameEndEvent(new GameEndEventParams { GameType = BattleTypeEnum.Battle }));
            Assert.Equal(count % 5 == 0 && count <= 20, log.Contains("Tenjin event: End game " + count));
        }
        Assert.Equal("", Play.Log(() => Analytics.GameEndEvent(new GameEndEventParams { GameType = BattleTypeEnum.Tutorial, IsExit = true })));
    }

    [Fact]
    public void PushStatusIsSentOnceAndSavedAtOnce()
    {
        Play.Start("Menu");
        // Deleting the prefs file first shows whether the call writes it at once; the second call,
        // after the flag is set, must leave the file absent.
        System.IO.File.Delete("PlayerPrefs.json");
        Play.Game.CheckAndAskForNotifications(true);
        Assert.Contains("notification_status_sent", System.IO.File.ReadAllText("PlayerPrefs.json"));
        System.IO.File.Delete("PlayerPrefs.json");
        Play.Game.CheckAndAskForNotifications(true);
        Assert.False(System.IO.File.Exists("PlayerPrefs.json"));
    }

    [Fact]
    public void TutorialStartAndItsSecondStepsEndAreAttributed()
    {
        Play.Start("Menu");
        Assert.Contains("Tenjin event: Start tutorial step 1", Play.Log(() => Analytics.TutorialStartedEvent()));
        Assert.Equal("", Play.Log(() => Analytics.TutorialStartedEvent(2)));
        var tutorial = new GameEndEventParams { GameType = BattleTypeEnum.Tutorial };
        Assert.Contains("Tenjin event: End tutorial step 2", Play.Log(() => Analytics.TutorialFinishedEvent(tutorial, 2)));
        Assert.Equal("", Play.Log(() => Analytics.TutorialFinishedEvent(tutorial)));
    }
}
