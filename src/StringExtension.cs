using UnityEngine;

public static class StringExtension
{
    /// <summary>
    /// The text for this key in the current language's table, or the key itself when the language
    /// has no table or the table lacks the key.
    /// </summary>
    public static string Localized(this string key)
    {
        var table = Resources.Load<LocalizationTable>("Localization/" + LanguageSettings.Language);
        string text;
        return table != null && table.Texts.TryGetValue(key, out text) ? text : key;
    }
}
