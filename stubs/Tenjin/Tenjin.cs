// Stand-in for the Tenjin attribution SDK: events and transactions are printed.
using UnityEngine;

public class BaseTenjin
{
    public void SendEvent(string eventName, string eventValue) => Debug.Log("Tenjin event: " + eventName + " " + eventValue);

    public void Transaction(string productId, string currencyCode, int quantity, double unitPrice, string transactionId, string receipt, string signature) =>
        Debug.Log($"Tenjin transaction: {productId} {quantity} x {unitPrice} {currencyCode} receipt={receipt ?? "none"} signature={signature ?? "none"}");
}

public static class Tenjin
{
    static readonly BaseTenjin instance = new BaseTenjin();

    /// <summary>
    /// The key is ignored here; the real SDK is initialized with it.
    /// </summary>
    public static BaseTenjin getInstance(string apiKey) => instance;
}
