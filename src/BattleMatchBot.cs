/*
 * Serializable bot tuning for one match: a starting difficulty range, the difficulty after a
 * second chance, damage rates and health.
 */
using UnityEngine;

[System.Serializable]
public class BattleMatchBot
{
	public float StartDifficultyMin;
	public float StartDifficultyMax;
    public float DifficultyAfterSecondChance;
    public float DamageRate;
    public float HeadshotDamageRate;
    public float SplashDamageRate;
    public float Health;
}
