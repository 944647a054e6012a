/*
 * Progress reward paying 100 coins that tracks the daily gifts opened, taken from the statistics
 * manager, against DailyBonesesNumber, which is 10 by default.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Rewards/Bounty Hunter", fileName = "RewardBountyHunter")]
public class PlayerRewardBountyHunter : PlayerReward
{
    public int DailyBonesesNumber = 10;

    public PlayerRewardBountyHunter()
    {
        RewardType = PlayerRewardType.BountyHunter;
        IsShowNumber = false;
        IsProgress = true;
        Coins = 100;
    }

    public override int TotalNumber()
    {
        return DailyBonesesNumber;
    }

    public override int Number()
    {
        return Singleton<StatisticsManager>.Instance.DailyGiftsOpened;
    }
}
