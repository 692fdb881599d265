/*
 * Outside free mode, flags a crash in GameManager when the car hits an Engel- or TrafficCar-tagged
 * object. It flags a character hit at most once per instance, and only while no passenger is
 * aboard.
 */
using UnityEngine;


public class CarCrash : MonoBehaviour {

    bool once = true;

    // Use this for initialization
    void Start () {
		once = true;
    }
    
    void OnCollisionEnter(Collision col)
    {
		if (MainMenu.FreeMode == false) {
			if (col.gameObject.tag == "Engel" || col.gameObject.tag == "TrafficCar") {
				GameManager.isCrashed = true;
			} 
			else if (col.gameObject.tag == "character" && once == true && GameManager.passengerOn == false) {
				GameManager.hitCharacter = true;
				once = false;
			}
		}

		Debug.Log ("free mode " + MainMenu.FreeMode + " isCrashed " + GameManager.isCrashed);

    }
}
