/*
 * Bridges the game to the Android activity: each native request looks up Unity's current activity
 * and calls a Java method on it by name, with string or int arguments. A single persistent
 * instance, reached through the static externalInstance, serves menu buttons for sharing, rating,
 * policy and banner actions. Static flags such as Chartboost and the store flags hold state that
 * other scripts read. At startup it counts sessions in PlayerPrefs and applies the saved sound and
 * notification settings. After it has started, going to the background schedules a reminder
 * notification.
 */
using UnityEngine;

public class ExternalCommunication : MonoBehaviour {

	/// <summary>
	/// Set by the first instance to reach Awake, and used by other scripts to call into this one.
	/// </summary>
	public static ExternalCommunication externalInstance;
	public GameObject firstSceneLoc;

	[HideInInspector]
	public string gameName = "Math Challenge";

	[HideInInspector]
	public string shareText = "I scored # in GameName. Can You Beat me?";

	[HideInInspector]
	public string notifText = "Time for your daily math workout!";

	/// <summary>
	/// ShareGameAndScore reads this to fill the # placeholder.
	/// </summary>
	public static int currentScore; // koristi se kad se shareuje igra za dati score

	float vremeIzlaska, vremeVracanja;

	/// <summary>
	/// True between ChartboostPrikazan and ChartboostSklonjen, whose string arguments are ignored;
	/// back-key handlers then call SkloniChartboost instead of quitting or closing a menu.
	/// </summary>
	public static bool Chartboost = false;

	public static bool isSamsungStore;
	public static bool isAmazonStore;
    
	/// <summary>
	/// Stays false until Start runs, so OnApplicationPause ignores pause events that arrive
	/// earlier.
	/// </summary>
	bool pauza;


	/// <summary>
	/// Keeps the first instance; any later one destroys its own GameObject, so only one survives
	/// scene loads.
	/// </summary>
	void Awake(){
		//Check if instance already exists
		if (externalInstance == null) {
			//if not, set instance to this
			externalInstance = this;
		}
		//If instance already exists and it's not this:
		else if (externalInstance != this) {
			//Then destroy this. This enforces our singleton pattern, meaning there can only ever be one instance of a GameManager.
			Destroy (gameObject);
		}
		//Sets this to not be destroyed when reloading scene
		DontDestroyOnLoad (gameObject);
	}


	/// <summary>
	/// Only an exact match sets the matching static flag; any other string changes nothing, and
	/// neither flag is ever cleared here.
	/// </summary>
	public void SetStore(string arg)
	{
		if(arg == "Samsung")
		{
			isSamsungStore = true;
		}

		if(arg == "Amazon")
		{
			isAmazonStore = true;
		}
	}

	/// <summary>
	/// Saves the language under "jezik", which PozoviRazneFje later sends along, then shows
	/// firstSceneLoc.
	/// </summary>
	public void PodesiJezik(string lang)
	{
		
		PlayerPrefs.SetString("jezik",lang);
		firstSceneLoc.SetActive(true);
	}


	void Start () {

		// Session counter: a fresh install reads 0 and stores 1, so the fourth launch stores 4,
		// the value FirstTimeMenu checks before showing its rate dialog.
		int sesijica = PlayerPrefs.GetInt("Sesija",0);
		sesijica++;
		PlayerPrefs.SetInt("Sesija",sesijica);
		PlayerPrefs.Save();
		Debug.Log("sesijaAman: "+sesijica);

		pauza = true;

		LogujFlurryDogadjaj("PokrenutaIgrica");

		// First run only: sound and notifications default to on, so the checks below leave them
		// enabled.
		if(!PlayerPrefs.HasKey("PrviPut"))
		{
			PlayerPrefs.SetString("PrviPut","sad");
			PlayerPrefs.SetInt("soundOn",1);
			PlayerPrefs.SetInt("notifOn",1);
		}

		if(PlayerPrefs.GetInt("soundOn",1) != 1) // nije jednak sa jedan znaci da je ugasen zvuk
		{
			AudioListener.volume = 0;
		}
		if(PlayerPrefs.GetInt("notifOn",1) != 1) // nije jednak sa jedan znaci da su ugasene notifikacije
		{
			SettingsSetup.notif = false;
		}
	}

	public void Reklame(string arg)
	{
		Debug.Log("Reklame iz Unitija sa arg: "+arg);
		// Ad requests go to the activity only while the BlokirajReklame key is absent; its value
		// is never read.
		if(!PlayerPrefs.HasKey("BlokirajReklame")){
			PozoviEclipse("Reklame",arg);
		}
	}

	public void ChartboostPrikazan(string pom)
	{
		Chartboost = true;
	}

	public void ChartboostSklonjen(string pom)
	{
		Chartboost = false;
	}

	/// <summary>
	/// Asks the activity synchronously and returns its bool answer; the string argument is a fixed
	/// value.
	/// </summary>
	public bool ReturnIsAdmobReady()
	{
		bool retVal = false;

		using( AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer") )
		{
			using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity")) 
			{
				retVal = jo.Call<bool>("ReturnIsAdmobReady","aaa");
			}
		}
		return retVal;
	}

	public void SkloniChartboost()
	{
		Debug.Log("Skloni ChartBoost iz Unitija");

		PozoviEclipse("SkloniChartboost","ss");
	}

	public void ShareGameAndScore()
	{
		string tekstiCina = "http://smarturl.it/mathchallenge";

		string text = shareText.Replace("#",currentScore.ToString());
		text = text.Replace("GameName",gameName);
		text+= " ";
		text+= tekstiCina;

		Debug.Log(text);
		PozoviEclipse("CallShareGame",text);
	}

	public void RazneFunkcije(string param)
	{
		Debug.Log("------> RAZNE FUNKCIJE: "+param);
		// Only the listed names reach the activity; any other param is just logged.
		if(param == "LikeCompany")
		{
			PozoviRazneFje("RazneFunkcije","CallFBLikeCompany");
		}
		else if(param == "Share")
		{
			PozoviRazneFje("RazneFunkcije","CallShareGame");
		}
		else if(param == "RateUS")
		{
			PozoviRazneFje("RazneFunkcije","RateUS");
		}
		else if(param == "MoreGames")
		{
			PozoviRazneFje("RazneFunkcije","MoreGames");
		}
		else if(param == "PrivacyPolicy")
		{
			PozoviRazneFje("RazneFunkcije","PrivacyPolicy");
		}
		else if(param == "TurnOnBanner")
		{
			PozoviRazneFje("RazneFunkcije","TurnOnBanner");
		}
		else if(param == "TurnOffBanner")
		{
			PozoviRazneFje("RazneFunkcije","TurnOffBanner");
		}

	}

	public void OtkaziNotifikacije()
	{
		PozoviEclipse("BrisiSveNotifikacije","sss");
	}

	public void LogujFlurryDogadjaj(string arg)
	{
		PozoviEclipse("LogujFlurryDogadjaj",arg);
	}

	/// <summary>
	/// /////////////////////////////////////////////////////////NOTIFIKACIJE
	/// </summary>

	void ZakaziJednuNotifikaciju()
	{
		// Passes notifText with the fixed id 100 and the value 86400 to ZakaziNotifikaciju.
		ZakaziNotifikaciju(notifText,100,86400);
	}
	

	public void ZakaziNotifikaciju(string textNotif,int idNot, int vreme)
	{
		using( AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer") )
		{
			using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity")) 
			{
				jo.Call("NotifikacijaStandardna",textNotif,idNot,vreme);
			}
		}
	}

	/// <summary>
	/// /////////////////////////////////////////////////////////NOTIFIKACIJE
	/// </summary>


	void PozoviRazneFje(string nebitan, string param)
	{
		// The first argument is ignored; every call goes to the activity's RazneFunkcije method
		// with the action name and the saved language, which defaults to "Engleski".
		PozoviEclipse2("RazneFunkcije",param,PlayerPrefs.GetString("jezik","Engleski"));
	}

	void PozoviEclipse2(string fja, string param1, string param2)
	{
		using( AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer") )
		{
			using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity")) 
			{
				jo.Call(fja,param1,param2);
			}
		}
	}

	void PozoviEclipse(string imeFunkcije, string parametar)
	{
		// Fetches Unity's current Android activity and calls the named Java method on it; the
		// using blocks release the JNI references after each call.
		using( AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer") )
		{
			using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity")) 
			{
				jo.Call(imeFunkcije,parametar);
			}
		}
	}

	void OnApplicationPause(bool arg)
	{
		if(pauza) {
			// arg is true when the app goes to the background: the time is recorded and, if
			// SettingsSetup.notif is on, the reminder is scheduled.
			if(arg)
			{
				vremeIzlaska = Time.realtimeSinceStartup;
	
				if(SettingsSetup.notif)
				{
					ZakaziJednuNotifikaciju();
				}
			}
		
			if(!arg)
			{
				vremeVracanja = Time.realtimeSinceStartup;
			}
		}
	}

	
}
