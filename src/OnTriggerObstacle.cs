using UnityEngine;

/// <summary>
/// The obstacle. A car entering it asks, by its name, for the +3 speed boost that AutoRun applies.
/// </summary>
public class OnTriggerObstacle : MonoBehaviour {

	public static OnTriggerObstacle SharedInstance;
	public bool GlobalAutoCarSpeedBoolVar;
	public string GlobalAutoCarSpeedStringVar;

	void Start () {
		SharedInstance = this;
	}

	void OnTriggerEnter(Collider enterObject)
	{
		GlobalAutoCarSpeedStringVar = enterObject.gameObject.name;
		GlobalAutoCarSpeedBoolVar = true;
	}
}
