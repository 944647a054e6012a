using UnityEngine;

[CreateAssetMenu(menuName = "Rewards/Fatality", fileName = "RewardFatality")]
public class PlayerRewardFatality : PlayerReward
{
    /// <summary>
    /// Sets IsShowNumber instead of IsProgress, as the count-based rewards do; pays 25 coins.
    /// </summary>
    public PlayerRewardFatality()
    {
        RewardType = PlayerRewardType.Fatality;
        IsShowNumber = true;
        IsProgress = false;
        Coins = 25;
    }

    public override int Number()
    {
        return Singleton<PlayerRewardManager>.Instance.FatalityNumber;
    }
}
