/*
 * Handles one car's garage entry: when shown it slides in rects[0] if the car is free or owned,
 * otherwise rects[1], and when hidden it slides them out and puts back the body and rim saved in
 * PlayerPrefs. BuyCar spends saved money to own and select the car, then refreshes the menu's
 * money text.
 */
using UnityEngine;

public class GarageCar : MonoBehaviour {

	public bool isFree;
	public int carIndex;
	public int carPrice;
	public RectTransform[] rects;

	private int isBought;
	private MainMenu main;
	private CarData carData;
	private int cBody, cRim;

	void Start () {
		carData = transform.root.GetComponent<CarData> ();
		main = FindObjectOfType<MainMenu> ();
	}


	void OnEnable () {
		// Ownership is read from "car_" + carIndex, the key that BuyCars, MainMenu and CarLock use;
		// carData.carStr holds the same key for BuyCar.
		isBought = PlayerPrefs.GetInt ("car_" + carIndex,0);
		if (isFree) {
			MoveButton (rects [0], 30f);
		}
		else {
			if (isBought != 0) {
				MoveButton (rects [0], 30f);
			}
			else {
				MoveButton (rects [1], 30f);
			}
		}
	}

	void OnDisable () {
		isBought = PlayerPrefs.GetInt ("car_" + carIndex,0);

		if (isFree) {
			MoveButton (rects [0], -150f);
		}
		else {
			if (isBought != 0) {
				MoveButton (rects [0], -150f);
			}
			else {
				MoveButton (rects [1], -250f);
			}
		}

		// When a scaled pair exists, both collapse to zero height over half a second.
		if (carData.scaled [0] != null) {
			LeanTween.scale (carData.scaled [0], new Vector3 (1, 0, 1), 0.5f);
			LeanTween.scale (carData.scaled [1], new Vector3 (1, 0, 1), 0.5f);
		}

		// The saved body and rim indexes, default 0, are re-shown after every variant is hidden.
		cBody = PlayerPrefs.GetInt (carData.carBodyStr [0], 0);
		cRim = PlayerPrefs.GetInt (carData.carRimStr [0], 0);

		Deactive (carData.carBody);
		Deactive (carData.carRim);

		carData.carBody [cBody].SetActive (true);
		carData.carRim [cRim].SetActive (true);
	}

	public void BuyCar () {
		// Buys only when saved money covers carPrice; it is deducted, the car is owned and made
		// current, and the buttons swap.
		if (PlayerPrefs.GetInt ("money", 0) >= carPrice) {
			int money = PlayerPrefs.GetInt ("money", 0);
			PlayerPrefs.SetInt ("money", money - carPrice);

			PlayerPrefs.SetInt (carData.carStr, 1);

			PlayerPrefs.SetInt ("car", carIndex);
			MoveButton (rects [0], 30f);
			MoveButton (rects [1], -250f);

			main.UpdateMoney ();
		}
		else {
			Debug.Log ("not enough cash");
		}
	}

	private void MoveButton (RectTransform obj, float to) {
		LeanTween.moveY (obj, to, 0.3f);
	}

	private void Deactive (GameObject[] obj) {
		foreach (var item in obj) {
			item.SetActive (false);
		}
	}
}
