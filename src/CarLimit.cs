/*
 * Stabilises the car body. Start lowers the center of mass and shifts it forward, and Update
 * rewrites all four wheels' friction curves every frame and clamps pitch and roll so the car
 * cannot tip far.
 */
using UnityEngine;

public class CarLimit : MonoBehaviour {

	public WheelCollider FLWheel;
	public WheelCollider FRWheel;
	public WheelCollider BLWheel;
	public WheelCollider BRWheel;

	void Start () {
		// Sets y to -1.5 and moves z forward by 0.5, keeping x.
		GetComponent<Rigidbody>().centerOfMass = new Vector3(GetComponent<Rigidbody>().centerOfMass.x, -1.5f, GetComponent<Rigidbody>().centerOfMass.z + 0.5f);		
	}

	void Update () {
		var friction = new WheelFrictionCurve();
		friction.extremumSlip = 10;
		friction.extremumValue = 100;
		friction.asymptoteSlip = 100;
		friction.asymptoteValue = 1;
		friction.stiffness = 1;
		
		FLWheel.forwardFriction = friction;
		FRWheel.forwardFriction = friction;
		BLWheel.forwardFriction = friction;
		BRWheel.forwardFriction = friction;
		
		// Sideways grip is reconfigured with an earlier extremum slip (6 instead of 10) and double
		// stiffness.
		friction.extremumSlip = 6;
		friction.extremumValue = 100;
		friction.asymptoteSlip = 30;
		friction.asymptoteValue = 1;
		friction.stiffness = 2;
		
		FLWheel.sidewaysFriction = friction;
		FRWheel.sidewaysFriction = friction;
		BLWheel.sidewaysFriction = friction;
		BRWheel.sidewaysFriction = friction;

		// An x angle in (180, 345) snaps to 345, so tilt in that direction is capped at 15
		// degrees.
		if(transform.rotation.eulerAngles.x > 180){
			if(transform.rotation.eulerAngles.x < 345){
				Quaternion temp = transform.rotation;
				temp.eulerAngles = new Vector3(345, transform.rotation.eulerAngles.y, transform.rotation.eulerAngles.z);
				transform.rotation = temp;
			}
		}

		// Roll is held within ±15 degrees. A z angle in (15, 180) becomes 15, and from 180 up to
		// 345 it becomes 345; for example, 200 becomes 345.
		if(transform.rotation.eulerAngles.z > 15){
			if(transform.rotation.eulerAngles.z < 345){
				Quaternion temp = transform.rotation;
				if(transform.rotation.eulerAngles.z < 180){
					temp.eulerAngles = new Vector3(transform.rotation.eulerAngles.x, transform.rotation.eulerAngles.y, 15);
				}else{
					temp.eulerAngles = new Vector3(transform.rotation.eulerAngles.x, transform.rotation.eulerAngles.y, 345);
				}
				transform.rotation = temp;
			}
		}
	}
}
