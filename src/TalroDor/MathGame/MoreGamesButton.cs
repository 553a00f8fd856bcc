/*
 * A tap logs the object name and asks the activity, through ExternalCommunication, to run its
 * MoreGames action.
 */
using UnityEngine;

namespace TalroDor.MathGame{
	public class MoreGamesButton : ButtonHelper 
	{
		string URL = "http://studio-site.example";
		public override void OnClicked( ) 
		{
			print("OnClicked : " + gameObject.name);
			ExternalCommunication.externalInstance.RazneFunkcije("MoreGames");
		}
	}
}
