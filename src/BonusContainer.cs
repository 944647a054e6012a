using UnityEngine;

/// <summary>
/// The chest bonus of a screen; none of the game's scenes holds one, so there is nothing to reset.
/// </summary>
public class BonusContainer : MonoBehaviour
{
    public void ResetChest()
    {
    }
}
