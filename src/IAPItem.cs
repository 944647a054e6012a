/*
 * Fills one shop entry's UI from an IAPShopItem: Init stores the item and calls UpdateShopItem,
 * which IAPScreen also calls again when it is enabled to refresh existing entries. Ordinary items
 * show a formatted gold amount, while special items show text, except watch-ads items, which
 * return to the gold layout with a localized "Watch Ads" price. Buy passes the stored item to the
 * IAPScreen singleton, which runs the purchase.
 */
using UnityEngine;
using EasyMobile;
using UnityEngine.Purchasing;
using UnityEngine.UI;

public class IAPItem : MonoBehaviour {

    [HideInInspector]
    public IAPShopItem ShopItem;

    private IAPScreen _iapScreen;

    //ui
    public Button MainButton;
    public Image BackgroundImage;

    public Image IconImage;

    public Image SaleImage;
    public GameObject GoldValueObject;
    public Text GoldValueText;
    public GameObject TextValueObject;
    public Text ValueText;

    public Text PriceText;
    public Text DescriptionText;

    public void UpdateShopItem()
    {
        BackgroundImage.sprite = ShopItem.Background;
        IconImage.sprite = ShopItem.Icon;
        SaleImage.gameObject.SetActive(ShopItem.OnSale);
        PriceText.text = ShopItem.MoneyValue;
        // The description is only ever switched on here; nothing in this method hides it when
        // Description is empty.
        if (ShopItem.Description.Length > 0)
        {
            DescriptionText.text = ShopItem.Description.Localized();
            DescriptionText.gameObject.SetActive(true);
        }

       
        if (ShopItem.SpecialItemName != IAPShopItem.IAPSpecialItem.None)
        {
            GoldValueObject.SetActive(false);
            TextValueObject.SetActive(true);
            // Watch-ads text is shown as stored, while other special text is localized.
            ValueText.text = ShopItem.SpecialItemName == IAPShopItem.IAPSpecialItem.WatchAds ? ShopItem.SpecialItemText : ShopItem.SpecialItemText.Localized();

            // Only WatchAds has a case; other special items keep the text layout set just above.
            switch (ShopItem.SpecialItemName)
            {
                case IAPShopItem.IAPSpecialItem.WatchAds:
                    GoldValueObject.SetActive(true);
                    TextValueObject.SetActive(false);
                    // For watch-ads items SpecialItemText holds the amount, so it goes in the gold
                    // field, and the price label becomes the localized "Watch Ads".
                    GoldValueText.text = "" + ShopItem.SpecialItemText;
                    PriceText.text = "Watch Ads".Localized();
                    break;
            }
        }
        else
        {
            GoldValueObject.SetActive(true);
            TextValueObject.SetActive(false);
            // The custom format groups digits in threes separated by spaces.
            GoldValueText.text = ShopItem.Item.Value.ToString("# ### ### ### ###");
        }


    }
    /// <summary>
    /// ShopItem must be assigned before UpdateShopItem, since every value it shows is read from
    /// ShopItem.
    /// </summary>
    public void Init(IAPShopItem config, IAPScreen iap_screen, int page)
    {
        _iapScreen = iap_screen;
        ShopItem = config;
        UpdateShopItem();
    }

    public void Buy()
    {
        IAPScreen.Instance.StartPurchase(ShopItem);
    }
}
