/*
 * Shows a cross-promotion panel described by a JSON file fetched from jsonRawURL. Start launches
 * Load_CrossPromotion when the device has network access; it parses the JSON, fills the button
 * text and store IDs, then checks a PlayerPrefs flag keyed by the game id to decide whether to run
 * DisplayCrossPromotion. That coroutine reads the image from a disk cache under persistentDataPath
 * or downloads and caches it, then opens the panel, except on the first display since the app
 * started. OpenPlatformStore and CloseCrossPromotion write the flag, so later loads skip the
 * promotion or show it less often.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.IO;
using UnityEngine.UI;

/// <summary>
/// Field names must match the JSON keys, since JsonUtility maps by name; keys missing from the JSON
/// leave the defaults.
/// </summary>
[System.Serializable]
public class CrossPromotion_Game {
	public bool showPromo;
	public string id;
	public string name;
	public string playStoreID;
	public string appStoreID;
	public string btnText;
	public bool isReward;
	public int rewardAmount;
	public string image;
}

public class CrossPromotion : MonoBehaviour {

	/// <summary>
	/// Static, so it lasts across scene loads for the app session; the first DisplayCrossPromotion
	/// call only clears it without showing the panel.
	/// </summary>
	private static bool isFirstOpen = true;
	public GameObject Panel_CrossPromotion;
	public RawImage Image_Background;
	public Text buttonText;
	private bool isReward;
	private int rewardAmount;

	public string jsonRawURL = string.Empty;

	private string gameId = string.Empty;
	private string global_playStoreID = string.Empty;
	private string global_appStoreID = string.Empty;

	private string imagePath = string.Empty;
	private string imageDirectory = string.Empty;




	void Start(){

		if (Application.internetReachability == NetworkReachability.NotReachable) {
			Debug.Log("Error. Check internet connection!");
		}
		else {
			StartCoroutine (Load_CrossPromotion ());
		}

	}

	public IEnumerator Load_CrossPromotion(){

		Debug.Log ("Initilize Cross Promotion...");

		WWW wwwJSON = new WWW (jsonRawURL);

		yield return wwwJSON;

		if (wwwJSON.error != null) {
			Debug.LogWarning ("Load json file error: " + wwwJSON.error);
		} else {
			string jsonStr = wwwJSON.text;

			CrossPromotion_Game game = ParseJSON_ToGame (jsonStr);

			// Checked before the null test, so a disabled promo stops here, while a null game
			// falls through to the warning below.
			if (game != null && game.showPromo == false) {
				Debug.Log ("show promo false, breaking");
				yield break;
			}

			if (game == null) {
				Debug.LogWarning ("JSON Parsing returned null");
			} else {

				Debug.Log ("Parsed game id: " + game.id);
				gameId = game.id;

				global_appStoreID = game.appStoreID;
				global_playStoreID = game.playStoreID;

				buttonText.text = game.btnText;

				rewardAmount = game.rewardAmount;
				isReward = game.isReward;

				Debug.Log ("name: " + game.name);

				// Flag 1 means the user opened the store for this game, so it is not shown again;
				// 2 means the panel was closed; 0 or an absent key shows it.
				if (PlayerPrefs.GetInt (gameId) == 1) {
					Debug.Log ("this game is showed to this user, returning");
					yield break;
				}

				if (PlayerPrefs.GetInt (gameId) == 2) {
					Debug.Log ("user closed this game, show sometimes");
					// The int overload of Range excludes its upper bound, so rand is 0, 1 or 2 and
					// a closed promotion comes back about one time in three.
					int rand = Random.Range(0,3);
					if (rand == 1) {
						StartCoroutine(DisplayCrossPromotion (game));
					}
				} else {
					StartCoroutine(DisplayCrossPromotion (game));
				}


			}


		}

	}

	private CrossPromotion_Game ParseJSON_ToGame(string json) {

		CrossPromotion_Game game = JsonUtility.FromJson<CrossPromotion_Game> (json);

		if (game != null) {
			return game;
		} else {
			Debug.LogWarning ("Cannot serialize json to object");
			return null; // Fail
		}

	}

	private IEnumerator DisplayCrossPromotion(CrossPromotion_Game game) {

		string image_url = game.image;

		string cachePath = GetImagePath (game.name);
		// The cache file name comes from the JSON name field, so the path is checked to stay
		// inside the cache directory; if it does not, the image is neither read from nor written
		// to disk.
		bool canCache = IsInImageDirectory (cachePath);

		if (canCache && File.Exists (cachePath)) {
			byte[] bytes = File.ReadAllBytes (cachePath);
			// LoadImage replaces the 8x8 placeholder size with the decoded image's dimensions.
			Texture2D texture = new Texture2D(8, 8);
			texture.LoadImage(bytes);

			Image_Background.texture = texture;
			Debug.Log ("using cached image");
		}
		else {
			WWW imageRequest = new WWW (image_url);
			yield return imageRequest;

			if (imageRequest.error != null) {
				Debug.LogWarning ("Cannot load image: " + imageRequest.error);
			} else {
				Texture2D image_texture = imageRequest.texture;

				Image_Background.texture = image_texture;

				if (canCache) {
					byte[] bytes = image_texture.EncodeToJPG ();
					if (Directory.Exists (GetImageDirectory) == false) {
						Directory.CreateDirectory (GetImageDirectory);
					}
					File.WriteAllBytes (cachePath, bytes);
				}
			}

			Debug.Log ("first download image");
		}
			
		if (isFirstOpen == false) {
			Panel_CrossPromotion.SetActive (true);
		}
		isFirstOpen = false;


	}

	/// <summary>
	/// Opens the playStoreID value as a URL, sets the game's flag to 1 so it is not offered again,
	/// and hides the panel; when isReward is set it also starts WaitAndGivePrize.
	/// </summary>
	public void OpenPlatformStore(){

		Application.OpenURL (global_playStoreID);
			
		// this game is showed
		PlayerPrefs.SetInt(gameId, 1);
		Panel_CrossPromotion.SetActive (false);

		if (isReward == true) {
			StartCoroutine (WaitAndGivePrize());
		}

	}

	public void CloseCrossPromotion() {
		Panel_CrossPromotion.SetActive (false);
		PlayerPrefs.SetInt (gameId, 2);
	}

	private IEnumerator WaitAndGivePrize() {

		yield return new WaitForSeconds (2.0f);

	}



	string GetImageDirectory{
		get { 
			// Each read also stores the path in imageDirectory.
			return imageDirectory = Application.persistentDataPath + "/PromoCache"; 
		}
	}

	string GetImagePath (string name) {
		return string.Format ("{0}/{1}.jpg", GetImageDirectory, name);
	}

	private bool IsInImageDirectory (string path) {
		try {
			// Trailing separators are trimmed and one is added back, so a sibling folder cannot
			// pass the prefix test. Example: /data/PromoCache/x.jpg passes and
			// /data/PromoCache2/x.jpg fails.
			string baseDir = Path.GetFullPath (GetImageDirectory).TrimEnd (Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
			return Path.GetFullPath (path).StartsWith (baseDir, System.StringComparison.Ordinal);
		} catch (System.Exception) {
			return false;
		}
	}








}
