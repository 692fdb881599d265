using UnityEngine;

/// <summary>
/// Light group manager.
/// </summary>
public class TSTrafficLightGroupManager : MonoBehaviour
{
	/// <summary>
	/// Inspector-editable timings. With the defaults, the green phase lasts five times as long as
	/// the yellow phase.
	/// </summary>
	public float greenLightTime = 25.0f;
	public float yellowLightTime = 5.0f;
}
