/*
 * Shop menu that lists the currently active configured shop items and carries out their purchases.
 * PopulateIAPItems rebuilds the scroll from GameManager's shop config sorted by Order, at Start
 * and again after each purchase result, while OnEnable refreshes existing entries and subscribes
 * to EasyMobile purchase events. StartPurchase remembers the chosen item in _currentShopItem and,
 * by its special type, opens an IronSource offerwall, shows a rewarded video whose callback is
 * GiveGoldForAds, or starts a store purchase whose completion handler grants the item.
 */
using UnityEngine;
using System.Collections.Generic;
using EasyMobile;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using System;

public class IAPScreen : SimpleMenu<IAPScreen> {

    private List<IAPShopItem> _IAPItemsList;
    private IAPShopItem _currentShopItem;

    public GameObject IAPItemPrefab;
    public HorizontalScrollSnap IAPItemsScroll;

    public GameObject IAPItemList;

    public Text IAPTitle;

    void Awake()
    {
         _IAPItemsList = new List<IAPShopItem>();
    }

    private void PopulateIAPItems()
    {
        GameObject[] items = null;
        // The removed children come back through the out array and are destroyed here before the
        // list is rebuilt.
        IAPItemsScroll.RemoveAllChildren(out items);
        foreach (var item in items)
            Destroy(item);

        int page_index = 0;

        // Clearing first keeps repeated rebuilds from piling up the same config items.
        _IAPItemsList.Clear();

        _IAPItemsList.AddRange(GameManager.Instance.Config.Shop.IAPItems);


        // Ascending by Order; List.Sort is not stable, so items with equal Order may appear in
        // either order.
        _IAPItemsList.Sort((i1, i2) => i1.Order.CompareTo(i2.Order));

        foreach (IAPShopItem shop_item in _IAPItemsList.ToArray())
        {
            // Items failing IsActual are skipped, and page_index counts only placed entries, so
            // pages are numbered 0, 1, 2 by display position.
            if (!shop_item.IsActual())
                continue;

            GameObject new_item = Instantiate(IAPItemPrefab);
            // Passing false keeps the prefab's local layout instead of its world position under
            // the new parent.
            new_item.transform.SetParent(IAPItemList.transform, false);
            new_item.GetComponent<IAPItem>().Init(shop_item, this, page_index);
            page_index++;
            IAPItemsScroll.AddChild(new_item);
        }
    }

    public void SetMessage(string message)
    {
        IAPTitle.text = message;
    }

    private void UpdateIAPItems()
    {
        foreach (var go in IAPItemsScroll.ChildObjects)
        {
            go.GetComponent<IAPItem>().UpdateShopItem();
        }
    }

    public static new void Show()
    {
        Open();
        // Each Show raises this menu's canvas sorting order to 3.
        Instance.GetCanvas().sortingOrder = 3;
    }

    private void OnEnable()
    {
        InAppPurchasing.PurchaseCompleted += PurchaseCompletedHandler;
        InAppPurchasing.PurchaseFailed += PurchaseFailedHandler;
        // Refreshes the texts of entries that already exist, and points the canvas at the current
        // main camera.
        UpdateIAPItems();
        GetComponent<Canvas>().worldCamera = Camera.main;
    }

    private void OnDisable()
    {
        InAppPurchasing.PurchaseCompleted -= PurchaseCompletedHandler;
        InAppPurchasing.PurchaseFailed -= PurchaseFailedHandler;
    }


    void PurchaseCompletedHandler(IAPProduct product)
    {
        // Closes the "Please wait" message that StartPurchase shows before a store purchase.
        GameManager.Instance.CloseMessages();

        // A completion with no item started from this screen grants nothing, but the list is still
        // rebuilt below.
        if (_currentShopItem != null)
        {
            // The product is looked up again by name to read its localized price for the analytics
            // event.
            var iapProduct = InAppPurchasing.GetProduct(product.Name);
            Singleton<AnalyticsManager>.Instance.BuyEvent(new BuyEventParams()
            {
                BuyType = BuyType.Money,
                Place = "in-app shop",
                ProductName = _currentShopItem.Name,
                Cost = (double)iapProduct.metadata.localizedPrice,
                Product = iapProduct
            });

            Singleton<SoundManager>.Instance.PlayEffect(SoundManager.Effects.Purchase);
            _currentShopItem.GiveToPlayer();
        }

        // Rebuilding after success and after failure keeps the shown entries in line with each
        // item's IsActual after the purchase.
        PopulateIAPItems();

    }

    void PurchaseFailedHandler(IAPProduct product)
    {
        GameManager.Instance.CloseMessages();
        PopulateIAPItems();
    }

    public void GiveGoldForAds(bool success)
    {
        // A video not watched through grants nothing; otherwise the item chosen in StartPurchase
        // is given.
        if (success == false)
            return;
        _currentShopItem.GiveToPlayer();
    }

    public void StartPurchase(IAPShopItem shop_item)
    {
        GameManager.RefreshOldCurrentScreen();
        _currentShopItem = shop_item;


        switch (shop_item.SpecialItemName)
        {
            case IAPShopItem.IAPSpecialItem.Offerwall:
                // When no offerwall is available, an error dialog is shown and nothing is granted.
                if (IronSource.Agent.isOfferwallAvailable())
                {
                    IronSource.Agent.showOfferwall("DefaultOfferWall");
                }
                else
                {
                    GameManager.Instance.ShowError("Sorry no ads".Localized(),"Reward ad is not available now".Localized());
                }
                break;
            case IAPShopItem.IAPSpecialItem.WatchAds:
                GameAdManager.ShowVideoForReward(GiveGoldForAds,AdLocation.ItemStore,"free coins in-app");
                break;
            default:
                // This message stays open until PurchaseCompletedHandler or PurchaseFailedHandler
                // closes it; the purchase uses the item's Name, the same key the completion
                // handler passes to GetProduct.
                GameManager.Instance.ShowMessage("Please wait".Localized(), "Connecting to IAP Service".Localized());
                InAppPurchasing.Purchase(_currentShopItem.Name);
                break;
        }







    }

    // Use this for initialization
    void Start ()
    {
        PopulateIAPItems();
    }
	
	// Update is called once per frame
	void Update () {
	
	}
}
