using UnityEngine;
using UnityEngine.UI.Extensions;

public class SplashScreen : SimpleMenu<SplashScreen>
{
	private void Start()
	{
		// Splash analytics fire only on first run; the main menu clears the flag after its checks.
		if (Singleton<GameManager>.Instance.FirstRun)
		{
			Singleton<AnalyticsManager>.Instance.ScreenChange(string.Empty, "splash");
		}

		GameAdManager.RemoveBanner();
	}
}
