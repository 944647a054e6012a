using UnityEngine;

/// <summary>
/// Remote settings, at their defaults.
/// </summary>
public class RSManager : MonoBehaviour
{
    public bool VIPScreenFirstStart;
}
