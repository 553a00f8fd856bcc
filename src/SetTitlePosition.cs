using UnityEngine;

public class SetTitlePosition : MonoBehaviour {

	public SetTitlePosition () {
		
		
	}

	void OnEnable()
	{
		// Invoked by name string, so renaming Podesi breaks this silently; it runs again on every
		// enable.
		Invoke("Podesi",0.1f);

	}

	void Podesi()
	{
		// The float cast avoids integer division; 1920x1080 gives 1.778, so y becomes about -748.
		float ratio = (float)Screen.width / Screen.height;
		//sledi formula koju smo izracunali za pozicije tog 
		//objekta u odnosu na velicinu ekrana
		float pozicija = -533.3333f*ratio + 200;
		Debug.Log("pozicija je: "+pozicija+" a prethodna: "+(GetComponent<RectTransform>()).localPosition.y);  
		(GetComponent<RectTransform>()).localPosition = new Vector3  
			((GetComponent<RectTransform>()).localPosition.x,pozicija, 
				(GetComponent<RectTransform>()).localPosition.z);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
