using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FinishOn : MonoBehaviour {

    public static bool finishFront;

    public Rigidbody car;
    // Use this for initialization
    void Start () {
        finishFront = false;
	}
	
    /// <summary>
    /// Parking counts only when the rear trigger is occupied and the car is almost still.
    /// </summary>
    void OnTriggerStay(Collider col)
    {
        if (col.gameObject.tag == "Player")
        {
            // The Rigidbody is looked up on the colliding object's root.
            car = col.transform.root.gameObject.GetComponent<Rigidbody>();
            if (!finishFront && car.velocity.magnitude < 0.01f && FinishArka.finishBack == true)
            {
                // Freezes the car once per stay in the area, for two seconds, then Wait releases it.
                car.isKinematic = true;
                StartCoroutine(Wait());
                finishFront = true;
            }
        }
    }

    void OnTriggerExit(Collider col)
    {
        if (col.gameObject.tag == "Player")
        {
            finishFront = false;
        }
    }

    IEnumerator Wait()
    {
        yield return new WaitForSeconds(2f);
        car.isKinematic = false;
    }

}
