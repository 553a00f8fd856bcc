/*
 * Closes settings on a tap or on the Escape/back key. When the Chartboost flag is set, the key
 * dismisses the ad instead.
 */
using UnityEngine;

namespace TalroDor.MathGame{
	public class ButtonCloseSetting : ButtonHelper 
	{
		public override void OnClicked( ) 
		{
			print("OnClicked : " + gameObject.name);
			menuManager.CloseSettings();
		}

		void Update(){
			
			if(Input.GetKeyUp(KeyCode.Escape)){
				Debug.Log("backDugme");
				if(ExternalCommunication.Chartboost){
					ExternalCommunication.externalInstance.SkloniChartboost();
				}
				else {
					menuManager.CloseSettings();
				}
			}
		}

	}
}
