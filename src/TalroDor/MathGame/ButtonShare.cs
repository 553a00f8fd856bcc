/*
 * A tap shares the current score through ExternalCommunication.ShareGameAndScore.
 */
using UnityEngine;

namespace TalroDor.MathGame{
	public class ButtonShare : ButtonHelper 
	{
		public override void OnClicked( ) 
		{
			ExternalCommunication.externalInstance.ShareGameAndScore();
		}
	}
}
