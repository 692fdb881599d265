/*
 * Removes this lock once the previous level is cleared: under a parent named "5" it checks
 * "level_4", which GameManager sets on clearing level 4.
 */
using UnityEngine;

public class LevelLock : MonoBehaviour {
	private string levelName;

	private string lvl;
	private int i;
	// Use this for initialization
	void Start () {
		levelName = transform.parent.name;
		i = int.Parse (levelName) - 1;

		lvl = "level_" + i;

		if (PlayerPrefs.GetInt (lvl, 0) != 0) {
			Destroy (gameObject);
		}

	}
}
