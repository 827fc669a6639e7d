/*
 * Drives the agent on this object around a closed loop of fixed waypoints and applies speed boosts
 * to five other agents found by name. Start builds the route, finds the agents, sends this agent
 * to the first point and publishes itself as SharedInstance. Update advances to the next waypoint
 * once the agent is within 30 units, turns the body toward the current target, and consumes a
 * one-shot boost flag raised on OnTriggerObstacle.SharedInstance.
 */
using UnityEngine;

public class AutoRun : MonoBehaviour {

	/// <summary>
	/// Waypoints in visiting order; every read uses index modulo the length, so the route loops
	/// from the last point back to the first.
	/// </summary>
	private Vector3[] points;
	
	[HideInInspector]
	public NavMeshAgent car;
	[HideInInspector]
	public NavMeshAgent car0;
	[HideInInspector]
	public NavMeshAgent car1;
	[HideInInspector]
	public NavMeshAgent car2;
	[HideInInspector]
	public NavMeshAgent car3;
	[HideInInspector]
	public NavMeshAgent car4;
						
	/// <summary>
	/// Count of waypoints reached so far; it only grows, and the modulo maps it back onto the
	/// route.
	/// </summary>
	private int index;
	/// <summary>
	/// Frames since the last proximity check.
	/// </summary>
	private int frameIndex;

	public static AutoRun SharedInstance = null;

	void Start () {
		points  = new Vector3[] {
			new Vector3(50.10349f, 34.68237f, 6.953446f),
			new Vector3(50.10349f, 20.39928f, 108.3928f),
			new Vector3(36.12823f, 20.39928f, 148.1291f),
			
			new Vector3(8.398788f, 20.39928f, 166.8216f),
			new Vector3(-9.067511f, 20.39928f, 168.3218f),
			new Vector3(-61.38091f, 11.70653f, 168.3218f),

			new Vector3(-97.53152f, 12.0804f, 180.4359f),
			new Vector3(-119.5585f, 12.29182f, 217.9682f),
			new Vector3(-106.0732f, 12.29182f, 269.1841f),

			new Vector3(-62.69175f, 11.9009f, 287.6784f),
			new Vector3(28.1055f, 3.631331f, 275.3209f),
			new Vector3(51.14922f, 1.4453f, 264.9978f),

			new Vector3(74.00745f, 1.4453f, 239.7314f),
			new Vector3(73.21681f, 1.4453f, 184.1443f),
			new Vector3(59.62927f, 8.697486f, 135.1801f),

			new Vector3(46.98238f, 8.914143f, 93.27667f),
			new Vector3(-0.2913895f, 8.368871f, 72.01356f),
			new Vector3(-52.06501f, 12.35505f, 72.01356f),

			new Vector3(-93.245f, 12.35505f, 55.81078f),
			new Vector3(-111.8307f, 12.35505f, 14.05007f),
			new Vector3(-111.8307f, 25.89989f, -38.18546f),

			new Vector3(-103.8835f, 26.22406f, -78.09408f),
			new Vector3(-59.76814f, 26.22406f, -106.4639f),
			new Vector3(-9.853291f, 34.81118f, -104.5927f),

			new Vector3(20.85081f, 34.81118f, -96.72684f),
			new Vector3(47.5546f, 34.81118f, -60.9827f)
		};

		car = gameObject.GetComponent<NavMeshAgent>();
		// GameObject.Find matches the exact scene object name, so these objects must exist when
		// Start runs.
		car0 = GameObject.Find("AutoCar0").GetComponent<NavMeshAgent>();
		car1 = GameObject.Find("AutoCar1").GetComponent<NavMeshAgent>();
		car2 = GameObject.Find("AutoCar2").GetComponent<NavMeshAgent>();
		car3 = GameObject.Find("AutoCar3").GetComponent<NavMeshAgent>();
		car4 = GameObject.Find("AutoCar4").GetComponent<NavMeshAgent>();

		index = 0;
		frameIndex = 0;
		car.SetDestination(points[index]);

		// Assigned after the agents are looked up.
		SharedInstance = this;
	}
	
	void Update () {
		frameIndex++;
		// The proximity check runs every eleventh frame: frameIndex counts 1 to 11, the check runs
		// at 11, then it resets to 0.
		if (frameIndex > 10){
			// With 26 points, index 26 maps to points[0], so the lap restarts.
			if((transform.position - points[index % points.Length]).magnitude < 30) {
				index++;
				car.SetDestination(points[index % points.Length]);
			}
			frameIndex = 0;
		}

		Quaternion lookDir = Quaternion.LookRotation(points[index % points.Length] - transform.position);
		// A fixed factor of 0.5 closes half the remaining angle each frame, independent of frame
		// time.
		transform.rotation = Quaternion.Slerp(transform.rotation, lookDir, 0.5f);

		// The flag is cleared before the switch, so each raised flag boosts at most one car by 3;
		// an unmatched name is ignored.
		if(OnTriggerObstacle.SharedInstance.isSpeedUp == true){
			OnTriggerObstacle.SharedInstance.isSpeedUp = false;	
			switch(OnTriggerObstacle.SharedInstance.speedUpCarName){
			case "AutoCar0":
				car0.speed = car0.speed + 3f;
				break;
			case "AutoCar1":
				car1.speed = car1.speed + 3f;
				break;
			case "AutoCar2":
				car2.speed = car2.speed + 3f;
				break;
			case "AutoCar3":
				car3.speed = car3.speed + 3f;
				break;
			case "AutoCar4":
				car4.speed = car4.speed + 3f;
				break;
			}
		}

	
	}
}
