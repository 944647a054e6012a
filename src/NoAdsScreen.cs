/*
 * Sells the No Ads product through EasyMobile in-app purchasing. Show opens the screen and hides
 * every object in the static DisabledObjects list, and both back and a completed purchase show
 * those objects again. While enabled, the screen listens for purchase results. A success logs
 * analytics, plays a sound, grants the shop item, raises OnPurchaseNoAds and closes the screen. In
 * the editor, buying skips the store and runs the success path directly.
 */
using System.Collections.Generic;
using EasyMobile;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

public class NoAdsScreen : SimpleMenu<NoAdsScreen>
{
	public string IAPName = "No_ads";

	public GameObject DiscountText;
	public GameObject PriceText;
	public GameObject CrossLine;
	public GameObject NoConnectionText;

	public delegate void NoAdsEvent();

    public event NoAdsEvent OnPurchaseNoAds;

    protected IAPShopItem _currentShopItem;
    /// <summary>
    /// The item is looked up by IAPName in the shop config on first read and then cached.
    /// </summary>
    protected IAPShopItem CurrentShopItem
    {
        get
        {
            if (_currentShopItem == null)
            {
                _currentShopItem = Singleton<GameManager>.Instance.Config.Shop.GetShopItemByName(IAPName);
            }
            return _currentShopItem;
        }
        set
        {
            _currentShopItem = value;
        }
    }

    protected static List<GameObject> _disabledObjects;
    /// <summary>
    /// The list is static, so it outlives any one screen instance. Callers add objects before Show,
    /// and null entries are skipped when toggling.
    /// </summary>
    public static List<GameObject> DisabledObjects
    {
        get
        {
            if (_disabledObjects == null)
            {
                _disabledObjects = new List<GameObject>();
            }
            return _disabledObjects;
        }
        set
        {
            _disabledObjects = value;
        }
    }

    protected static void ToggleUI(bool isActivate)
    {
        foreach(var obj in DisabledObjects)
        {
            if (obj != null)
            {
                obj.SetActive(isActivate);
            }
        }
    }

    public static void Show()
    {
        GameAdManager.UnmuteGame();
        Open();
        ToggleUI(false);
    }

    public override void OnBackPressed()
    {
        ToggleUI(true);
        Close();
    }

    private void OnEnable()
    {
        // Register callbacks.
        InAppPurchasing.PurchaseCompleted += PurchaseCompletedHandler;
        InAppPurchasing.PurchaseFailed += PurchaseFailedHandler;

        // A positive MoneyDecimal shows a struck-through higher price: 2.99 doubles to 5.98, is
        // truncated to 5 and reads as the currency followed by 5.99. Otherwise the cross line is
        // hidden and NoConnectionText is shown instead.
        PriceText.GetComponent<Text>().text = CurrentShopItem.MoneyValue;
        if (CurrentShopItem.MoneyDecimal > 0)
        {
            DiscountText.GetComponent<Text>().text = CurrentShopItem.MoneyCurrency + (int)(CurrentShopItem.MoneyDecimal * 2) + ".99";
            NoConnectionText.SetActive(false);
            CrossLine.SetActive(true);
        }
        else
        {
            NoConnectionText.SetActive(true);
            CrossLine.SetActive(false);
        }
    }

    private void OnDisable()
    {
        // Remove callbacks.
        InAppPurchasing.PurchaseCompleted -= PurchaseCompletedHandler;
        InAppPurchasing.PurchaseFailed -= PurchaseFailedHandler;
    }

    private void PurchaseCompletedHandler(IAPProduct product)
    {
        // Close "Connecting to IAP" popup if open.
        Singleton<GameManager>.Instance.CloseMessages();

        // Analytics are logged only when the store returns the product. The reward, the UI restore
        // and the event need only the shop item, and the screen closes either way.
        if (CurrentShopItem != null)
        {
            var unityProduct = InAppPurchasing.GetProduct(product.Name);
            if (unityProduct != null)
            {
                Singleton<AnalyticsManager>.Instance.BuyEvent(new BuyEventParams()
                {
                    BuyType = BuyType.Money,
                    Place = "no_ads menu",
                    ProductName = CurrentShopItem.Name,
                    Cost = (double)unityProduct.metadata.localizedPrice,
                    Product = unityProduct,
                });
            }

            Singleton<SoundManager>.Instance.PlayEffect(SoundManager.Effects.Purchase);

            CurrentShopItem.GiveToPlayer();

            ToggleUI(true);

            if (OnPurchaseNoAds != null)
            {
                OnPurchaseNoAds();
            }
        }

        Close();
    }

    private void PurchaseFailedHandler(IAPProduct product)
    {
        // Close "Connecting to IAP" popup if open.
        Singleton<GameManager>.Instance.CloseMessages();
    }

    public void OnClickBuy()
    {
        // With no network an error is shown and nothing is bought. Otherwise a wait message stays
        // up until one of the purchase handlers closes it.
        GameManager.RefreshOldCurrentScreen();

        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            Singleton<GameManager>.Instance.ShowError(StringExtension.Localized("Try again later"), StringExtension.Localized("Can not connect to Store"));
        }
        else
        {
            Singleton<GameManager>.Instance.ShowMessage(StringExtension.Localized("Please wait"), StringExtension.Localized("Connecting to IAP Service"));

            // In the editor the store is bypassed, and the completion handler runs at once with
            // the product found by name.
            if (ApplicationPlatform.IsEditor())
            {
				var iapProduct = InAppPurchasing.GetIAPProductByName(CurrentShopItem.Name);
				PurchaseCompletedHandler(iapProduct);
			}
			else
			{
				InAppPurchasing.Purchase(CurrentShopItem.Name);
			}
		}
	}
}
