// Stand-in for EasyMobile's in-app purchasing (the store and billing). The store answers unpaid:
// every purchase fails, a restore completes with nothing owned. Its product list is products.json.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.Purchasing;

namespace EasyMobile
{
    public class IAPProduct
    {
        public string Name;
        public decimal Price;
        public string Currency;
    }

    public static class InAppPurchasing
    {
        static List<IAPProduct> products;

        static List<IAPProduct> Products => products ??=
            JsonConvert.DeserializeObject<List<IAPProduct>>(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "products.json")));

        public static event Action<IAPProduct> PurchaseCompleted = p => { };
        public static event Action<IAPProduct> PurchaseFailed = p => { };
        public static event Action RestoreCompleted = () => { };
        public static event Action RestoreFailed = () => { };

        /// <summary>
        /// In this stub every purchase fails at once, whereas EasyMobile opens the store's purchase
        /// flow.
        /// </summary>
        public static void Purchase(string productName)
        {
            Debug.Log("Store: purchase of " + productName + " refused");
            PurchaseFailed(GetIAPProductByName(productName));
        }

        public static void RestorePurchases()
        {
            Debug.Log("Store: nothing to restore");
            RestoreCompleted();
        }

        /// <summary>
        /// Always false in this stub, unlike EasyMobile, which reports whether the store holds the
        /// product as owned.
        /// </summary>
        public static bool IsProductOwned(string productName) => false;

        public static IAPProduct GetIAPProductByName(string productName) => Products.FirstOrDefault(p => p.Name == productName);

        public static Product GetProduct(string productName)
        {
            var p = GetIAPProductByName(productName);
            return p == null ? null : new Product
            {
                definition = new ProductDefinition { id = p.Name },
                metadata = new ProductMetadata
                {
                    localizedPrice = p.Price,
                    localizedPriceString = p.Currency + " " + p.Price.ToString(System.Globalization.CultureInfo.InvariantCulture),
                    isoCurrencyCode = p.Currency,
                },
            };
        }
    }
}
