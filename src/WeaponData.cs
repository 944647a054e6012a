/*
 * Asset holding a weapon's body and headshot damage, which default to 25 and 50 unless the asset
 * sets other values.
 */
using UnityEngine;

[CreateAssetMenu]
public class WeaponData : ScriptableObject
{
    public int Damage = 25;
    public int HeadshotDamage = 50;
}
