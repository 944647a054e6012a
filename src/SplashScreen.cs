using UnityEngine;
using UnityEngine.UI.Extensions;

public class SplashScreen : SimpleMenu<SplashScreen>
{
	private void Start()
	{
		// Splash analytics fire only on first run; the flag is then cleared.
		if (Singleton<GameManager>.Instance.FirstRun)
		{
			Singleton<AnalyticsManager>.Instance.ScreenChange(string.Empty, "splash");
			Singleton<GameManager>.Instance.FirstRun = false;
		}

		GameAdManager.RemoveBanner();
	}
}
