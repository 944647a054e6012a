/*
 * Progress reward paying 100 coins that compares the number of opened characters in the game
 * settings with ZombiesOpenedNumber.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Rewards/Zombie Family", fileName = "RewardZombieFamily")]
public class PlayerRewardZombieFamily : PlayerReward
{
    public int ZombiesOpenedNumber;

    public PlayerRewardZombieFamily()
    {
        RewardType = PlayerRewardType.ZombieFamily;
        IsShowNumber = false;
        IsProgress = true;
        Coins = 100;
    }

    public override int Number()
    {
        return Singleton<GameManager>.Instance.Config.GameSettings.NumberOpenedCharacters();
    }

    public override int TotalNumber()
    {
        return ZombiesOpenedNumber;
    }
}
