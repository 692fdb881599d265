/*
 * Turns held steering-button flags into a gradual wheel angle: holding left raises
 * Steering.wheelAngle by 900 per second up to 500, holding right lowers it down to -500. After
 * release, while that side's second flag is set, the angle moves back at the same rate until it
 * reaches 0 and the flag clears; a 0.3 second hold gives 270.
 */
using UnityEngine;
using EVP;

public class OkKontrol : MonoBehaviour {


	public static bool sag_deger, sol_deger, sag_deger2, sol_deger2;

	void Start () {
		sag_deger = false;
		sol_deger = false;
	}
	

	void Update () {
		if(sol_deger)
		{
			Steering.wheelAngle += Time.deltaTime * 900;
			if(Steering.wheelAngle > 500)
			{
				Steering.wheelAngle = 500;
			}
		}
		else if(!sol_deger && sol_deger2)
		{
			Steering.wheelAngle -=Time.deltaTime * 900;
			if(Steering.wheelAngle < 0)
			{
				Steering.wheelAngle = 0;
				sol_deger2 = false;
			}
		}
		if(sag_deger)
		{
			Steering.wheelAngle -= Time.deltaTime * 900;
			if(Steering.wheelAngle < -500)
			{
				Steering.wheelAngle = -500;
			}
		}			
		else if(!sag_deger && sag_deger2)
		{
			Steering.wheelAngle += Time.deltaTime * 900;
			if(Steering.wheelAngle > 0)
			{
				Steering.wheelAngle = 0;
				sag_deger2 = false;
			}
		}
	}
}
