using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// Stand-in for the game's payments server, which would check the receipt: it is printed.
/// </summary>
public class PaymentsAppStoreService : MonoBehaviour
{
    public void ReqisterReceipt(Product product, string place)
    {
        Debug.Log("Receipt registered: " + product.definition.id + " from " + place);
    }
}
