/*
 * Opens the in-app shop or the no-ads screen from the Menu scene and checks the listed items,
 * their prices and what buying does. Play.StorePays invokes the store's completion handler the way
 * a paid purchase would. A refused purchase, a rewarded video and a bought no-ads each get their
 * own test.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI.Extensions;
using Xunit;

public class ShopTests
{
    static IAPItem[] OpenShop()
    {
        Play.Start("Menu");
        Object.FindObjectOfType<OpenIAPButton>().OpenIAP();
        // One 0.1 s step lets the shop build its item list before the scroll's children are read.
        Program.Run(0.1f);
        return IAPScreen.Instance.IAPItemsScroll.ChildObjects.Select(g => g.GetComponent<IAPItem>()).ToArray();
    }

    static IAPItem Item(IAPItem[] items, string name) => items.First(i => i.ShopItem.Name == name);

    [Fact]
    public void TheShopListsItsActualItemsByOrderWithTheStorePrices()
    {
        var items = OpenShop();
        Assert.Equal(new[] { "Free_gold", "Gold_small", "Gold_big", "No_ads", "Offerwall" }, items.Select(i => i.ShopItem.Name));
        Assert.Equal(new[] { "Watch Ads", "USD 0.99", "USD 4.99", "USD 2.99", "" }, items.Select(i => i.PriceText.text));
        // Gold values are padded and grouped with a space, so 3000 reads "   3 000".
        Assert.Equal("   3 000", Item(items, "Gold_big").GoldValueText.text);
        Assert.True(Item(items, "Gold_big").SaleImage.gameObject.activeSelf);
        Assert.Equal("Free gold", Item(items, "Offerwall").ValueText.text);

        IAPScreen.Instance.SetMessage("shop");
        // Reopening the shop keeps the title set through SetMessage.
        Object.FindObjectOfType<OpenIAPButton>().OpenIAP();
        Assert.Equal("shop", IAPScreen.Instance.IAPTitle.text);
    }

    [Fact]
    public void TheStoreRefusesAMoneyItemAndTheWaitMessageCloses()
    {
        var items = OpenShop();
        var log = Play.Log(() => Item(items, "Gold_small").Buy());
        Assert.Contains("Store: purchase of Gold_small refused", log);
        // No text left under the game object shows the waiting message closed after the refusal.
        Assert.Empty(Play.Game.GetComponentsInChildren<UnityEngine.UI.Text>());
        Assert.Equal(0, Singleton<Player>.Instance.Gold);
    }

    [Fact]
    public void APaidItemGivesItsGoldAndRegistersTheReceipt()
    {
        var items = OpenShop();
        Item(items, "Gold_big").Buy();
        // Buy starts the purchase and StorePays completes it. That gives 3000 gold and registers
        // the receipt, and the list still holds 5 items.
        var log = Play.Log(() => Play.StorePays("Gold_big"));
        Assert.Equal(3000, Singleton<Player>.Instance.Gold);
        Assert.Contains("Receipt registered: Gold_big from in-app shop", log);
        Assert.Equal(5, IAPScreen.Instance.IAPItemsScroll.ChildObjects.Count);
    }

    [Fact]
    public void WatchingTheAdGivesTheGoldAndTheOfferwallShows()
    {
        var items = OpenShop();
        var log = Play.Log(() =>
        {
            Item(items, "Free_gold").Buy();
            Item(items, "Offerwall").Buy();
        });
        Assert.Contains("Ad: rewarded video shown at ItemStore", log);
        // Watching the rewarded video adds 100 gold, and the offerwall item shows the default
        // offerwall.
        Assert.Equal(100, Singleton<Player>.Instance.Gold);
        Assert.Contains("Offerwall shown: DefaultOfferWall", log);
    }

    [Fact]
    public void TheNoAdsScreenShowsItsPricesIsRefusedAndBackRestoresTheUI()
    {
        Play.Start("Menu");
        MainMenuScreen.Instance.OnNoAdsPressed();
        var screen = NoAdsScreen.Instance;
        Assert.Equal("USD 2.99", screen.PriceText.GetComponent<UnityEngine.UI.Text>().text);
        Assert.Equal("USD 5.99", screen.DiscountText.GetComponent<UnityEngine.UI.Text>().text);
        Assert.True(screen.CrossLine.activeSelf && !screen.NoConnectionText.activeSelf);
        // While the no-ads screen is open, the current character and the persistent screen are
        // hidden; Back brings both back.
        Assert.Null(GameObject.Find("CurrentCharacter"));
        Assert.Null(Object.FindObjectOfType<PersistentScreen>());

        Assert.Contains("refused", Play.Log(() => screen.OnClickBuy()));
        Assert.True(Play.Game.CanShowAds());
        Assert.True(MainMenuScreen.Instance.NoAdsButton.activeSelf);

        Menu.Back();
        Assert.NotNull(GameObject.Find("CurrentCharacter"));
        Assert.NotNull(Object.FindObjectOfType<PersistentScreen>());
        Assert.True(NoAdsScreen.Instance == null);
    }

    [Fact]
    public void BoughtNoAdsRemovesAdsForGoodAndItsButton()
    {
        Play.Start("Menu");
        MainMenuScreen.Instance.OnNoAdsPressed();
        Play.StorePays("No_ads");
        Assert.False(Play.Game.CanShowAds());
        Assert.False(MainMenuScreen.Instance.NoAdsButton.activeSelf);
        Assert.NotNull(GameObject.Find("CurrentCharacter"));
        // With ads removed, asking for an interstitial prints nothing.
        Assert.DoesNotContain("Ad:", Play.Log(() => GameAdManager.ShowInterstitial(null, EasyMobile.AdLocation.Settings)));
    }
}
