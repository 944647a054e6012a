// Stand-in for Unity IAP's product types and its MiniJson decoder (handed on to Newtonsoft.Json).
using System.Collections.Generic;
using Newtonsoft.Json;

namespace UnityEngine.Purchasing
{
    public class Product
    {
        public ProductDefinition definition;
        public ProductMetadata metadata;
        public string receipt;
    }

    public class ProductDefinition
    {
        public string id;
    }

    public class ProductMetadata
    {
        public decimal localizedPrice;
        public string localizedPriceString;
        public string isoCurrencyCode;
    }

    public static class MiniJson
    {
        /// <summary>A JSON object as a dictionary; null when the text is not one.</summary>
        public static object JsonDecode(string json)
        {
            try
            {
                return JsonConvert.DeserializeObject<Dictionary<string, object>>(json);
            }
            catch (System.Exception)
            {
                return null;
            }
        }
    }
}
