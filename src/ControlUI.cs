/*
 * Handles the in-game touch controls and menu buttons of a driving scene. Buttons write to static
 * input fields on EVP.VehicleStandardInput and OkKontrol, and the brake is held in a static flag
 * that Update copies to the input's brake every frame. Start picks the stop object for the saved
 * car index, sets up the gear and control-scheme UI from PlayerPrefs and applies the saved volume.
 * Pause nearly freezes time and pauses audio, and every scene-changing pause button first restores
 * both through PauseFunction.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ControlUI : MonoBehaviour {

    public GameObject[] stops;
    public GameObject vites_d, vites_r;
    public GameObject control;
    public GameObject[] controlOpt;
    public GameObject pauseObje;
    public GameObject LoadingPanel;

    /// <summary>
    /// While false Gaz writes gaz, while true it writes fren; Vites_D sets it and Vites_R clears
    /// it, each swapping which gear button is shown.
    /// </summary>
    bool vitesDurumu;
    /// <summary>
    /// Static, so the brake state is shared by all instances until Start resets it; Fren and
    /// Fren_Cek change it, and ClearUI calls Fren_Cek when it is disabled.
    /// </summary>
    static bool frenDurumu;
    GameObject stop;
    EVP.VehicleStandardInput v_input;
    int car_index;

    private void OnEnable()
    {
        if (v_input == null)
        {
            v_input = GetComponent<EVP.VehicleStandardInput>();
        }
    }

    void Start () {
		LoadingPanel.SetActive (false);
        vitesDurumu = false;
        frenDurumu = false;
        car_index = PlayerPrefs.GetInt("car", 0);
        // BuyCars saves car values 1 to 4 and the default is 0, so stops needs an entry for each
        // of those indices; a null entry is tolerated by the checks in Fren and Fren_Cek.
        stop = stops[car_index];
        vites_d.SetActive(true);
        vites_r.SetActive(false);
        AudioListener.volume = PlayerPrefs.GetFloat("sound", 0.5f);
        MainMenu.GarageMode = false;

		// Exactly one scheme object stays active: value 2 picks controlOpt[2], 1 picks
		// controlOpt[1], and any other value picks controlOpt[0].
		if (PlayerPrefs.GetInt ("control", 0) == 2) {//Rotate
			controlOpt [2].SetActive (true);
			controlOpt [1].SetActive (false);
			controlOpt [0].SetActive (false);
		}
		else if (PlayerPrefs.GetInt ("control", 0) == 1) {//Tilt
			controlOpt [1].SetActive (true);
			controlOpt [2].SetActive (false);
			controlOpt [0].SetActive (false);
		}
		else {//Button
			controlOpt [0].SetActive (true);
			controlOpt [1].SetActive (false);
			controlOpt [2].SetActive (false);
		}
    }
	
	// Update is called once per frame
	void Update () {

        if (frenDurumu) {
            EVP.VehicleStandardInput.brake = 1;
        }
        else {
            EVP.VehicleStandardInput.brake = 0;
        }
    }

    public void Gaz()
    {
        if (!vitesDurumu) {
            EVP.VehicleStandardInput.gaz = 1;
        }
        else if (vitesDurumu)
        {
            EVP.VehicleStandardInput.fren = 1;
        }
    }

    /// <summary>
    /// Clears both gaz and fren, so releasing the pedal stops input whichever gear was active.
    /// </summary>
    public void Gaz_Cek() {
        EVP.VehicleStandardInput.gaz = 0;
        EVP.VehicleStandardInput.fren = 0;
    }

    public void Fren()
    {
        frenDurumu = true;
        if (stop) {
            stop.SetActive(true);
        }
    }
    public void Fren_Cek()
    {
        frenDurumu = false;
        if (stop) {
            stop.SetActive(false);
        }
    }

    public void Vites_D()
    {
        vitesDurumu = true;
        vites_d.SetActive(false);
        vites_r.SetActive(true);
    }
    public void Vites_R()
    {
        vitesDurumu = false;
        vites_d.SetActive(true);
        vites_r.SetActive(false);
        
    }
    public void Sol()
    {
        OkKontrol.sol_deger = true;
    }
    public void Sol_Cek()
    {
        OkKontrol.sol_deger = false;
        OkKontrol.sol_deger2 = true;
    }
    public void Sag()
    {
        OkKontrol.sag_deger = true;
    }
    public void Sag_Cek()
    {
        OkKontrol.sag_deger = false;
        OkKontrol.sag_deger2 = true;
    }

    public void Mainmenu()
    {
        SceneManager.LoadScene(0);
    }

    public void LevelMenu()
    {
        SceneManager.LoadScene(1);
    }

    public void Restart()
    {
		LoadingPanel.SetActive (true);
		SceneManager.LoadScene (SceneManager.GetActiveScene ().name);
    }

    public void Garage()
    {
        // GarageMode is static, so the flag survives the load of scene 0; Start clears it again in
        // the next driving scene.
        MainMenu.GarageMode = true;
        SceneManager.LoadScene(0);
    }

    public void MainMenuPause()
    {
        PauseFunction();
        SceneManager.LoadScene(0);
    }
    public void LevelMenuPause()
    {
        PauseFunction();
        SceneManager.LoadScene(1);
    }
    public void RestartPause()
    {
        PauseFunction();
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }
    public void GaragePause()
    {
        PauseFunction();
        MainMenu.GarageMode = true;
        SceneManager.LoadScene(0);
    }

    public void Continue()
    {
        if (pauseObje != null) {
            pauseObje.SetActive(false);
            control.SetActive(true);
            AudioListener.pause = false;
            Time.timeScale = 1;
        }
    }

    public void Pause() {
        if (pauseObje != null) {
            pauseObje.SetActive(true);
            control.SetActive(false);
            AudioListener.pause = true;
            // Time nearly stops but the scale stays above zero; Continue and PauseFunction set it
            // back to 1.
            Time.timeScale = 0.000001f;
        }
    }

    /// <summary>
    /// Time.timeScale and AudioListener.pause are global and persist across scene loads, so the
    /// pause-menu buttons reset them before loading.
    /// </summary>
    void PauseFunction()
    {
        Time.timeScale = 1;
        AudioListener.pause = false;
    }

    public void NextLevel()
    {
		LoadingPanel.SetActive (true);

        // Level 40 is the last. Below it the index advances and Restart reloads the current scene;
        // at 40 or more the main menu loads. Example: 39 becomes 40 and the scene reloads.
        if (LevelSelect.LevelIndex < 40)
        {
            LevelSelect.LevelIndex = LevelSelect.LevelIndex + 1;
            Restart();
        }
        else
        {
            SceneManager.LoadScene(0);
        }
    }
}
