using UnityEngine;

public static class GameObjectExtension
{
    /// <summary>
    /// Moves the object, and with recursive its children, from one layer to another; objects on
    /// other layers stay.
    /// </summary>
    public static void SwitchLayer(this GameObject gameObject, int from, int to, bool recursive)
    {
        if (gameObject.layer == from)
            gameObject.layer = to;
        if (!recursive)
            return;
        foreach (Transform child in gameObject.transform)
            child.gameObject.SwitchLayer(from, to, true);
    }
}
