/*
 * Per-level data for GameManager: countdown seconds and the spawn, pickup and drop-off transforms.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Level : MonoBehaviour {

	public float levelTime;
	public Transform carPosition, characterPosition, getInPosition, getOutPosition;
}
