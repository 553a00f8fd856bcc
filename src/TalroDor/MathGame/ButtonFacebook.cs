/*
 * A tap asks the activity, through ExternalCommunication, to run its LikeCompany action.
 */
using UnityEngine;

namespace TalroDor.MathGame{
	public class ButtonFacebook : ButtonHelper 
	{
		public override void OnClicked( ) 
		{
			ExternalCommunication.externalInstance.RazneFunkcije("LikeCompany");
		}
	}
}
