/*
 * Asset listing the reward definitions; GameManager loads it from Resources in Awake.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu]
public class PlayerRewards : ScriptableObject
{
    public List<PlayerReward> List;
}
