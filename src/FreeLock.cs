/*
 * Removes this lock object at start once level_9 or level_10 is saved as 1.
 */
using UnityEngine;

public class FreeLock : MonoBehaviour {

    // Use this for initialization
    void Start () {
        if (PlayerPrefs.GetInt("level_9", 0) == 1 || PlayerPrefs.GetInt("level_10", 0) == 1)
            Destroy(gameObject);
	}
	
}
