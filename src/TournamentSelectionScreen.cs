/*
 * A menu screen with no behaviour of its own; SimpleMenu gives it a static Show and the shared
 * Instance.
 */
using UnityEngine.UI.Extensions;

public class TournamentSelectionScreen : SimpleMenu<TournamentSelectionScreen>
{
}
