using UnityEngine;

/// <summary>
/// The settings screen: keeps the sound and reminder choices and shows the button of each pair
/// that matches the stored choice.
/// </summary>
public class SettingsSetup : MonoBehaviour {

	public static bool notif = true;
	public static SettingsSetup setupInstance;

	public GameObject soundOn, soundOff, notifOn, notifOff;

	void Awake()
	{
		setupInstance = this;
	}

	void OnEnable()
	{
		bool zvuk = PlayerPrefs.GetInt("soundOn",1) == 1;
		bool notifikacije = PlayerPrefs.GetInt("notifOn",1) == 1;
		soundOn.SetActive(zvuk);
		soundOff.SetActive(!zvuk);
		notifOn.SetActive(notifikacije);
		notifOff.SetActive(!notifikacije);
	}

	public void ToggleSound()
	{
		int zvuk = PlayerPrefs.GetInt("soundOn",1) == 1 ? 0 : 1;
		PlayerPrefs.SetInt("soundOn",zvuk);
		AudioListener.volume = zvuk;
	}

	public void ToggleNotif()
	{
		notif = !notif;
		PlayerPrefs.SetInt("notifOn",notif ? 1 : 0);
		if(!notif)
		{
			ExternalCommunication.externalInstance.OtkaziNotifikacije();
		}
	}
}
