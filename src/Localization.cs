/*
 * Localization settings asset listing the selectable languages with their images, and a table
 * mapping system languages to those names. Each lookup falls back instead of failing: to index 0,
 * to the first language's image, or to DefaultLanguage.
 */
using UnityEngine;

using System;

[Serializable]
public class LanguageSetting
{
    public string LanguageName;
    public Sprite LanguageImage;
}

[Serializable]
public class LanguageMapping
{
    public SystemLanguage Language;
    public string TargetName;
}

[CreateAssetMenu]
public class GameLocalizationSettings : ScriptableObject
{
    public string DefaultLanguage;
    public LanguageSetting[] Languages;

	public LanguageMapping[] LanguageMapping;

    public int GetLanguageIndex(string name)
    {
        for (var i = 0; i < Languages.Length; i++)
        {
            if (Languages[i].LanguageName == name)
                return i;
        }
        // An unknown name gives 0, the same result as the first language.
        return 0;
    }

    public Sprite GetLanguageSprite(string name)
    {
        foreach (var languageSetting in Languages)
        {
            if (name == languageSetting.LanguageName)
                return languageSetting.LanguageImage;
        }
        return Languages[0].LanguageImage;
    }

	public string GetSystemLanguage()
	{
		// The first mapping that matches Application.systemLanguage wins.
		foreach (var mapping in LanguageMapping)
		{
			if (mapping.Language == Application.systemLanguage)
				return mapping.TargetName;
		}
		return DefaultLanguage;
	}
}
