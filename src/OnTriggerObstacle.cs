using UnityEngine;

/// <summary>
/// The obstacle. A car entering it asks, by its name, for the +3 speed boost that AutoRun applies.
/// </summary>
public class OnTriggerObstacle : MonoBehaviour {

	public static OnTriggerObstacle SharedInstance;
	public bool isSpeedUp;
	public string speedUpCarName;

	void Start () {
		SharedInstance = this;
	}

	void OnTriggerEnter(Collider enterObject)
	{
		speedUpCarName = enterObject.gameObject.name;
		isSpeedUp = true;
	}
}
