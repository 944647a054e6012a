// Stand-in for the IronSource SDK's offerwall: always available, showing it is printed.
using UnityEngine;

public class IronSource
{
    public static IronSource Agent { get; } = new IronSource();

    public bool isOfferwallAvailable() => true;

    public void showOfferwall(string placementName) => Debug.Log("Offerwall shown: " + placementName);
}
