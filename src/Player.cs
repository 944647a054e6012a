using System;
using UnityEngine;

public class Player : MonoBehaviour
{
    /// <summary>
    /// The new gold and the amount added.
    /// </summary>
    public static event Action<int, int> OnGoldChanged = (value, difference) => { };

    public int Gold
    {
        get { return CustomPlayerPrefs.GetInt("Gold"); }
        private set { CustomPlayerPrefs.SetInt("Gold", value); }
    }

    public void AddGold(int value)
    {
        Gold += value;
        OnGoldChanged(Gold, value);
    }

    /// <summary>
    /// Gold is bought as a consumable, so the store holds nothing of the player's to restore.
    /// </summary>
    public void Restore()
    {
    }
}
