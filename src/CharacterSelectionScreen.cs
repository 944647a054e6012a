/*
 * Starts a normal battle: it clears the tutorial flag, then loads the Battle scene.
 */
using UnityEngine.SceneManagement;
using UnityEngine.UI.Extensions;

public class CharacterSelectionScreen : SimpleMenu<CharacterSelectionScreen>
{
    public void StartBattle()
    {
        Singleton<BattleConfiguration>.Instance.IsTutorial = false;
        SceneManager.LoadScene("Battle");
    }
}
