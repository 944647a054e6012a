using System;
using UnityEngine;

public static class LanguageSettings
{
    public static event Action OnLanguageUpdated = () => { };

    /// <summary>
    /// The saved language, else the device language as the localization settings map it.
    /// </summary>
    public static string Language
    {
        get
        {
            return PlayerPrefs.GetString("Language", Singleton<GameManager>.Instance.Config.GameLocalizationSettings.GetSystemLanguage());
        }
    }
}
