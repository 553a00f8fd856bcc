/*
 * Destroys its GameObject destroyTime seconds after each enable, through a delayed Invoke.
 */
using UnityEngine;

public class DestroyOnTime : MonoBehaviour {

	public float destroyTime = 3f;

	void OnEnable () 
	{
		Invoke("DestroySelf",destroyTime);
	}

	void DestroySelf()
	{
		Object.Destroy(gameObject);	
	}
}
