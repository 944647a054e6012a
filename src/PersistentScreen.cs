/*
 * Declares a menu type with no members beyond those of SimpleMenu.
 */
using UnityEngine;
using UnityEngine.UI.Extensions;

public class PersistentScreen : SimpleMenu<PersistentScreen>
{

}
