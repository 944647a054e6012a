/*
 * Coroutine for a battle's opening: the camera follows PlayerB while it plays a random
 * interaction, then after GreetingTimeout seconds (3 by default) it switches to PlayerA.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BattleType : ScriptableObject
{
    public float GreetingTimeout = 3f;

    BattleManager _battleManager;

    IEnumerator OnGameInit()
    {
        _battleManager.CamControl.SetTarget(_battleManager.PlayerB);
        _battleManager.PlayerB.SpineController.RandomInteraction(false);
        yield return new WaitForSeconds(GreetingTimeout);
        _battleManager.CamControl.SetTarget(_battleManager.PlayerA);
    }
}
