/*
 * Applies the saved body and rim choice to a car in the driving scene: it reads both indices from
 * PlayerPrefs, deactivates every option, then enables one body and one full rim set.
 */
using UnityEngine;

public class CustomCarInGame : MonoBehaviour {

	public GameObject[] body, rim0, rim1, rim2;

    public string bodyStr, rimStr;

    int bodyIndex, rimIndex;

    // Use this for initialization
    void Start () {

        bodyIndex = PlayerPrefs.GetInt(bodyStr, 0);
        rimIndex = PlayerPrefs.GetInt(rimStr, 0);


        Deactive(body);
        Deactive(rim0);
        Deactive(rim1);
        Deactive(rim2);

        body[bodyIndex].SetActive(true);

        // Each rim index enables a whole array of wheel objects, and any value other than 1 or 2
        // falls back to rim0; the body has no such fallback, so bodyIndex must be within body.
        switch (rimIndex) {
            case 2 : 
                Activate(rim2);
                break;
            case 1 :
                Activate(rim1);
                break;
            case 0:
                Activate(rim0);
                break;
            default:
                Activate(rim0);
                break;
        }
    }
    void Deactive(GameObject[] obj)
    {
        foreach (GameObject i in obj)
        {
            i.SetActive(false);
        }
    }

    void Activate(GameObject[] obj)
    {
        foreach (GameObject i in obj)
        {
            i.SetActive(true);
        }
    }
}
