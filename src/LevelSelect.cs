/*
 * Level menu: a button named by its level number stores that number in the static LevelIndex and
 * loads scene 2 in the background, filling loading_img with the load progress. Sag and Sol slide
 * the level panel between two pages.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LevelSelect : MonoBehaviour {

	public static int LevelIndex = -1;
	
	private string levelName;
	private int rnd;
	public GameObject levels,loading;
	public Image loading_img;

	void Start () {
		// Reset on entering the menu so no earlier level carries over.
		LevelIndex = -1;
	}

	public void Back () {
		SceneManager.LoadScene (0);
	} 

	public void Bas () {
		levelName = gameObject.name;
		// A name that is not a number gives 0, for which Instantiate spawns no level.
		if(!int.TryParse (levelName, out LevelIndex)) {
			LevelIndex = 0;
		}
		StartCoroutine (LoadGameScene ());
	}

	IEnumerator LoadGameScene () {
		loading.SetActive (true);
		var result = SceneManager.LoadSceneAsync (2, LoadSceneMode.Single);
		while (!result.isDone) {
			loading_img.fillAmount = result.progress;
			yield return new WaitForEndOfFrame ();
		}
	}

    public void Sag()
    {
		LeanTween.moveLocalX (levels,-1000f, 0.7f).setEase(LeanTweenType.easeInQuad);
    }

    public void Sol()
    {
		LeanTween.moveLocalX (levels,0f, 0.7f).setEase(LeanTweenType.easeInQuad);
    }
}
