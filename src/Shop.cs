/*
 * Asset of in-app shop items and deals. Items are found by their exact Name, and null comes back
 * when none matches.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[CreateAssetMenu]
public class Shop : ScriptableObject
{
    public List<IAPShopItem> IAPItems;
    public List<DealBase> Deals;

    public IAPShopItem GetShopItemByName(string name)
    {
        return IAPItems.FirstOrDefault(i => i.Name == name);
    }
}
