/*
 * Switches the process LANG variable to check language detection, language indices, flags and
 * translated texts. The previous value is restored in finally so later tests see the language they
 * started with.
 */
using System;
using Xunit;

public class LocalizationTests
{
    [Fact]
    public void LanguagesMapToTheirSettingsAndTexts()
    {
        var lang = Environment.GetEnvironmentVariable("LANG");
        try
        {
            Environment.SetEnvironmentVariable("LANG", "de_DE.UTF-8");
            Play.Start("Menu");
            var localization = Play.Game.Config.GameLocalizationSettings;
            Assert.Equal("German", localization.GetSystemLanguage());
            Assert.Equal(1, localization.GetLanguageIndex("German"));
            // An unknown language falls back to index 0 and the English flag.
            Assert.Equal(0, localization.GetLanguageIndex("Klingon"));
            Assert.Equal("flag_de", localization.GetLanguageSprite("German").name);
            Assert.Equal("flag_en", localization.GetLanguageSprite("Klingon").name);
            Assert.Equal("Spielen", "Play".Localized());
            Assert.Equal("Unknown key", "Unknown key".Localized());
            SettingsScreen.Show();
            Assert.Equal("Ton: An", SettingsScreen.Instance.SoundText.text);

            Environment.SetEnvironmentVariable("LANG", "fr_FR.UTF-8");
            // French has no entry, so detection falls back to English and texts come back
            // untranslated.
            Assert.Equal("English", localization.GetSystemLanguage());
            Assert.Equal("Play", "Play".Localized());
        }
        finally
        {
            Environment.SetEnvironmentVariable("LANG", lang);
        }
    }
}
