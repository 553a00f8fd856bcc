/*
 * Resets this object's rotation to identity whenever it is enabled or disabled, and when the
 * application pauses or resumes.
 */
using UnityEngine;


namespace TalroDor.MathGame{
public class FixRotationOnEnable : MonoBehaviour {


	void OnEnable () {

		transform.rotation = Quaternion.identity;

	}

	void OnDisable(){

		transform.rotation = Quaternion.identity;
	}

	void OnApplicationPause(bool paused) {

		transform.rotation = Quaternion.identity;
	}
}

}//namespace
