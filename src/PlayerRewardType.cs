/// <summary>
/// Kinds of player reward, chosen per reward asset through RewardType.
/// </summary>
public enum PlayerRewardType
{
    Win,
    TryHard,
    Headshot,
    Fatality,
    Gladiator,
    DuckHunter,
    GoldCollector,
    BountyHunter,
    ZombieFamily,
    Characters,
}
