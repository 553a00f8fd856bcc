using UnityEngine;

namespace TalroDor.MathGame{
	/// <summary>
	/// Shows and hides the menu screens that the scene hands in.
	/// </summary>
	public class MenuLogic : MonoBehaviour 
	{
		public static bool openFirstMenu;

		public GameObject firstMenu, settingsMenu, gameOverMenu;

		public void GoToFirstMenu()
		{
			gameOverMenu.SetActive(false);
			firstMenu.SetActive(true);
		}

		public void CloseSettings()
		{
			settingsMenu.SetActive(false);
		}
	}
}
