/*
 * Holds the inspector-set PlayerPrefs keys, prices and objects for one car's body and rim
 * upgrades. On Awake it hides the lock for each upgrade whose ownership key is nonzero.
 */
using UnityEngine;

public class CarData : MonoBehaviour {
	
	void Awake () 
	{
		
		// Index 0 of each key array holds the selected option and indices 1 and 2 hold ownership,
		// mapped to locks 0 to 3 in body-then-rim order.
		if (PlayerPrefs.GetInt (carBodyStr [1]) != 0) {
			locks [0].SetActive (false);
		}
		if (PlayerPrefs.GetInt (carBodyStr [2]) != 0) {
			locks [1].SetActive (false);
		}
		if (PlayerPrefs.GetInt (carRimStr [1]) != 0) {
			locks [2].SetActive (false);
		}
		if (PlayerPrefs.GetInt (carRimStr [2]) != 0) {
			locks [3].SetActive (false);
		}
	}


	[Header("PlayerPrefs strings")]
	public string carStr;
	public string[] carBodyStr;
	public string[] carRimStr;


	[Header("Prices")]
	[Space(5)]
	public int[] bodyPrice;
	public int[] rimPrice;

	[Header("Game objects")]
	public GameObject[] carBody;
	public GameObject[] carRim;

	public GameObject[] locks;

	public GameObject[] buyButtons;

    public RectTransform[] scaled;
}
