/*
 * Toggles notifications through SettingsSetup, then hides itself and shows otherButton, its paired
 * counterpart.
 */
using UnityEngine;

namespace TalroDor.MathGame{
	public class NotifButton : ButtonHelper {

		public GameObject otherButton;
		public override void OnClicked( ) 
		{
			print("OnClicked : " + gameObject.name);
			SettingsSetup.setupInstance.ToggleNotif();
			otherButton.SetActive(true);
			gameObject.SetActive(false);
		}
	}
}
