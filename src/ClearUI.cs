/*
 * When disabled, finds a ControlUI in the scene and releases its brake, if one exists.
 */
using UnityEngine.SceneManagement;
using UnityEngine;

public class ClearUI : MonoBehaviour {
    
    ControlUI control;

    void OnDisable()
    {
        control = FindObjectOfType<ControlUI>();

		if (control != null) {
			control.Fren_Cek ();
		}
    }
}
