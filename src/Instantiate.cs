/*
 * On scene load, spawns the chosen level prefab, with button 1 mapping to lvl[0], and the finish
 * marker; a LevelIndex of 0 or less spawns nothing.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Instantiate : MonoBehaviour {

	public GameObject[] lvl;
	public GameObject finish;
    
	void Awake()
    {
		if (LevelSelect.LevelIndex > 0) {
			Instantiate (lvl [LevelSelect.LevelIndex-1], new Vector3 (0, 0, 0), Quaternion.identity);
			Instantiate (finish, new Vector3 (0, 0, 0), Quaternion.identity);
		}
    }
}
