/*
 * Serializable player settings for a match; the aim block only says whether fatality is automatic.
 */
using UnityEngine;

[System.Serializable]
public class BattleMatchAim
{
    public bool IsAutoFatality;
}

[System.Serializable]
public class BattleMatchPlayer
{
    public BattleMatchAim Aim;
}
