/*
 * Runs garage customization for the car it sits on, using the CarData on its root object. Start
 * shows only the saved body and rim. Body_n and Rim_n preview an option and save it as selected
 * only when it is owned, otherwise sliding its buy button into view. Body_Buy_n and Rim_Buy_n
 * charge the price, mark the option owned and selected, hide its lock and refresh the money
 * display through MainMenu. Bodykit and Rims swap which of the two scaled panels is expanded.
 */
using UnityEngine;

public class CustomCar : MonoBehaviour {

    MainMenu main;
    CarData carData;

	// Use this for initialization
	void Start () {
        // The buy methods call UpdateMoney on this, so a MainMenu must exist in the scene.
        main = FindObjectOfType<MainMenu>();
        carData = transform.root.GetComponent<CarData>();
		
        Deactive (carData.carBody);
        Deactive (carData.carRim);
        // The selected-index keys default to 0, the first body and rim, and must stay within the
        // carBody and carRim arrays.
        carData.carBody[PlayerPrefs.GetInt(carData.carBodyStr[0])].SetActive(true);
        carData.carRim[PlayerPrefs.GetInt(carData.carRimStr[0])].SetActive(true);

    }

    public void Bodykit()
    {
        // A Y scale of 1 shows a panel and 0 collapses it, so this expands scaled[0] and collapses
        // scaled[1] over half a second.
        if (carData.scaled[0] != null) {
            LeanTween.scale(carData.scaled[0], new Vector3(1, 1, 1), 0.5f);
            LeanTween.scale(carData.scaled[1], new Vector3(1, 0, 1), 0.5f);
        }
    }

	public void Body_1(){
        Deactive(carData.carBody);
        carData.carBody[0].SetActive(true);
        // Local Y -100 hides a buy button and 30 shows it; body 1 needs no purchase, so both body
        // buy buttons are hidden and 0 is saved as the selection.
        Move(carData.buyButtons[0], -100);
        Move(carData.buyButtons[1], -100);
        PlayerPrefs.SetInt(carData.carBodyStr[0], 0);
    }

	public void Body_2(){
        Deactive(carData.carBody);
        carData.carBody[1].SetActive(true);
        // When body 2 is owned it becomes the saved selection; otherwise buy button 0 slides in
        // and the previous selection stays saved. The other body's buy button is hidden either
        // way.
        if (PlayerPrefs.GetInt(carData.carBodyStr[1], 0) != 0)
        {
            PlayerPrefs.SetInt(carData.carBodyStr[0], 1);
        }
        else {
            Move(carData.buyButtons[0], 30);
        }
        Move(carData.buyButtons[1], -100);
    }

    public void Body_3(){
        Deactive(carData.carBody);
        carData.carBody[2].SetActive(true);
        if (PlayerPrefs.GetInt(carData.carBodyStr[2], 0) != 0) {
            PlayerPrefs.SetInt(carData.carBodyStr[0], 2);
        }
        else {
            Move(carData.buyButtons[1], 30);
        }
        Move(carData.buyButtons[0], -100);
    }

    /// <summary>
    /// bodyPrice[0] buys body 2, with ownership key carBodyStr[1] and lock 0, while Body_Buy_3 uses
    /// bodyPrice[1], carBodyStr[2] and lock 1. Example: 1000 money and price 400 leaves 600.
    /// </summary>
    public void Body_Buy_2(){
        if (PlayerPrefs.GetInt("money", 0) >= carData.bodyPrice[0])
        {
            int temp = PlayerPrefs.GetInt("money");
            PlayerPrefs.SetInt("money", temp - carData.bodyPrice[0]);
            // Also saves the bought body as selected; the shown model and the buy button are left
            // as they are.
            PlayerPrefs.SetInt(carData.carBodyStr[0], 1);
            PlayerPrefs.SetInt(carData.carBodyStr[1], 1);
            carData.locks[0].SetActive(false);
            main.UpdateMoney();
        }
    }
    public void Body_Buy_3()
    {
        if (PlayerPrefs.GetInt("money", 0) >= carData.bodyPrice[1])
        {
            int temp = PlayerPrefs.GetInt("money");
            PlayerPrefs.SetInt("money", temp - carData.bodyPrice[1]);
            PlayerPrefs.SetInt(carData.carBodyStr[0], 2);
            PlayerPrefs.SetInt(carData.carBodyStr[2], 1);
            carData.locks[1].SetActive(false);
            main.UpdateMoney();
        }
    }

    public void Rims()
    {
        if (carData.scaled[0] != null)
        {
            LeanTween.scale(carData.scaled[1], new Vector3(1, 1, 1), 0.5f);
            LeanTween.scale(carData.scaled[0], new Vector3(1, 0, 1), 0.5f);
        }
    }

    public void Rim_1(){
        Deactive(carData.carRim);
        carData.carRim[0].SetActive(true);
        // Hides both rim buy buttons (2 and 3), as Body_1 hides the body ones.
        Move(carData.buyButtons[3], -100);
        Move(carData.buyButtons[2], -100);
        PlayerPrefs.SetInt(carData.carRimStr[0], 0);
    }

	public void Rim_2(){
        Deactive(carData.carRim);
        carData.carRim[1].SetActive(true);
        if (PlayerPrefs.GetInt(carData.carRimStr[1], 0) != 0) {
            PlayerPrefs.SetInt(carData.carRimStr[0], 1);
        }
        else {
            Move(carData.buyButtons[2], 30);
        }
        Move(carData.buyButtons[3], -100);
    }

    public void Rim_3(){
        Deactive(carData.carRim);
        carData.carRim[2].SetActive(true);
        if (PlayerPrefs.GetInt(carData.carRimStr[2], 0) != 0) {
            PlayerPrefs.SetInt(carData.carRimStr[0], 2);
        }
        else {
            Move(carData.buyButtons[3], 30);
        }
        Move(carData.buyButtons[2], -100);
    }

    /// <summary>
    /// Mirrors the body purchase: rimPrice[0] buys rim 2 with key carRimStr[1] and lock 2, and
    /// Rim_Buy_3 uses rimPrice[1], carRimStr[2] and lock 3.
    /// </summary>
    public void Rim_Buy_2()
    {
        if (PlayerPrefs.GetInt("money", 0) >= carData.rimPrice[0])
        {
            int temp = PlayerPrefs.GetInt("money");
            PlayerPrefs.SetInt("money", temp - carData.rimPrice[0]);
            PlayerPrefs.SetInt(carData.carRimStr[0], 1);
            PlayerPrefs.SetInt(carData.carRimStr[1], 1);
            carData.locks[2].SetActive(false);
            main.UpdateMoney();
        }
    }
    public void Rim_Buy_3()
    {
        if (PlayerPrefs.GetInt("money", 0) >= carData.rimPrice[1])
        {
            int temp = PlayerPrefs.GetInt("money");
            PlayerPrefs.SetInt("money", temp - carData.rimPrice[1]);
            PlayerPrefs.SetInt(carData.carRimStr[0], 2);
            PlayerPrefs.SetInt(carData.carRimStr[2], 1);
            carData.locks[3].SetActive(false);
            main.UpdateMoney();

        }
    }


    /// <summary>
    /// Turns off every option so that the caller can enable exactly one afterwards; every element
    /// must be non-null.
    /// </summary>
    void Deactive (GameObject[] obj) {
			foreach (GameObject i in obj) {
             	i.SetActive (false);
			}
	}

    void Move(GameObject obj, float to)
    {
        if (obj != null) {
            // Tweens only local Y, over 0.2 seconds; a null button is skipped, so empty slots in
            // buyButtons are allowed.
            LeanTween.moveLocalY(obj, to, 0.2f);
        }
    }
}
