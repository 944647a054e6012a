/*
 * Progress reward paying 100 coins that compares the reward manager's PVP win count with
 * MinNumber.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Rewards/Gladiator", fileName = "RewardGladiator")]
public class PlayerRewardGladiator : PlayerReward
{
    public int MinNumber;

    public PlayerRewardGladiator()
    {
        RewardType = PlayerRewardType.Gladiator;
        IsShowNumber = false;
        IsProgress = true;
        Coins = 100;
    }

    public override int Number()
    {
        return Singleton<PlayerRewardManager>.Instance.PVPWinNumber;
    }

    public override int TotalNumber()
    {
        return MinNumber;
    }
}
