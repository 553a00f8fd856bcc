/*
 * A tap shows leaderboard 0 through GPlaySkripta's shared instance; OnClickedOpenLeaderboard does
 * the work and is also public.
 */
using UnityEngine;

namespace TalroDor.MathGame{
	public class ButtonLeaderboard : ButtonHelper 
	{
		public override void OnClicked( ) 
		{
			OnClickedOpenLeaderboard();
		}

		public void OnClickedOpenLeaderboard(){
			Debug.Log("google ili apple show leaderboard");
			GPlaySkripta.gPlayInstance.ShowLeaderBoard(0);//za cloud
		}


	}
}
