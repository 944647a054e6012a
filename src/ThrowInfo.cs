/*
 * Holds one throw's attacker, weapon and hit tallies; Init resets a reused instance to a miss with
 * zero damage, hits and headshots.
 */
using UnityEngine;

public class ThrowInfo
{
    public Character Attacker;
    public WeaponData Weapon;
    public int Damage;
    public int Headshots;
    public int Hits;
    public bool Miss = true;

    public void Init(Character attacker, WeaponData weapon)
    {
        Attacker = attacker;
        Weapon = weapon;
        Miss = true;
        Damage = 0;
        Headshots = 0;
        Hits = 0;
    }
}
