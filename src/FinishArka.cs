/*
 * Sets the static finishBack while a Player-tagged collider stays in this trigger and clears it on
 * exit; FinishOn reads it.
 */
using UnityEngine;

public class FinishArka : MonoBehaviour {
    public static bool finishBack;

    // Use this for initialization
    void Start () {
        finishBack = false;
	}

    
    void OnTriggerStay(Collider col)
    {
        if (col.gameObject.tag == "Player")
        {
            finishBack = true;
        }

    }

    
    void OnTriggerExit(Collider col)
    {
        if (col.gameObject.tag == "Player")
        {
            finishBack = false;
        }
    }
}
