/*
 * A shop entry whose price text, amount and currency come from the store product named by Name,
 * fetched again on every read. Buying it grants the configured item, and the no-ads product also
 * switches ads off.
 */
using EasyMobile;
using UnityEngine;

/// <summary>
/// A shop entry; Name is also the store product, which gives its price.
/// </summary>
[System.Serializable]
public class IAPShopItem
{
    public enum IAPSpecialItem
    {
        None,
        WatchAds,
        Offerwall,
    }

    public const string NoAdsName = "No_ads";

    public string Name;
    public int Order;
    public bool Enabled = true;
    public Sprite Background;
    public Sprite Icon;
    public bool OnSale;
    public string Description = string.Empty;
    public IAPSpecialItem SpecialItemName;
    public string SpecialItemText;
    public ItemConfiguration Item;

    public bool IsActual()
    {
        // Only the Enabled flag decides.
        return Enabled;
    }

    public string MoneyValue
    {
        get { return GameManager.GetProductLocalizedString(Name); }
    }

    public decimal MoneyDecimal
    {
        get
        {
            var product = InAppPurchasing.GetProduct(Name);
            // A product the store does not know prices at 0.
            return product != null ? product.metadata.localizedPrice : 0;
        }
    }

    public string MoneyCurrency
    {
        get
        {
            var product = InAppPurchasing.GetProduct(Name);
            // The trailing space lets the code sit directly before a price; the result is empty
            // when the product is unknown.
            return product != null ? product.metadata.isoCurrencyCode + " " : string.Empty;
        }
    }

    public void GiveToPlayer()
    {
        // The item's own check runs before the grant. The no-ads product then sets both statistics
        // flags, and CanShowAds reads AdsRemoved.
        Item.CheckPlayer();
        Item.GiveToPlayer();
        if (Name == NoAdsName)
        {
            Singleton<StatisticsManager>.Instance.IsNoAdsPurchased = true;
            Singleton<StatisticsManager>.Instance.AdsRemoved = true;
        }
    }
}
