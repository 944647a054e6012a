using UnityEngine;

public class PlayerReward : ScriptableObject
{
    public PlayerRewardType RewardType;
    public bool IsShowNumber;
    public bool IsProgress;
    public int Coins;

    public virtual int Number()
    {
        return 0;
    }

    public virtual int TotalNumber()
    {
        return 0;
    }

    /// <summary>
    /// A count can always grow; a progress is reachable until it is complete.
    /// </summary>
    public virtual bool IsReachable()
    {
        return !IsProgress || Number() < TotalNumber();
    }
}
