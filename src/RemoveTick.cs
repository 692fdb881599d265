/*
 * Removes this marker from the button after the highest saved level: FindMax returns the largest n
 * from 1 to 40 with a "level_n" key, or 0, so with level_3 saved, button "4" loses it.
 */
using UnityEngine;

public class RemoveTick : MonoBehaviour {
	private string levelName;

	private string lvl;
	private int i;
	private int current;

	void Start () {
		levelName = transform.parent.name;
		i = int.Parse (levelName) - 1;
		current = FindMax ();
		if (i == current) {
			Destroy (gameObject);
		}

	}

	private int FindMax () {
		int last = 0;
		for (int i = 1; i < 41; i++) {
			if (PlayerPrefs.HasKey ("level_" + i)) {
				last = i;
				print ("son değer " + last);
			}
		}
		return last;
	}
}
