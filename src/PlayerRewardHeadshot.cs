/*
 * Count-style reward paying 10 coins that shows the reward manager's headshot count, with
 * IsShowNumber on and IsProgress off.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Rewards/Headshot", fileName = "RewardHeadshot")]
public class PlayerRewardHeadshot : PlayerReward
{
    public PlayerRewardHeadshot()
    {
        RewardType = PlayerRewardType.Headshot;
        IsShowNumber = true;
        IsProgress = false;
        Coins = 10;
    }

    public override int Number()
    {
        return Singleton<PlayerRewardManager>.Instance.HeadshotNumber;
    }
}
