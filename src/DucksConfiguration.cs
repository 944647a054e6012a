/*
 * Settings asset for one duck-shooting level. It holds the start time, the speed and its increase,
 * per-loop ranges for enemies, delays and bonuses, loop and reload timing, a prefab cap, and the
 * enemy, bonus and weapon lists.
 */
using UnityEngine;
using System.Collections.Generic;

[CreateAssetMenu]
public class DucksConfiguration : ScriptableObject
{
    public bool Enabled = true;
    public string Name;
    public string LevelName;
    public float StartTime = 60f;
    public float StartSpeed = 1f;
    public float SpeedIncrease = .1f;
    public Vector2 MinMaxHeight;
    public Vector2 LoopEnemiesCount;
    public Vector2 LoopEnemiesDelay;
    public Vector2 BonusesPerLoop;
    public float LoopTime = 15f;
    public float LoopPauseTime = 2f;
    public float ReloadTime = 1f;
    public int MaxPrefabs = 10;
    public List<DuckEnemyConfiguration> Enemies;
    public List<DuckEnemyConfiguration> Bonuses;
    public List<WeaponData> Weapons;
    public float BonusSecondsForAd = 30f;
}
