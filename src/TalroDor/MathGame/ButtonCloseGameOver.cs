using UnityEngine;

namespace TalroDor.MathGame{
	public class ButtonCloseGameOver : ButtonHelper 
	{
		public override void OnClicked( ) 
		{
			print("OnClicked : " + gameObject.name);

			MenuLogic.openFirstMenu = true; // da ne bi ulazio opet u gejm nakon prvog dijaloga

			menuManager.GoToFirstMenu();
		}

		/// <summary>
		/// Escape first dismisses a showing Chartboost ad; only when none is shown does it leave
		/// for the first menu.
		/// </summary>
		void Update(){

			if(Input.GetKeyUp(KeyCode.Escape)){
				Debug.Log("backDugme");
				if(ExternalCommunication.Chartboost){
					ExternalCommunication.externalInstance.SkloniChartboost();
				}
				else {
					MenuLogic.openFirstMenu = true; // da ne bi ulazio opet u gejm nakon prvog dijaloga
					menuManager.GoToFirstMenu();
				}
			}
		}
	}
}
