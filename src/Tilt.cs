/*
 * Steers by device tilt each frame: an acceleration x of 0.5 gives a wheel angle of -250.
 */
using UnityEngine;
using EVP;

public class Tilt : MonoBehaviour {

	void Update () {
		Steering.wheelAngle = -Input.acceleration.x * 500;
	}
}
