/*
 * Progress reward paying 100 coins that compares the ducks killed, as counted by the reward
 * manager, with AchivementNumber.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Rewards/Duck Hunter", fileName = "RewardDuckHunter")]
public class PlayerRewardDuckHunter : PlayerReward
{
    public int AchivementNumber;

    public PlayerRewardDuckHunter()
    {
        RewardType = PlayerRewardType.DuckHunter;
        IsShowNumber = false;
        IsProgress = true;
        Coins = 100;
    }

    public override int Number()
    {
        return Singleton<PlayerRewardManager>.Instance.KilledDucksNumber;
    }

    public override int TotalNumber()
    {
        return AchivementNumber;
    }
}
