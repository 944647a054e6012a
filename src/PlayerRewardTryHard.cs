/*
 * Count-style reward paying 25 coins that shows TryhardNumber from the reward manager, with
 * IsShowNumber on and IsProgress off.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Rewards/Try Hard",fileName = "RewardTryHard")]
public class PlayerRewardTryHard : PlayerReward
{
    public PlayerRewardTryHard()
    {
        RewardType = PlayerRewardType.TryHard;
        IsShowNumber = true;
        IsProgress = false;
        Coins = 25;
    }

    public override int Number()
    {
        return Singleton<PlayerRewardManager>.Instance.TryhardNumber;
    }
}
