/*
 * Drives a four-car purchase UI. Each Buy_n shows confirmation panel buys[n-1], No_n hides it, and
 * Yes_n hides it and charges that car's price from the saved money. A successful purchase records
 * the car as owned and selected in PlayerPrefs and hides the matching lock object.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class BuyCars : MonoBehaviour {

    public GameObject[] buys, locks; 

    // Use this for initialization
    void Start () {
		
	}

    private void OnEnable()
    {
    }

    void OnDisable(){

		// The count is fixed at four, so buys must hold at least four entries; null entries are
		// skipped.
		for (int i = 0; i < 4; i++) {
            if (buys[i] != null)
            {
                buys[i].SetActive(false);
                Debug.Log("for loop " + i);
            }
        }
	}

	public void Buy_1()
	{
        buys[0].SetActive(true);
	}
    public void Buy_2()
    {
        buys[1].SetActive(true);
    }
    public void Buy_3()
    {
        buys[2].SetActive(true);
    }
    public void Buy_4()
    {
        buys[3].SetActive(true);
    }
    public void Yes_1()
    {
		buys[0].SetActive(false);
		PayCarPrice(1350, 0);
    }
    public void Yes_2()
    {
		buys[1].SetActive(false);
		PayCarPrice(2850, 1);
    }
    public void Yes_3()
    {
		buys[2].SetActive(false);
		PayCarPrice(3750, 2);
    }
    public void Yes_4()
    {
		buys[3].SetActive(false);
		PayCarPrice(5500, 3);
    }
    public void No_1()
	{
		buys[0].SetActive(false);
	}
    public void No_2()
    {
        buys[1].SetActive(false);
    }
    public void No_3()
    {
        buys[2].SetActive(false);
    }
    public void No_4()
    {
        buys[3].SetActive(false);
    }

	/// <summary>
	/// Returns the money left on success and 0 when funds are short. Example: with 2000 saved and
	/// price 1350, money becomes 650, "car" becomes lockIndex+1 = 1, car_1 is set to 1 and locks[0]
	/// is hidden.
	/// </summary>
	int PayCarPrice(int price, int lockIndex)
	{
		int current = PlayerPrefs.GetInt("money", 0);
		if (current >= price) {
			int temp = current - price;
			PlayerPrefs.SetInt("money", temp);
			PlayerPrefs.SetInt ("car", lockIndex+1);
			PlayerPrefs.SetInt ("car_"+(lockIndex+1), 1);
			Debug.Log ("car_" + (lockIndex+1) + PlayerPrefs.GetInt ("car_" + (lockIndex+1)));
			locks [lockIndex].SetActive (false);
			return temp;
		}
		return 0;
	}

	/// <summary>
	/// Reads the car_(index+1) flag that PayCarPrice writes; only a stored 1 counts as bought.
	/// </summary>
	public bool ArabaSatınAlındıMı(int index)
	{
		int temp = PlayerPrefs.GetInt ("car_" + (index+1), 0);
		if (temp == 1) {
			return true;
		}
		return false;
	}
}
