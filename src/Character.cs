/*
 * A fighter's health, weapon, aim and throw record. Fire steps a throw along its arc until it
 * meets a collider, applies damage to the character it hits, and records the throw in Throws, the
 * debug log and analytics. It then passes the turn through BattleManager.UpdateMove.
 */
using System.Collections.Generic;
using UnityEngine;

public class Character : MonoBehaviour
{
    public int Health = 100;
    public bool IsBot;
    public bool IsLeft;
    public SpineController SpineController;
    public WeaponData Weapon;
    public bool Aiming;
    public float AimAngle;
    /// <summary>
    /// BattleManager reads this list for accuracy, headshots and the fatality check.
    /// </summary>
    public List<ThrowInfo> Throws = new List<ThrowInfo>();

    /// <summary>
    /// An angle of -999 keeps the last one.
    /// </summary>
    public void SetAim(bool aiming, float angle)
    {
        Aiming = aiming;
        if (angle > -999f)
            AimAngle = angle;
    }

    /// <summary>
    /// Throws along the same arc as AimController's, until it meets a Level or Characters
    /// collider; a character hit loses the weapon's damage, its head's when the collider's parent
    /// is "head".
    /// </summary>
    public ThrowInfo Fire(Vector3 velocity, float power, float angle)
    {
        var info = new ThrowInfo();
        info.Init(this, Weapon);
        var battle = BattleManager.Instance;
        var enemy = this == battle.PlayerA ? battle.PlayerB : battle.PlayerA;
        var start = SpineController.WeaponOrigin.position;
        var position = start;
        Collider2D hit = null;
        // Steps of 0.01 s for up to 5 s, at most 500 samples; the loop stops at the first collider
        // found, and a throw that meets none is a miss.
        for (var time = 0f; time < 5f && hit == null; time += 0.01f)
        {
            position = start + velocity * time + 0.5f * time * time * (Vector3)Physics2D.gravity;
            hit = Physics2D.OverlapCircle(position, 0.1f, 1 << LayerMask.NameToLayer("Level") | 1 << LayerMask.NameToLayer("Characters"));
        }
        // A hit whose root has no Character, such as the ground, counts as no target.
        var target = hit != null ? hit.transform.root.GetComponent<Character>() : null;
        if (target != null)
        {
            var headshot = hit.transform.parent.gameObject.name == "head";
            info.Miss = false;
            info.Hits = 1;
            info.Headshots = headshot ? 1 : 0;
            info.Damage = headshot ? Weapon.HeadshotDamage : Weapon.Damage;
            if (IsBot)
            {
                var bot = Singleton<GameManager>.Instance.MatchConfig.Bot;
                // A bot's damage is scaled by the match's rates and cut down to a whole number.
                info.Damage = (int)(info.Damage * (headshot ? bot.HeadshotDamageRate : bot.DamageRate));
            }
            // Health stops at 0; BattleManager treats 0 as down.
            target.Health = Mathf.Max(0, target.Health - info.Damage);
            // The head comes off only when a headshot kills, and once set the flag stays set.
            target.SpineController.IsHeadDetached |= headshot && target.Health == 0;
        }
        Throws.Add(info);
        Debug.Log(string.Format("{0} throws: {1}", name, target == null ? "miss"
            : string.Format("{0}{1} hit, {2} damage, {3} health left", target.name, info.Headshots > 0 ? " head" : "", info.Damage, target.Health)));
        Singleton<AnalyticsManager>.Instance.ThrowEvent(new ThrowEventParams
        {
            Player = name,
            Power = power,
            Angle = angle,
            Hit = !info.Miss,
            HeadshotHit = info.Headshots > 0,
            DistanceBetweenPlayers = Mathf.Abs(enemy.transform.position.x - transform.position.x),
            HitDistanceFromPlayer = Mathf.Abs(position.x - enemy.transform.position.x),
        });
        // Called after recording, on a hit or a miss alike, so the turn always moves on after a
        // throw.
        battle.UpdateMove();
        return info;
    }
}
