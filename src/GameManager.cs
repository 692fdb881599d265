/*
 * Runs one driving session: places the saved car for a level or for free ride, then in level play
 * waits for the passenger pickup, counts down the level time and checks the drop-off, ending in a
 * reward or a game-over panel. Update switches on passengerOn from PassengerGetIn to StartTime
 * plus PassengerGetOut. Crash, hit and timeout arrive as static flags, which Start clears because
 * statics outlive scene loads.
 */
using EVP;
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.UI;
public class GameManager : MonoBehaviour {

	public GameObject[] cars;
	public GameObject control;
	public GameObject gameOver; 
	public GameObject missionCompleted;
	public RectTransform rectTime;
	public Text[] finishText;
	public Text timeTxt;
	public GameObject finish;
    public Text gameOverText;
	public static bool isGameOver = false;
	public static bool isMissionCompleted = false;
	public static bool isTimeOver;
	public static bool isCrashed;
	public static bool hitCharacter;
	public static bool freeRide;

	private int carIndex;
	private GameObject currentCar;
	private Level level;
	private Character character;

	private System.TimeSpan ts;
	private string timeText;
	private float time;
	/// <summary>
	/// Latch that lets Update call GameOver at most once per session.
	/// </summary>
	private bool gameOverCheck = true;

	/// <summary>
	/// Integer Random.Range(0,4) gives 0 to 3, so GameOver shows an interstitial in about one
	/// session in four.
	/// </summary>
	private int rnd;
	/// <summary>
	/// True until pickup; while set, a level session fails after 70 seconds.
	/// </summary>
	private bool blockTrip = true;
	
	void Start () {
		level = FindObjectOfType<Level> ();
		finish = GameObject.FindGameObjectWithTag ("finish");
		character = FindObjectOfType<Character> ();
		carIndex = PlayerPrefs.GetInt ("car",0);
		currentCar = cars [carIndex];
		cars [carIndex].SetActive (true);
		
		rnd = UnityEngine.Random.Range (0,4);

		// A Level exists only when Instantiate spawned one, so the finish marker starts at the
		// pickup point and the car and the character's parent go to the level's spawn points.
		if (level != null) {
			freeRide = false;

			time = level.levelTime;
			
			finish.transform.position = level.getInPosition.position;
			currentCar.transform.position = level.carPosition.position;
			character.transform.parent.position = level.characterPosition.position;

			finish.transform.rotation = level.getInPosition.rotation;
			currentCar.transform.rotation = level.carPosition.rotation;
			character.transform.parent.rotation = level.characterPosition.rotation;
		} 
		else if(MainMenu.FreeMode) {
			freeRide = true;
			// Free ride starts the car at one of four fixed spots picked at random.
			switch (UnityEngine.Random.Range (0, 4)) {
				case 0:
					currentCar.transform.position = new Vector3 (-111f, -17f, -1f);
					currentCar.transform.rotation = Quaternion.Euler(0,45f,0);
					break;
				case 1:
					currentCar.transform.position = new Vector3 (730f, -17f, 385f);
					currentCar.transform.rotation =  Quaternion.Euler(0,180f,0);
					break;
				case 2:
					currentCar.transform.position = new Vector3 (367f, -17f, 441f);
					currentCar.transform.rotation =  Quaternion.Euler(0,90f,0);
					break;
				case 3:
					currentCar.transform.position = new Vector3 (224f, -17f, -227f);
					currentCar.transform.rotation =  Quaternion.Euler(0,270f,0);
					break;
				default:
					currentCar.transform.position = new Vector3 (450f, -17f, 53f);
					currentCar.transform.rotation =  Quaternion.Euler(0,180f,0);
					break;
			}
		}

		// These statics survive scene reloads, so each new session clears them here.
		isTimeOver = false;
		isGameOver = false;
		isCrashed = false;
		isMissionCompleted = false;
		passengerOn = false;
		gameOverCheck = true;
		hitCharacter = false;
		blockTrip = true;
	}
	
	void Update () {
		if(!MainMenu.FreeMode) {
			if (!passengerOn) {
				PassengerGetIn ();
			} else {
				StartTime ();
				PassengerGetOut ();
			}
		}

		// A crash or hit outranks a timeout in the reported reason.
		if (gameOverCheck && !isMissionCompleted) {		
			if (isTimeOver || isCrashed || hitCharacter) {
				if(hitCharacter) {
					GameOver ("crashed");
				} else if (isCrashed) {
					GameOver ("crashed");
				} else {
					GameOver ("time is up");
				}

				gameOverCheck = false;
			} else if (Time.timeSinceLevelLoad > 70f && !freeRide && blockTrip) {
				GameOver ("failed \n find the passenger");
				gameOverCheck = false;
			}
		}
	}

	void GameOver(string reason) {
		Reset ();
		isGameOver = true;
		gameOver.SetActive (true);
		gameOverText.text = reason;

		if (rnd == 1) {
			AdmobManager.InsterstitialGoster ();
		}
	}

	void MissionCompleted() {
		Reset ();

		float money1 = 0f;
		float money2 = 0f;

		int myMoney = PlayerPrefs.GetInt ("money");
		int money3 = 0;
		
		finish.SetActive (false);
		isMissionCompleted = true;
		missionCompleted.SetActive (true);

		// A first clear pays 200 plus 100 per multiple of 10 below the level index, and a replay
		// pays 0; level 25 gives 200+100+100=400, level 10 gives 200.
		if (PlayerPrefs.GetInt ("level_" + LevelSelect.LevelIndex, 0) != 0) {
			money1 = 0f;
		} else {
			money1 = 200f;
			for (int i = 1; i < LevelSelect.LevelIndex; i++) {
				if (i % 10 == 0) {
					money1 += 100f;
				}
			}
		}

		if (time > 20f) {
			money2 = 50f;
		} else {
			money2 = 0f;
		}

		money3 = (int)money1 + (int)money2;

		finishText [0].text = string.Empty + money1;
		finishText [1].text = string.Empty + money2;
		finishText [2].text = string.Empty + money3;

		// Marks the level cleared, which LevelLock and RemoveTick read in the level menu.
		PlayerPrefs.SetInt ("level_" + LevelSelect.LevelIndex, 1);
		PlayerPrefs.SetInt ("money", myMoney + money3);
	}

	private void PassengerGetIn () {
		if (FinishOn.finishFront && FinishArka.finishBack && CharacterInteraction.isInsideTrigger) {
			Reset ();

			blockTrip = false;

			// The same finish marker becomes the drop-off point.
			finish.transform.position = level.getOutPosition.position;
			finish.transform.rotation = level.getOutPosition.rotation;
			StartCoroutine (ToggleControl ());
			passengerOn = true;
			if (character.interaction.closestInteractiveObject) {
				character.StartGoToInteraction (character.interaction.closestInteractiveObject);
			}
		}
	}
	
	private void PassengerGetOut () {
		if (FinishOn.finishFront && FinishArka.finishBack && Character.isInsideCar) {
			// checkOnce is armed by ToggleControl, so the drop-off counts once and only after the
			// pickup delay.
			if (checkOnce) {
				checkOnce = false;
				character.InterruptInteraction();
				if(!isTimeOver) {
					MissionCompleted ();
				}
			}	
		}
	}

	private void Reset () {
		control.SetActive (false);
		Steering.wheelAngle = 0f;
		Steering.wheelBeingHeld = false;
		VehicleStandardInput.gaz = 0;
		VehicleStandardInput.fren = 0;
		VehicleStandardInput.elFreni = 0;
	}
	/// <summary>
	/// Counts down and shows minutes:seconds, e.g. 75.4 gives 01:15; at zero it sets isTimeOver for
	/// Update.
	/// </summary>
	private void StartTime () {
		if (time > 0f) {
			time -= Time.deltaTime;
			
			ts = TimeSpan.FromSeconds (time);
			timeText = String.Format ("{0:D2}:{1:D2}", ts.Minutes, ts.Seconds);
			timeTxt.text = timeText;
		} else {
			isTimeOver = true;
		}
	}
	private bool checkOnce;
	public static bool passengerOn;

	IEnumerator ToggleControl () {
		yield return new WaitForSeconds (3f);
		// Skipped if the session ended during the wait, keeping controls hidden.
		if (!isGameOver) {
			control.SetActive (true);
			LeanTween.moveX (rectTime, 40f, 1f);
			checkOnce = true;
		}
	}
}
