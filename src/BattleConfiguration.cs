/*
 * Mode and outcome flags of one battle, shared through Singleton<BattleConfiguration> by
 * BattleManager and CharacterSelectionScreen.
 */
using UnityEngine;

public class BattleConfiguration : MonoBehaviour
{
    public bool PlayerWon;
    public bool IsTutorial;
    public bool GameEnded;
    public bool GameLeft;
}
