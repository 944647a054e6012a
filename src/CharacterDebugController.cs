/*
 * Unity component whose Inspector context-menu actions drive a battle by hand, setting the
 * opponent's health to zero or firing the aim controller's best shot.
 */
using UnityEngine;
using UnityEngine.Events;

public class CharacterDebugController : MonoBehaviour
{
    public Character character;

    private void Awake()
    {
        // Awake replaces any Character assigned in the Inspector with the one on this GameObject.
        character = GetComponent<Character>();
    }

    [ContextMenu("Set Enemy Health to Zero")]
    public void SetEnemyHealthToZero()
    {
        BattleManager.Instance.PlayerB.Health = 0;
        BattleManager.Instance.UpdateMove();
    }

    [ContextMenu("Fire Best Shot")]
    public void FireBestShot()
    {
        // The best-shot setup runs before the shot is fired, in this order.
        BattleManager.Instance.AimController.FindBestShotInit();
        BattleManager.Instance.AimController.FireBestShot();
    }

}
