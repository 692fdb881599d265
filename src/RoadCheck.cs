/*
 * Raises the static isWrongWay when a Player-tagged object enters this trigger; Start clears it on
 * each scene load.
 */
using UnityEngine;
using UnityEngine.UI;

public class RoadCheck : MonoBehaviour {
	public static bool isWrongWay = false;
	// Use this for initialization
	void Start () {
		isWrongWay = false;
	}

	void OnTriggerEnter (Collider col) {
		if (col.gameObject.tag == "Player") {
			isWrongWay = true;
		}
	}
	
}
