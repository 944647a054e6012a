/*
 * Count-style reward paying 100 coins that shows the reward manager's WinsNumber, with
 * IsShowNumber on and IsProgress off.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Rewards/Win", fileName = "RewardWin")]
public class PlayerRewardWin : PlayerReward
{
    public PlayerRewardWin()
    {
        RewardType = PlayerRewardType.Win;
        IsShowNumber = true;
        IsProgress = false;
        Coins = 100;
    }

    public override int Number()
    {
        return Singleton<PlayerRewardManager>.Instance.WinsNumber;
    }
}
