/*
 * Opens the main menu as soon as this screen starts.
 */
using UnityEngine;
using UnityEngine.UI.Extensions;

public class StartScreen : SimpleMenu<StartScreen>
{

	#region menu methods

	private void Start()
	{
		MainMenuScreen.Show();
	}

	private void Update()
	{

	}

	#endregion

}
