/*
 * Marks the player as having rated, so the fourth-session dialog is skipped, asks the activity to
 * open rating, then hides itself.
 */
using UnityEngine;

namespace TalroDor.MathGame{
	public class RateUsButton : ButtonHelper 
	{
		public override void OnClicked( ) 
		{
			PlayerPrefs.SetString("Rejtovao","aaa");
			print("OnClicked : " + gameObject.name);
			ExternalCommunication.externalInstance.RazneFunkcije("RateUS");
			gameObject.SetActive(false);
		}
	}
}
