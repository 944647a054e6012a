/*
 * Count-style reward paying 100 coins that uses the Win reward type and the reward manager's
 * WinsNumber, the same settings as PlayerRewardWin.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Rewards/Shot Spree",fileName = "RewardShotSpree")]
public class PlayerRewardShotSpree : PlayerReward
{
    public PlayerRewardShotSpree()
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
