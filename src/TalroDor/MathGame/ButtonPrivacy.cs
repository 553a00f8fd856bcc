/*
 * A tap forwards the PrivacyPolicy action to the activity through ExternalCommunication.
 */
using UnityEngine;

namespace TalroDor.MathGame{
	public class ButtonPrivacy : ButtonHelper 
	{
		public override void OnClicked( ) 
		{
			ExternalCommunication.externalInstance.RazneFunkcije("PrivacyPolicy");
		}
	}
}
