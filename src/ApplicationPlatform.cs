/*
 * Reports whether the game runs in the Unity editor, by returning Application.isEditor.
 */
using UnityEngine;

public static class ApplicationPlatform
{
    public static bool IsEditor()
    {
        return Application.isEditor;
    }
}
