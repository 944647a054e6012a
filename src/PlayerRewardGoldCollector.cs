/*
 * Progress reward paying 100 coins whose number is the player's current gold.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Rewards/Gold Collector", fileName = "RewardGoldCollector")]
public class PlayerRewardGoldCollector : PlayerReward
{
    public int GoldNumber = 5000;

    public PlayerRewardGoldCollector()
    {
        RewardType = PlayerRewardType.GoldCollector;
        IsShowNumber = false;
        IsProgress = true;
        Coins = 100;
    }

    public override int Number()
    {
        return Singleton<Player>.Instance.Gold;
    }

    public override bool IsReachable()
    {
        // True while gold is at most GoldNumber: with GoldNumber 5000, 3000 gold gives true and
        // 6000 gold gives false.
        return GoldNumber >= Number();
    }
}
