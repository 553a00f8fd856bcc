/*
 * Toggles sound through SettingsSetup, then hides itself and shows otherButton in its place.
 */
using UnityEngine;

namespace TalroDor.MathGame{
	public class SoundButton : ButtonHelper {

		public GameObject otherButton;
		public override void OnClicked( ) 
		{
			print("OnClicked : " + gameObject.name);
			SettingsSetup.setupInstance.ToggleSound();
			otherButton.SetActive(true);
			gameObject.SetActive(false);
		}
	}
}
