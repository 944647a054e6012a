using UnityEngine;

/// <summary>
/// Remote settings, read from Resources/RemoteSettings.
/// </summary>
public class RSManager : MonoBehaviour
{
    public bool VIPScreenFirstStart;

    private void Awake()
    {
        JsonUtility.FromJsonOverwrite(Resources.Load<TextAsset>("RemoteSettings").text, this);
    }
}
