/*
 * On start, grows this object to full scale over 0.7 seconds with a bouncing ease.
 */
using UnityEngine;

public class UIAnimation : MonoBehaviour {

	void Start () {
		LeanTween.scale (gameObject, new Vector3 (1, 1, 1), 0.7f).setEase (LeanTweenType.easeInOutBounce);
	}
}
