/*
 * Shows the rate dialog on the fourth session. The back key dismisses an open ad overlay or, if
 * none is shown, quits.
 */
using UnityEngine;

public class FirstTimeMenu : MonoBehaviour {

	public GameObject rate1Dijalog;

		void Start () 
		{
		int sesija = PlayerPrefs.GetInt("Sesija",1);
		Debug.Log("Sesija je : "+sesija);
			if(sesija == 4 && !PlayerPrefs.HasKey("Rejtovao")){
				rate1Dijalog.SetActive(true);

				// Setting the counter to 5 lets later launches count past 4, so the dialog appears
				// only once.
				PlayerPrefs.SetInt("Sesija",5);			
			}
		}

	void Update(){
			if(Input.GetKeyUp(KeyCode.Escape)){
				Debug.Log("backDugme");
				if(ExternalCommunication.Chartboost){
					ExternalCommunication.externalInstance.SkloniChartboost();
				}
				else{
					Application.Quit();
				}
			}

	}

}
