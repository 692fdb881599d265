// Stand-in for the character asset's interaction parts: a character that boards the car it is
// sent to and gets out when interrupted, and the trigger that finds the car's interactive object.
using UnityEngine;

public class InteractiveObject : MonoBehaviour { }

public class CharacterInteraction : MonoBehaviour {
	public static bool isInsideTrigger;
	public InteractiveObject closestInteractiveObject;

	void OnTriggerEnter (Collider col) {
		var target = col.transform.root.GetComponent<InteractiveObject> ();
		if (col.gameObject.tag == "Player" && target != null) {
			closestInteractiveObject = target;
			isInsideTrigger = true;
		}
	}

	void OnTriggerExit (Collider col) {
		if (col.gameObject.tag == "Player") {
			closestInteractiveObject = null;
			isInsideTrigger = false;
		}
	}

	void OnDisable () {
		isInsideTrigger = false;
	}
}

public class Character : MonoBehaviour {
	public static bool isInsideCar;
	public CharacterInteraction interaction;

	public void StartGoToInteraction (InteractiveObject target) {
		isInsideCar = true;
		Debug.Log (name + " gets into " + target.name);
	}

	public void InterruptInteraction () {
		isInsideCar = false;
		Debug.Log (name + " gets out");
	}
}
