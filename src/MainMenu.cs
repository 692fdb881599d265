/*
 * Runs the main menu: showing and picking the current car, sliding between main, garage and
 * settings panels, saving sound, graphics and control choices to PlayerPrefs, and starting free
 * ride or career. Start shows the saved car, resets the static FreeMode and LevelIndex read by the
 * game scene, and restores the garage view if GarageMode was left on. ControlGfx and ControlColor
 * tint the buttons of the saved choices after each change.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MainMenu : MonoBehaviour {

	public static bool FreeMode = false;

	private int car_index, control_index, gfx_index;

	public GameObject cam,MainBtn,GarageBtn,SettingsBtn, loading,buysLocks;
	public Image loading_img;
	public Slider SoundSlider;
	public GameObject[] cars;
	public Text money;
	public GameObject[] warningText;
	public Button[] controls,gfxs;
	public GameObject videoAdButton;

	/// <summary>
	/// Static, so coming back to this scene reopens the garage panel when it was open.
	/// </summary>
	public static bool GarageMode;
	private int rnd;
	/// <summary>
	/// Blocks a second free-mode warning while one is on screen; ShowWarning sets it back.
	/// </summary>
	private bool freeWarn = true;
	private string facebook = "https://www.facebook.com/ExampleStudio";
	private string youTube = "https://www.youtube.com/channel/EXAMPLE_CHANNEL_ID/videos";
	private string moregames = "https://play.google.com/store/apps/developer?id=Example+Studio";
	// Use this for initialization
	void Start () {

		// Every car is hidden so that only the saved one shows.
		for (int i = 0; i < cars.Length; i++) {
			cars [i].SetActive (false);
		}
			
		car_index = PlayerPrefs.GetInt ("car", 0);
		cars [car_index].SetActive (true);

		// Sound defaults to 0.5 when never saved.
		SoundSlider.value = PlayerPrefs.GetFloat ("sound", 0.5f);

		FreeMode = false;
		LevelSelect.LevelIndex = -1;

		if (GarageMode) {
			LeanTween.moveLocalX (MainBtn, -1000f, 1f).setEase(LeanTweenType.easeInQuad);
			LeanTween.moveLocalX (GarageBtn, 0f, 1f).setEase(LeanTweenType.easeInQuad);
		}

		money.text = string.Empty + PlayerPrefs.GetInt ("money", 0);
		
		ControlGfx ();
		ControlColor ();
		// Integer Random.Range(0,2) gives 0 or 1, so the video ad button shows about half the
		// time.
		rnd = UnityEngine.Random.Range (0,2);
		if (rnd == 1) {
			videoAdButton.SetActive (true);
		} else {
			videoAdButton.SetActive (false);
		}
	}

	/// <summary>
	/// FreeMode makes GameManager use a random free-ride spot; LevelIndex stays -1, so no level is
	/// spawned.
	/// </summary>
	public void Free () {
		FreeMode = true;
		StartCoroutine (LoadGameScene ());
	}

	public void FreeLock () {
		
		if (freeWarn) {
			freeWarn = false;
			StartCoroutine (ShowWarning(1));
		}
	}

	public void Garage () {
		GarageMode = true;
		buysLocks.SetActive (true);
		LeanTween.moveLocalX (MainBtn, -1000f, 0.7f).setEase(LeanTweenType.easeInQuad);
		LeanTween.moveLocalX (GarageBtn, 0f, 0.7f).setEase(LeanTweenType.easeInQuad);
	}

	public void GarageBack () {
		GarageMode = false;

		// Re-read because a garage purchase may have changed the saved car.
		car_index = PlayerPrefs.GetInt ("car", 0);
		buysLocks.SetActive (false);
		foreach (var item in cars) {
			item.SetActive (false);
		}
		cars [car_index].SetActive (true);
		Debug.Log ("car index " + car_index);

		LeanTween.moveLocalX (MainBtn, 0f, 0.7f).setEase(LeanTweenType.easeInQuad);
		LeanTween.moveLocalX (GarageBtn, 1000f, 0.7f).setEase(LeanTweenType.easeInQuad);
	}

	public void Career () {
		SceneManager.LoadScene (1);
	}

	public void Facebook () {
		Application.OpenURL (facebook);
	}

	public void YouTube () {
		Application.OpenURL (youTube);
	}

	public void Moregames () {
		Application.OpenURL (moregames);
	}

	public void Quit () {
		 Application.Quit ();
	}

	public void Settings () {
		LeanTween.moveLocalX (MainBtn, -1000f, 1f).setEase(LeanTweenType.easeInQuad);
		LeanTween.moveLocalX (SettingsBtn, 0f, 1f).setEase(LeanTweenType.easeInQuad);
	}

	public void SettingsBack () {
		LeanTween.moveLocalX (MainBtn, 0f, 1f).setEase(LeanTweenType.easeInQuad);
		LeanTween.moveLocalX (SettingsBtn, 1000f, 1f).setEase(LeanTweenType.easeInQuad);
	}

	public void Sound () {
		PlayerPrefs.SetFloat ("sound", SoundSlider.value);
	}

	/// <summary>
	/// The saved gfx value indexes the gfxs buttons, 1 for Low, 0 for Mid and 2 for High, while the
	/// quality levels set are 2, 3 and 4 in that order.
	/// </summary>
	public void Low () {
		PlayerPrefs.SetInt ("gfx", 1);
		QualitySettings.SetQualityLevel (2, true);
		ControlGfx ();
	}

	public void Mid () {
		PlayerPrefs.SetInt ("gfx", 0);
		QualitySettings.SetQualityLevel (3, true);
		ControlGfx ();
	}

	public void High () {
		PlayerPrefs.SetInt ("gfx", 2);
		QualitySettings.SetQualityLevel (4, true);
		ControlGfx ();
	}

	/// <summary>
	/// The saved control value 0, 1 or 2 indexes the controls buttons in ControlColor.
	/// </summary>
	public void Steering () {
		PlayerPrefs.SetInt ("control", 0);
		ControlColor ();
	}

	public void Tilt () {
		PlayerPrefs.SetInt ("control", 1);
		ControlColor ();
	}

	public void Arrow () {
		PlayerPrefs.SetInt ("control", 2);
		ControlColor ();
	}

	/// <summary>
	/// Scene 2 loads in the background while loading_img fills with its progress.
	/// </summary>
	IEnumerator LoadGameScene () {
		loading.SetActive (true);
		var result = SceneManager.LoadSceneAsync (2, LoadSceneMode.Single);
		while (!result.isDone) {
			loading_img.fillAmount = result.progress;
			yield return new WaitForEndOfFrame ();
		}
	}

	public void UpdateMoney () {
		money.text = string.Empty + PlayerPrefs.GetInt ("money", 0);
	}

	/// <summary>
	/// Steps to the next of five cars, wrapping 4 to 0, and saves it as current only if owned;
	/// viewing car 3 unbought saves 0.
	/// </summary>
	public void Sag () {
		
		car_index = car_index + 1;
		if (car_index == 5) {
			car_index = 0;
		}
		foreach (var item in cars) {
			item.SetActive (false);
		}
		cars [car_index].SetActive (true);
		
		if (car_index == 4 && PlayerPrefs.GetInt ("car_4", 0) == 1) {
			PlayerPrefs.SetInt ("car", 4);

		} else if (car_index == 3 && PlayerPrefs.GetInt ("car_3", 0) == 1) {
			PlayerPrefs.SetInt ("car", 3);

		} else if (car_index == 2 && PlayerPrefs.GetInt ("car_2", 0) == 1) {
			PlayerPrefs.SetInt ("car", 2);

		} else if (car_index == 1 && PlayerPrefs.GetInt ("car_1", 0) == 1) {
			PlayerPrefs.SetInt ("car", 1);

		} else {
			PlayerPrefs.SetInt ("car", 0);

		}
	}

	/// <summary>
	/// Mirror of Sag, wrapping 0 back to 4.
	/// </summary>
	public void Sol () {
		car_index = car_index - 1;
		if (car_index == -1) {
			car_index = 4;
		}
		foreach (var item in cars) {
			item.SetActive (false);
		}
		cars [car_index].SetActive (true);

		if (car_index == 4 && PlayerPrefs.GetInt ("car_4", 0) == 1) {
			PlayerPrefs.SetInt ("car", 4);

		} else if (car_index == 3 && PlayerPrefs.GetInt ("car_3", 0) == 1) {
			PlayerPrefs.SetInt ("car", 3);

		} else if (car_index == 2 && PlayerPrefs.GetInt ("car_2", 0) == 1) {
			PlayerPrefs.SetInt ("car", 2);

		} else if (car_index == 1 && PlayerPrefs.GetInt ("car_1", 0) == 1) {
			PlayerPrefs.SetInt ("car", 1);

		} else {
			PlayerPrefs.SetInt ("car", 0);

		}
	}

	/// <summary>
	/// ColorBlock is a struct, so it is copied, edited and assigned back; all three buttons turn
	/// white, then the saved choice turns yellow.
	/// </summary>
	private void ControlColor () {
		control_index = PlayerPrefs.GetInt ("control", 0);
		for (int i = 0; i < 3; i++) {
			Button button = controls [i].GetComponent<Button> ();
			ColorBlock colorBlock = button.colors;
			colorBlock.normalColor = new Color32 (255, 255, 255, 255);
			colorBlock.highlightedColor = new Color32 (255, 255, 255, 255);
			button.colors = colorBlock;
		}
		Button buton = controls [control_index].GetComponent<Button> ();
		ColorBlock colorBlocks = buton.colors;
		colorBlocks.normalColor = new Color32 (255, 255, 0, 255);
		colorBlocks.highlightedColor = new Color32 (255, 255, 0, 255);
		buton.colors = colorBlocks;
	}

	/// <summary>
	/// Same highlighting for the graphics buttons, indexed by the saved gfx value.
	/// </summary>
	private void ControlGfx () {
		gfx_index = PlayerPrefs.GetInt ("gfx", 0);
		for (int i = 0; i < 3; i++) {
			Button button = gfxs [i].GetComponent<Button> ();
			ColorBlock colorBlock = button.colors;
			colorBlock.normalColor = new Color32 (255, 255, 255, 255);
			colorBlock.highlightedColor = new Color32 (255, 255, 255, 255);
			button.colors = colorBlock;
		}
		Button buton = gfxs[gfx_index].GetComponent<Button> ();
		ColorBlock colorBlocks = buton.colors;
		colorBlocks.normalColor = new Color32 (255, 255, 0, 255);
		colorBlocks.highlightedColor = new Color32 (255, 255, 0, 255);
		buton.colors = colorBlocks;
	}

	/// <summary>
	/// Shows the given warning for 3 seconds, then allows another.
	/// </summary>
	IEnumerator ShowWarning (int index) {
		warningText [index].SetActive (true);
		yield return new WaitForSeconds (3f);
		warningText [index].SetActive (false);
		freeWarn = true;
	}
}
