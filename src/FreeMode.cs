/*
 * Unlocks free mode through a rewarded ad. NetConnetcCheck shows either a connection error or the
 * watch-ad prompt, Reward asks AdmobManager for an ad, and the reward callback sets the static
 * izlendimi flag, which Update then turns into hiding the lock. A saved Lock value of 1 hides it
 * at start.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using GoogleMobileAds.Api;

public class FreeMode : MonoBehaviour {

    /// <summary>
    /// Static, so once set it stays set for the app session and hides the lock in later scenes too.
    /// </summary>
    public static bool izlendimi;
	public GameObject Lock;
	public GameObject NetConnetError;
	public GameObject WatchAD;

	void Start () {
		if(PlayerPrefs.GetInt("Lock") == 1) {
			Lock.SetActive(false);
		}	
	}
	
	// Update is called once per frame
	void Update () {
		if(izlendimi) {
			Lock.SetActive(false);
		}
	}

	public void Reward()
	{
		AdmobManager.RewardedReklamGoster(RewardedReklamGosterildi);
	}

	void RewardedReklamGosterildi(GoogleMobileAds.Api.Reward odul)
	{
		izlendimi = true;
	}

	public void NetConnetcCheck()
	{
		if(Application.internetReachability == NetworkReachability.NotReachable) {
			NetConnetError.SetActive(true);
			Debug.Log("Error. Check internet connection!");
		}
		else {
			WatchAD.SetActive(true);
		}
	}

	public void DestroyFreeLock() {
		Destroy(Lock);
	}

	public void ActiveFalse() {
		Lock.SetActive(false);
	}

}
