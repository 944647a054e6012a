/*
 * Opens a chest by giving the player its first item and reporting the place, the item's name and
 * its value to analytics. OnFinished fires whenever the component is disabled.
 */
using System;
using UnityEngine;

public class ChestPopup : MonoBehaviour
{
    /// <summary>
    /// The empty default handler lets OnFinished be invoked with no subscribers.
    /// </summary>
    public event Action OnFinished = () => { };

    /// <summary>
    /// Gives the chest's drawn item, which GetItems puts first.
    /// </summary>
    public void Open(ChestConfiguration chest, string place)
    {
        var item = chest.GetItems()[0];
        item.GiveToPlayer();
        Singleton<AnalyticsManager>.Instance.ChestOpenedEvent(new ChestOpenEventParams
        {
            Place = place,
            Reward = item.RealName,
            Value = item.Value,
        });
    }

    private void OnDisable()
    {
        OnFinished();
    }
}
