/*
 * Bobs this object up and down on a looping tween and destroys it when the player enters its
 * trigger.
 */
using UnityEngine;

public class ArrowAnim : MonoBehaviour {

	// Use this for initialization
	void Start () {
		LeanTween.moveLocalY(gameObject, 2.5f, 1.5f).setLoopPingPong();	
	}

    void OnTriggerEnter(Collider col)
    {
		if(col.gameObject.tag == "Player") {
			Destroy(gameObject);
		}
    }
    
}
