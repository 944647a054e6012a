/*
 * A menu screen type with nothing of its own beyond SimpleMenu.
 */
using UnityEngine.UI.Extensions;

public class EndGameScreen : SimpleMenu<EndGameScreen>
{
}
