/*
 * Destroys this lock object at start if the PlayerPrefs key plyrStr holds a nonzero value.
 */
using UnityEngine;

public class CarLock : MonoBehaviour {

	public string plyrStr;
	// Use this for initialization
	void Start () {
		if (PlayerPrefs.GetInt (plyrStr, 0) != 0) {
			Destroy (gameObject);
		}
		Debug.Log (""+plyrStr+" "+PlayerPrefs.GetInt (plyrStr, 0));
	}
}
