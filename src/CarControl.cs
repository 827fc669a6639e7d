/*
 * Controls the player car by reading keyboard, tilt and static input flags each frame and writing
 * steering angle, motor torque and rigidbody drag to four wheel colliders. Other scripts set the
 * static flags such as isLeft, isBack and isDrift, and Meter supplies boost and drag values.
 * Update picks a gear, handles drift rotation with smoke, ramps steering, chooses motor and drag
 * ratios from boost, pitch and reverse, then applies torque to every wheel.
 */
using UnityEngine;

public class CarControl : MonoBehaviour {

	public static bool enable;
	public WheelCollider FLCollider;
	public WheelCollider FRCollider;
	public WheelCollider BLCollider;
	public WheelCollider BRCollider;
	public static bool toright;
	public static bool toleft;
	public static bool isLeft;
	public static bool isRight;
	public static bool isBack;
	public static bool isDrift;
	public static bool isLeftDrift;
	public static bool isRightDrift;
	public static bool isSound = true;
	public float[] gearRatio;
	public float[] driftRatio;
	public float[] rotateRatio;
	private int gearRatioIndex;
	private int driftRatioIndex;				
	private int rotateIndex;
	public GameObject smoke;
	public AudioClip moveSound;
	private float maxRPM;
	public static float dragRatio = 1f;
	public static float motorRatio;
	private int frameIndex;
	private float acceleration;
	public static bool isGravity = false;
	
	void Start () {
		enabled = true;

		toright = false;
		toleft = false;

		gearRatioIndex = 0;
		driftRatioIndex = 0;				
		rotateIndex = 0;

		maxRPM = 4000f;
		motorRatio = 1f;

		frameIndex = 0;
		acceleration = 0;
		// With sound off, the AudioSource is disabled only if it is already playing.
		if (!isSound) {
			if (GetComponent<AudioSource>().isPlaying){
				GetComponent<AudioSource>().enabled = false;
			}	
		}
	}
	
	void Update () {
		// Tilt steering: the accelerometer x value is used only when isGravity is set, with a dead
		// zone of ±0.1 below.
		if (isGravity) {
			acceleration = Input.acceleration.x;
		} else {
			acceleration = 0f;
		}
		if(!enabled) return;
		// Steering is rebuilt from zero every frame rather than accumulating.
		FLCollider.steerAngle = 0;
		FRCollider.steerAngle = 0;
		
		// Drag grows with speed: at 20 m/s with dragRatio 1, drag is 0.9. With dragRatio 0 during
		// full acceleration, there is no drag.
		GetComponent<Rigidbody>().drag = GetComponent<Rigidbody>().velocity.magnitude * 0.045f * dragRatio;
		
		// Chooses the first gear whose ratio keeps wheel rpm times ratio under maxRPM; if none
		// does, last frame's gear stays. Example: rpm 500, ratios {10, 5}, maxRPM 4000 gives 5000
		// then 2500, so index 1.
		for (int i = 0; i < gearRatio.Length; i++){
			if(FLCollider.rpm * gearRatio[i] < maxRPM){
				gearRatioIndex = i;
				break;	
			}
		}
		
		if(Input.GetKey(KeyCode.LeftShift) || isDrift == true){
			// The drift ratio index rises by one per held frame, stops at the last entry, and
			// returns to 0 on release.
			driftRatioIndex++;
			driftRatioIndex = Mathf.Clamp(driftRatioIndex, 0, driftRatio.Length - 1);
			// Yaw per frame is twice the current drift ratio, and smoke is spawned at both rear
			// wheels every frame the drift is held.
			if(Input.GetKey(KeyCode.RightArrow) || isLeftDrift == true){
				GetComponent<AudioSource>().PlayOneShot(moveSound);
				transform.Rotate(Vector3.up * driftRatio[driftRatioIndex] * 2);
				Instantiate(smoke, BLCollider.transform.position, BLCollider.transform.rotation);
				Instantiate(smoke, BRCollider.transform.position, BRCollider.transform.rotation);
			}else if(Input.GetKey(KeyCode.LeftArrow) || isRightDrift == true){
				GetComponent<AudioSource>().PlayOneShot(moveSound);
				transform.Rotate(Vector3.up * -driftRatio[driftRatioIndex] * 2);
				Instantiate(smoke, BLCollider.transform.position, BLCollider.transform.rotation);
				Instantiate(smoke, BRCollider.transform.position, BRCollider.transform.rotation);
			}
		}else{
			driftRatioIndex = 0;
		}
		
		if(Input.GetKey(KeyCode.LeftArrow) || isLeft || acceleration < -0.1f){
			// The steering ratio steps up once per 6 held frames; frame 13 gives index 2, clamped
			// to the last entry.
			frameIndex++;
			rotateIndex = frameIndex / 6;
			rotateIndex = Mathf.Clamp(rotateIndex, 0, rotateRatio.Length - 1);
			FLCollider.steerAngle = FLCollider.steerAngle - rotateRatio[rotateIndex];
			FRCollider.steerAngle = FRCollider.steerAngle - rotateRatio[rotateIndex];
		}else if(Input.GetKey(KeyCode.RightArrow) || isRight || acceleration > 0.1f){
			frameIndex++;
			rotateIndex = frameIndex / 6;
			rotateIndex = Mathf.Clamp(rotateIndex, 0, rotateRatio.Length - 1);
			FLCollider.steerAngle = FLCollider.steerAngle + rotateRatio[rotateIndex];
			FRCollider.steerAngle = FRCollider.steerAngle + rotateRatio[rotateIndex];
		}else{			
			FLCollider.steerAngle = Mathf.Lerp(FLCollider.steerAngle, 0, Time.deltaTime);
			FRCollider.steerAngle = Mathf.Lerp(FLCollider.steerAngle, 0, Time.deltaTime);
			// Resetting the counter makes the next turn start again from rotateRatio[0].
			frameIndex = 0;
			rotateIndex = 0;
		}
		
		// The final steer angle is limited to ±20 degrees.
		FLCollider.steerAngle = Mathf.Clamp(FLCollider.steerAngle, -20, 20);
		FRCollider.steerAngle = Mathf.Clamp(FLCollider.steerAngle, -20, 20);

		// Boost: motorRatio is Meter.passSpeed plus 7, drag is off and maxRPM is 10000; otherwise
		// maxRPM is 30000 and drag follows Meter.dragSpeed. maxRPM affects the next frame's gear
		// choice.
		if(Meter.accelerateFull == true){
			motorRatio = Meter.passSpeed + 7;
			dragRatio = 0;
			maxRPM = 10000;
		}else{
			motorRatio = 1;
			dragRatio = Meter.dragSpeed;
			maxRPM = 30000f;
		}

		// An x angle between 180 and 355, meaning more than 5 degrees in the negative direction,
		// halves torque and adds 1 to drag, overriding boost.
		if(transform.rotation.eulerAngles.x > 180){
			if(transform.rotation.eulerAngles.x < 355){
				motorRatio = 0.5f;
				dragRatio = Meter.dragSpeed + 1;
			}
		}
	
		// Reverse overrides every earlier motorRatio choice, boost included.
		if(Input.GetKey(KeyCode.DownArrow) || isBack)
		{
			motorRatio = -0.5f;
		}
				
		// Torque is motorRatio × 1000 × gear ratio on all four wheels; ratio 1 with gear 2 gives
		// 2000.
		FLCollider.motorTorque = motorRatio * 1000 * gearRatio[gearRatioIndex];
		FRCollider.motorTorque = motorRatio * 1000 * gearRatio[gearRatioIndex];
		BLCollider.motorTorque = motorRatio * 1000 * gearRatio[gearRatioIndex];
		BRCollider.motorTorque = motorRatio * 1000 * gearRatio[gearRatioIndex];
	}
}
