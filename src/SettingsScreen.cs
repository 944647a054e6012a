/*
 * Runs the settings menu: toggles for sound, music, blood and notifications, a bug report mail,
 * purchase restore and a hidden input sequence that opens a debug scene. On enable it keeps each
 * label's text as a format template and fills it with a localized On or Off word, and CheckAll
 * repeats this when the language changes. While the menu is enabled, the showcase character's
 * random interactions are off and restore results are handled; OnDisable undoes both. Leaving the
 * screen may show an interstitial.
 */
using EasyMobile;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using UnityEngine.Purchasing;

public class SettingsScreen : SimpleMenu<SettingsScreen>
{
	public string FacebookURL = "https://social.example/game-page/";

	public Text SoundText;
	/// <summary>
	/// The Original fields hold the label text read on enable. The other fields hold its localized
	/// form, which is used as the string.Format template.
	/// </summary>
	string _soundFormatOriginal;
	string _soundFormat;

	public Text MusicText;
	string _musicFormatOriginal;
	string _musicFormat;

	public Text BloodText;
	string _bloodFormatOriginal;
	string _bloodFormat;

	public Text NotificationsText;
	string _notificationsFormatOriginal;
	string _notificationsFormat;

	public Button RestorePurchasesButton;

	protected GameObject CurrentCharacter;

	public string Code = "RRLRLLL";
	string _code;

	public static void Show()
	{
        GameAdManager.UnmuteGame();
		Open();
	}

	private void OnEnable()
	{
		CurrentCharacter = GameObject.Find("CurrentCharacter");
		// Random interactions stay off while settings are open, and OnDisable turns them back on
		// if the object still exists.
		CurrentCharacter.GetComponent<CurrentCharacterShowcase>().DisableRandomInteraction = true;

		// Register callbacks.
		InAppPurchasing.RestoreCompleted += RestoreCompletedHandler;
		InAppPurchasing.RestoreFailed += RestoreFailedHandler;

        LanguageSettings.OnLanguageUpdated += CheckAll;

		// The restore button is hidden every time the screen opens.
		RestorePurchasesButton.gameObject.SetActive(false);

        // The label text is read before CheckAll overwrites it.
        _soundFormatOriginal = SoundText.text;
        _musicFormatOriginal = MusicText.text;
        _bloodFormatOriginal = BloodText.text;
        _notificationsFormatOriginal = NotificationsText.text;

        CheckAll();
	}

    public void CodeInput(string c)
    {
        // Keeps a sliding window the length of Code. With a seven-character code, an eighth input
        // drops the oldest character, so a match happens as soon as the last seven inputs equal
        // Code, whatever came before them.
        _code += c;
        if (_code.Length > Code.Length)
            _code = _code.Substring(1);
        if (_code == Code)
        {
            SceneManager.LoadScene("DebugMenu");
        }
    }

	private void OnDisable()
	{
		if (CurrentCharacter != null)
		{
			CurrentCharacter.GetComponent<CurrentCharacterShowcase>().DisableRandomInteraction = false;
		}

		// Remove callbacks.
		InAppPurchasing.RestoreCompleted -= RestoreCompletedHandler;
		InAppPurchasing.RestoreFailed -= RestoreFailedHandler;

        LanguageSettings.OnLanguageUpdated -= CheckAll;
	}

    private void CheckAll()
    {
        CheckNotifications();
        CheckMusicAndSound();
        CheckBlood();
    }

	private void CheckMusicAndSound()
	{
        _soundFormat = StringExtension.Localized(_soundFormatOriginal);
        _musicFormat = StringExtension.Localized(_musicFormatOriginal);

		MusicText.text = string.Format(_musicFormat, Singleton<GameManager>.Instance.MusicEnabled ? StringExtension.Localized("On") : StringExtension.Localized("Off"));
        SoundText.text = string.Format(_soundFormat, Singleton<GameManager>.Instance.SoundEnabled ? StringExtension.Localized("On") : StringExtension.Localized("Off"));
	}

	private void CheckBlood()
	{
        _bloodFormat = StringExtension.Localized(_bloodFormatOriginal);

        // Blood defaults to on when no preference is stored, and notifications do the same.
        var isEnabled = CustomPlayerPrefs.GetBool("BloodEnabled", true);
		BloodText.text = string.Format(_bloodFormat, isEnabled ? StringExtension.Localized("On") : StringExtension.Localized("Off"));
	}

	private void CheckNotifications()
	{
        _notificationsFormat = StringExtension.Localized(_notificationsFormatOriginal);

        var isEnabled = CustomPlayerPrefs.GetBool("show_notifications", true);
		NotificationsText.text = string.Format(_notificationsFormat, isEnabled ? StringExtension.Localized("On") : StringExtension.Localized("Off"));
	}

	public override void OnBackPressed()
	{
		// The interstitial check runs before the base back handling.
		if (Singleton<GameManager>.Instance.CanShowAds())
		{
            GameAdManager.ShowInterstitial(null, EasyMobile.AdLocation.Settings);
		}

		base.OnBackPressed();
	}

	public void ToggleSound()
	{
		Singleton<GameManager>.Instance.SoundEnabled = !Singleton<GameManager>.Instance.SoundEnabled;
		Singleton<GameManager>.Instance.UpdateAudioMixer();
		CheckMusicAndSound();
	}

	public void ToggleMusic()
	{
		Singleton<GameManager>.Instance.MusicEnabled = !Singleton<GameManager>.Instance.MusicEnabled;
		Singleton<GameManager>.Instance.UpdateAudioMixer();
		CheckMusicAndSound();
	}

	public void ToggleBlood()
	{
		var isEnabled = CustomPlayerPrefs.GetBool("BloodEnabled", true);
		CustomPlayerPrefs.SetBool("BloodEnabled", !isEnabled);
		CheckBlood();
	}

	public void ToggleNotifications()
	{
		var isEnabled = CustomPlayerPrefs.GetBool("show_notifications", true);

		// Turning notifications on stores whatever EnableNotifications returns, so the setting
		// stays off if enabling fails. Turning them off just stores false.
		if (!isEnabled)
		{
			isEnabled = LocalNotification.EnableNotifications();
		}
		else
		{
			isEnabled = false;
		}

		CustomPlayerPrefs.SetBool("show_notifications", isEnabled);

		CheckNotifications();
	}

	public void SendBugReport()
	{
		var email = Singleton<GameManager>.Instance.Config.GameSettings.BugReportEmail;
		// EscapeURL encodes spaces as +, and mailto links decode percent escapes rather than +, so
		// each + is rewritten as %20.
		var subject = WWW.EscapeURL(Singleton<GameManager>.Instance.Config.GameSettings.BugReportSubject).Replace("+", "%20");
		Application.OpenURL("mailto:" + email + "?subject=" + subject);
	}

	public void GoFacebook()
	{
		Application.OpenURL(FacebookURL);
	}

    public void OpenAllCharacters()
    {
    }

	public void RestorePurchases()
	{
		// Either restore handler closes this wait message.
		Singleton<GameManager>.Instance.ShowMessage(StringExtension.Localized("Purchase Restore"), StringExtension.Localized("Restoring Purchases"), false, null);

		// Restore previous purchases.
		InAppPurchasing.RestorePurchases();
	}

	private void RestoreCompletedHandler()
	{
		Singleton<GameManager>.Instance.CloseMessages();

		Singleton<GameManager>.Instance.ShowMessage(StringExtension.Localized("Purchase Restore"), StringExtension.Localized("Purchases restored"), true, null);

		// Restore is called on each character, each shop deal, the player and the statistics after
		// the success message is shown.
		foreach (var character in Singleton<GameManager>.Instance.Config.GameSettings.Characters)
		{
			character.Restore();
		}

		foreach (var deal in Singleton<GameManager>.Instance.Config.Shop.Deals)
		{
			deal.Restore();
		}

		Singleton<Player>.Instance.Restore();
		Singleton<StatisticsManager>.Instance.Restore();

		Debug.Log(StringExtension.Localized("All purchases have been restored successfully."));
	}

	private void RestoreFailedHandler()
	{
		Singleton<GameManager>.Instance.CloseMessages();
		Singleton<GameManager>.Instance.ShowMessage(StringExtension.Localized("Purchase Restore"), StringExtension.Localized("Purchases has not been restored"), true, null);
		Debug.Log(StringExtension.Localized("The purchase restoration has failed"));
	}
}
