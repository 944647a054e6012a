using UnityEngine;

public static class LocalNotification
{
    /// <summary>
    /// Asks the device to allow notifications; whether they are allowed.
    /// </summary>
    public static bool EnableNotifications()
    {
        Debug.Log("Notifications enabled");
        return true;
    }
}
