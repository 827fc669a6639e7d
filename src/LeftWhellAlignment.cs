/*
 * Turns a wheel mesh to follow its collider's steer angle and accumulated spin, with a fixed -90
 * degree yaw offset.
 */
using UnityEngine;

public class LeftWhellAlignment : MonoBehaviour {

	public WheelCollider wheelCollider;
	private float rotationValue;

	void Start () {
		rotationValue = 0;
		GetComponent<Collider>().material.staticFriction = 1000000;
		GetComponent<Collider>().material.dynamicFriction = 1000000;
	}

	void Update () {
		transform.rotation = wheelCollider.transform.rotation * Quaternion.Euler(rotationValue, wheelCollider.steerAngle, 0) * Quaternion.Euler(0, -90, 0);
		// rpm × 6 turns revolutions per minute into degrees per second (360/60).
		rotationValue = rotationValue + wheelCollider.rpm * 6 * Time.deltaTime;

	}
}
