/*
 * Defines parameter structs that flatten gameplay, purchase and UI data into string-keyed
 * dictionaries, plus a singleton that receives these events. A few milestone events go out through
 * GameManager's TenjinInstance: end of the 5th, 10th, 15th and 20th battle, tutorial step 1 start
 * and tutorial step 2 end. Real-money purchases and subscriptions have their receipts registered
 * with PaymentsAppStoreService. Purchases that carry a Product are also reported as transactions
 * after their store receipt is decoded. ScreenChange keeps the current screen and when it was
 * entered, so it can measure time spent per screen.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using System;
using UnityEngine.Purchasing;

#pragma warning disable 0618

#region Events

public struct BuyEventParams
{
    public BuyType BuyType;
    public string ProductName;
    public double Cost;
    public string Place;
    public Product Product;

    /// <summary>
    /// Shape for spending in-game currency. The currency is always reported as gold and Cost is
    /// truncated, so 149.9 becomes 149.
    /// </summary>
    public Dictionary<string, object> AsBuyDict()
    {
        Dictionary<string, object> result = new Dictionary<string, object>();

        result.Add("type currency", "gold");
        result.Add("cost", (int)Cost);
        result.Add("item", ProductName);

        return result;
    }
    /// <summary>
    /// Shape for a real-money purchase. The price comes from the store's localized price, not from
    /// Cost. Product must be non-null because every entry except place reads from it.
    /// </summary>
    public Dictionary<string, object> AsPurchaseDict()
    {
        Dictionary<string, object> result = new Dictionary<string, object>();

        result.Add("id in-app", Product.definition.id);
        result.Add("place", Place);
        result.Add("cost", (double)Product.metadata.localizedPrice);
        result.Add("reciept", Product.receipt);

        return result;
    }

    /// <summary>
    /// Click shape: only product id and place, which still requires a non-null Product.
    /// </summary>
    public Dictionary<string, object> AsClickDict()
    {
        Dictionary<string, object> result = new Dictionary<string, object>();

        result.Add("id in-app", Product.definition.id);
        result.Add("place", Place);

        return result;
    }
}

public struct ChestOpenEventParams
{
    public string Place;
    public string Reward;
    public int Value;

    public Dictionary<string, object> AsDict()
    {
        Dictionary<string, object> result = new Dictionary<string, object>();

        result.Add("place", Place);
        result.Add("type prize", Reward);
        result.Add("count", Value);

        return result;
    }
}

public struct DailyGiftEventParams
{
    public int Day;
    public int Claim;
    public bool Skipped;

    public Dictionary<string, object> AsDict()
    {
        Dictionary<string, object> res = new Dictionary<string, object>();

        res.Add("day", Day);
        res.Add("claim", Claim);
        res.Add("skip next day", Skipped);

        return res;
    }
}

public struct GameStartEventParams
{
    public string Character;
    public BattleTypeEnum GameType;

    public Dictionary<string, object> AsDict()
    {
        Dictionary<string, object> p = new Dictionary<string, object>();
        p.Add("character", Character);
        // The enum is turned into a readable label through BattleTypeAnalytics.
        p.Add("type game", AnalyticsManager.BattleTypeAnalytics(GameType));
        return p;
    }
}

public struct GameEndEventParams
{
    public BattleTypeEnum GameType;
    public string Character;
    public int Duration;
    public int NumberOfShots;
    public float Accuracy;
    public int TotalGames;
    public bool Fatality;
    public bool Win;
    public bool IsExit;

    /// <summary>
    /// Shape for a game quit before it ended; it drops the game count, fatality and result, which
    /// only a finished game has.
    /// </summary>
    public Dictionary<string, object> AsExitDict()
    {
        Dictionary<string, object> p = new Dictionary<string, object>();
        p.Add("type game", AnalyticsManager.BattleTypeAnalytics(GameType));
        p.Add("character", Character);
        p.Add("duration", Duration);
        p.Add("number of shots", NumberOfShots);
        p.Add("accuracy", Accuracy);

        return p;
    }
    /// <summary>
    /// Tutorial shape: no game type or character, only duration, shots and accuracy.
    /// </summary>
    public Dictionary<string, object> AsTutorialDict()
    {
        Dictionary<string, object> p = new Dictionary<string, object>();
        p.Add("duration", Duration);
        p.Add("number of shots", NumberOfShots);
        p.Add("accuracy", Accuracy);

        return p;
    }

    public Dictionary<string, object> AsDict()
    {
        Dictionary<string, object> p = new Dictionary<string, object>();
        p.Add("type game", AnalyticsManager.BattleTypeAnalytics(GameType));
        p.Add("character", Character);
        p.Add("duration", Duration);
        p.Add("number of shots", NumberOfShots);
        p.Add("accuracy", Accuracy);
        p.Add("count game end", TotalGames);
        // Booleans are sent as the words yes/no and win/lose rather than true/false.
        p.Add("fatality", Fatality ? "yes" : "no");
        p.Add("result game", Win ? "win" : "lose");

        return p;
    }
}

public struct ThrowEventParams
{
    public string Player;
    public float Power;
    public float Angle;
    public bool Hit;
    public bool HeadshotHit;
    public float DistanceBetweenPlayers;
    public float HitDistanceFromPlayer;

    public Dictionary<string, object> AsDict()
    {
        Dictionary<string, object> res = new Dictionary<string, object>();

        // Floats go in unrounded, so power and angle keep full precision.
        res.Add("player", Player);
        res.Add("power", Power);
        res.Add("angle", Angle);
        res.Add("hit", Hit);
        res.Add("headshot", HeadshotHit);
        res.Add("distance_between_players", DistanceBetweenPlayers);
        res.Add("distance_from_target", HitDistanceFromPlayer);

        return res;
    }
}

public struct SecondChanceEventParams
{
    public bool ForGold;
    public bool ForAd;
    public bool TimedOut;
    public int SecondsLeft;

    public Dictionary<string, object> AsDict()
    {
        Dictionary<string, object> res = new Dictionary<string, object>();

        res.Add("for_gold", ForGold);
        res.Add("for_ad", ForAd);
        res.Add("timed_out", TimedOut);
        res.Add("seconds_left", SecondsLeft);

        return res;
    }

}
#endregion

public class AnalyticsManager : Singleton<AnalyticsManager>
{
    /// <summary>
    /// Names containing {0} are format strings filled with a step or count via string.Format, as
    /// TutorialFinishedEvent does with TUTORIAL_FINISHED.
    /// </summary>
    public const string FIRSTSTART_APP = "Launch first time";
    public const string START_APP = "Start app";
    public const string CLOSE_APP = "Close app";
    public const string GAME_START_EVENT = "Start game";
    public const string GAME_EXIT_EVENT = "Exit game";
    public const string GAME_END_EVENT = "End game";
    public const string GAMES_FINISHED_COUNT_EVENT = "Finish Battle {0}";
    public const string OPEN_CHEST_EVENT = "Open Chest";
    public const string OPEN_DAILY_BONUS_EVENT = "Open Daily bonus";
    public const string AD_SHOW = "Show ads";
    public const string AD_UNAVAILABLE = "Unavailable ads";
    public const string PUSH_NOTIFICATION_STATUS = "Push";
    public const string TUTORIAL_STARTED = "Start tutorial step {0}";
    public const string TUTORIAL_FINISHED = "End tutorial step {0}";
    public const string SUBSCRIPTION_EVENT = "Subscription";
    public const string BUY_EVENT = "Buy";
    public const string PURCHASE_EVENT = "Purchase";
    public const string SHOW_VIP_SCREEN_EVENT = "Show VIP screen";
    public const string CLICK_SUBSCRIPTION_BUTTON_EVENT = "Click Subscription Button";
    public const string NOTIFICATION_OPEN_EVENT = "Open Push";
    public const string RATE_APP_EVENT = "Show rating app";
    /// <summary>
    /// Default and Tutorial share one branch, so any type not listed, such as Battle, is reported
    /// as "classic".
    /// </summary>
    public static string BattleTypeAnalytics(BattleTypeEnum game_type)
    {
        switch (game_type)
        {
            case BattleTypeEnum.Ducks:
                return "ducks";
            case BattleTypeEnum.OnlinePVP:
                return "online PVP";
            case BattleTypeEnum.Tournament:
                return "tournament";
            default:
            case BattleTypeEnum.Tutorial:
                return "classic";
        }
    }

    /// <summary>
    /// State for ScreenChange: when the current screen was entered, and its name, where empty means
    /// no screen yet.
    /// </summary>
    private DateTime change_time;
    private string current_screen = string.Empty;

    public void SetPlayerInfo()
    {
    }

    public void FirstStartEvent()
    {
    }
    public void StartAppEvent()
    {
    }
    public void CloseAppEvent()
    {
    }

    public void GameStartEvent(GameStartEventParams start_game_params)
    {
        var properties = start_game_params.AsDict();
    }
    /// <summary>
    /// IsExit switches to the exit event name and the shorter exit dictionary.
    /// </summary>
    public void GameEndEvent(GameEndEventParams end_game_params)
    {
        var property = GAME_END_EVENT;
        var properties = end_game_params.AsDict();
        if (end_game_params.IsExit)
        {
            property = GAME_EXIT_EVENT;
            properties = end_game_params.AsExitDict();
        }
        // Only Battle games reach the milestone check.
        if(end_game_params.GameType == BattleTypeEnum.Battle)
        {
            // The count must equal 5, 10, 15 or 20 exactly when called; a count of 12 sends
            // nothing.
            if(Singleton<StatisticsManager>.Instance.MatchesCount == 5 
                || Singleton<StatisticsManager>.Instance.MatchesCount == 10
                || Singleton<StatisticsManager>.Instance.MatchesCount == 15
                || Singleton<StatisticsManager>.Instance.MatchesCount == 20)
            {
                Debug.Log("End game " + Singleton<StatisticsManager>.Instance.MatchesCount);
                Singleton<GameManager>.Instance.TenjinInstance.SendEvent("End game " + Singleton<StatisticsManager>.Instance.MatchesCount, "1");
            }
        }

    }
    public void GamesFinishedEvent(int count)
    {
    }

    public void ChestOpenedEvent(ChestOpenEventParams chest_params)
    {
        var properties = chest_params.AsDict();
    }
    public void DailyGiftEvent(DailyGiftEventParams daily_params)
    {
        var properties = daily_params.AsDict();
    }

    public void AdShowEvent(string type, string screen)
    {
        var properties = new Dictionary<string, object>
        {
            { "place ads", screen },
            { "type", type }
        };
    }

    public void AdUnavailableEvent(string type, string screen)
    {
        var properties = new Dictionary<string, object>
        {
            { "place ads", screen },
            { "type", type }
        };
    }

    public void PushNotificationStatus(bool status)
    {
        // This runs at most once: once the flag is stored, every later call returns here.
        if (CustomPlayerPrefs.GetBool("notification_status_sent", false))
            return;

        // wait_till_save is passed so the flag is saved as part of this call.
        CustomPlayerPrefs.SetBool("notification_status_sent", true, wait_till_save: true);
    }
    public void NotificationOpen(string type)
    {
    }
    public void RateApp()
    {
    }
    public void TutorialStartedEvent(int step = 1)
    {
        // Only step 1 is reported; other steps do nothing.
        if(step == 1)
        {
            Debug.Log("Start tutorial step 1");
            Singleton<GameManager>.Instance.TenjinInstance.SendEvent("Start tutorial step 1", "1");
        }                  
    }
    public void TutorialFinishedEvent(GameEndEventParams end_game_params, int step = 1)
    {
        var property = string.Format(TUTORIAL_FINISHED,step);
        // Only the end of step 2 of a Tutorial-type game is reported; step 1 or other game types
        // do nothing.
        if(end_game_params.GameType == BattleTypeEnum.Tutorial && step == 2)
        {
            Debug.Log("End tutorial step " + step);
            Singleton<GameManager>.Instance.TenjinInstance.SendEvent("End tutorial step " + step, "1");
        }
    }

    /// <summary>
    /// Purchases default to the in-game Buy shape. A Money purchase switches to the Purchase shape
    /// and registers its receipt; a Money purchase needs a Product because AsPurchaseDict reads it.
    /// </summary>
    public void BuyEvent(BuyEventParams buy_params)
    {
        var property = BUY_EVENT;
        var properties = buy_params.AsBuyDict();

        if (buy_params.BuyType == BuyType.Money)
        {
            property = PURCHASE_EVENT;
            properties = buy_params.AsPurchaseDict();
            Singleton<PaymentsAppStoreService>.Instance.ReqisterReceipt(buy_params.Product, buy_params.Place);
        }

        // Any purchase that carries a Product, whatever its BuyType, is also forwarded as a
        // transaction.
        if (buy_params.Product != null)
        {
            RegisterTenjinIAP(buy_params.Product);
        }
    }

    /// <summary>
    /// Subscriptions always register their receipt, so buy_params.Product must be set.
    /// </summary>
    public void SubscriptionEvent(BuyEventParams buy_params)
    {
        var property = SUBSCRIPTION_EVENT;
        var properties = buy_params.AsPurchaseDict();
        Singleton<PaymentsAppStoreService>.Instance.ReqisterReceipt(buy_params.Product, buy_params.Place);
    }

    public void ShowVIPScreenEvent(string place)
    {
        var property = SHOW_VIP_SCREEN_EVENT;
        var properties = new Dictionary<string, object>
        {
            { "place", place }
        };
    }

    public void ClickSubscriptionButtonEvent(BuyEventParams buyParams)
    {
        var property = CLICK_SUBSCRIPTION_BUTTON_EVENT;
        var properties = buyParams.AsClickDict();
    }

    /// <summary>
    /// Decodes the store receipt JSON. On success it expects a Payload key holding a second JSON
    /// string with json and signature keys; the casts and indexers throw if those are missing.
    /// Quantity is always 1.
    /// </summary>
    public void RegisterTenjinIAP(Product product)
    {
        string localizedPrice = product.metadata.localizedPriceString;
        string ISOCurrencyCode = product.metadata.isoCurrencyCode;
        string productIdentifier = product.definition.id;

        var receiptDict = UnityEngine.Purchasing.MiniJson.JsonDecode(product.receipt) as Dictionary<string, object>;
        double price = 0;
        // TryParse leaves price at 0 when the string does not parse, for example a localized price
        // carrying a currency symbol.
        double.TryParse(localizedPrice, out price);
        // A receipt that is not a JSON object is still reported, with the price but a null receipt
        // and signature.
        if (receiptDict == null)
        {
            CompletedAndroidPurchase(productIdentifier, ISOCurrencyCode, 1, price, null, null);
            Debug.Log("RegisterTenjinIAP Invalid Receipt: " + product.receipt);
            return;
        }

        var payload = (string)receiptDict["Payload"];

        var payloadDict = UnityEngine.Purchasing.MiniJson.JsonDecode(payload) as Dictionary<string, object>;
        string json = (string)payloadDict["json"];
        string signature = (string)payloadDict["signature"];

        CompletedAndroidPurchase(productIdentifier, ISOCurrencyCode, 1, price, json, signature);
    }

    /// <summary>
    /// Android form: the receipt and signature are passed and the transaction id is null.
    /// </summary>
    public void CompletedAndroidPurchase(string ProductId, string CurrencyCode, int Quantity, double UnitPrice, string Receipt, string Signature)
    {
        var instance = Tenjin.getInstance("API_KEY");
        instance.Transaction(ProductId, CurrencyCode, Quantity, UnitPrice, null, Receipt, Signature);
    }

    /// <summary>
    /// iOS form: the transaction id and receipt are passed and the signature is null.
    /// </summary>
    public void CompletedIosPurchase(string ProductId, string CurrencyCode, int Quantity, double UnitPrice, string TransactionId, string Receipt)
    {
        var instance = Tenjin.getInstance("API_KEY");
        instance.Transaction(ProductId, CurrencyCode, Quantity, UnitPrice, TransactionId, Receipt, null);
    }

    /// <summary>
    /// Repeating the current screen is ignored. The first change reports no duration because no
    /// screen was open before it. Entering Menu and then Shop 12 s later reports Menu with 12
    /// seconds.
    /// </summary>
    public void ScreenChange(string from, string to)
    {
        if (to == current_screen)
            return;

        ScreenChangeEvent(to);

        if (current_screen != string.Empty)
        {
            var duration = (DateTime.Now - change_time).TotalSeconds;
            ScreenDurationEvent(current_screen, duration);
        }
        current_screen = to;
        change_time = DateTime.Now;
    }

    public void StartBuyEvent(BuyEventParams buy_params)
    {

    }

    public void FailedBuyEvent(BuyEventParams buy_params)
    {

    }
    public void ScreenChangeEvent(string screen)
    {
    }
    public void ScreenDurationEvent(string screen, double duration)
    {
    }

    public void CharactersChangedEvent(int count)
    {
    }

    public void ButtonPressed(string name)
    {
    }

    public void GoldAddedEvent(int count)
    {
    }

    public void BattlesWonEvent(int count)
    {
    }

    public void ThrowEvent(ThrowEventParams throw_params)
    {
    }

    public void SecondChanceEvent(SecondChanceEventParams second_chance_params)
    {
    }

    public void TutorialSkippedEvent()
    {
    }

    public void RewardsReceivedEvent(int count)
    {
    }
}
