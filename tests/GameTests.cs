/*
 * Runs the game's scripts under xUnit through Example.Load and Example.Frame, then checks the
 * state that the scripts leave in the engine stubs and in their own statics. Load resets every
 * shared static and the saved prefs, because these outlive both a scene and a test. Run holds keys
 * for a given number of frames, and Touch presses one spot for a single frame. The tests share the
 * scene list, Input and PlayerPrefs.txt, so they run one at a time.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test loads a scene the way the example does, gives input, runs frames and reads the game's objects.
public class GameTests
{
	/// <summary>
	/// Without these resets, a test that paused, muted or tilted would leak that state into the
	/// next one. The speed is saved before the scene is built, so that ShowNum's Start reads it.
	/// </summary>
	static void Load(string scene, int speed = 0)
	{
		PlayerPrefs.DeleteAll();
		SaveData.SaveSpeed(speed);
		Time.timeScale = 1;
		Input.keys.Clear();
		Input.touches = new Touch[0];
		Input.acceleration = new Vector3();
		CarControl.isSound = true;
		CarControl.isGravity = false;
		PauseUI.isPause = false;
		Meter.accelerateFull = false;
		WrongDerection.wrongWay = false;
		Example.Load(scene);
	}

	static void Run(int frames, params KeyCode[] keys)
	{
		// Keys are held for all the frames and then cleared. Touches are left as they are, which
		// lets a test keep a finger down across several Runs.
		Input.keys.UnionWith(keys);
		for (int i = 0; i < frames; i++)
			Example.Frame();
		Input.keys.Clear();
	}

	/// <summary>
	/// Touch coordinates count from the bottom left. On the 480-pixel-high screen, (10, 470) is
	/// therefore 10 pixels from the top, the top-left corner in GUI space.
	/// </summary>
	static void Touch(float x, float y)
	{
		Input.touches = new[] { new Touch { position = new Vector2(x, y) } };
		Example.Frame();
		Input.touches = new Touch[0];
	}

	static T Get<T>(string name) => GameObject.Find(name).GetComponent<T>();
	static Vector3 Kart => GameObject.Find("Kart").transform.rotation.eulerAngles;
	/// <summary>
	/// The modulo folds a rounded 360 back to 0, since eulerAngles lie in [0, 360).
	/// </summary>
	static int Rounded(float angle) => (int)System.MathF.Round(angle) % 360;

	/// <summary>
	/// Expected: no stars for a zero time and rank. Three stars for 179 seconds and rank 1, two
	/// stars from 180 up to 299 and for ranks 2 and 3, and one star at 300 and rank 4.
	/// </summary>
	[Theory]
	[InlineData(0, 0, new[] { "background", "sound" })]
	[InlineData(179, 1, new[] { "background", "time3stars", "race3stars", "sound" })]
	[InlineData(180, 2, new[] { "background", "time2stars", "race2stars", "sound" })]
	[InlineData(299, 3, new[] { "background", "time2stars", "race2stars", "sound" })]
	[InlineData(300, 4, new[] { "background", "time1star", "race1star", "sound" })]
	public void MenuStarsFollowSavedBests(int time, int rank, string[] drawn)
	{
		Load("MenuScene");
		PlayerPrefs.SetInt("Best time", time);
		PlayerPrefs.SetInt("Best rank", rank);
		Run(1);
		Assert.Equal(drawn, GUI.drawn);
	}

	[Fact]
	public void MenuZonesLoadScenesOnlyAfterFingersLift()
	{
		Load("MenuScene");
		// A finger held for two frames loads nothing. Only a touch after a frame with no touches
		// loads a scene, and it also restores timeScale from 0 to 1.
		Input.touches = new[] { new Touch { position = new Vector2(200, 200) } };
		Run(2);
		Assert.Equal("MenuScene", Application.loadedLevelName);
		Input.touches = new Touch[0];
		Run(1);
		Time.timeScale = 0;
		Touch(200, 200);
		Assert.Equal(("TimeScene", 1f), (Application.loadedLevelName, Time.timeScale));
		Load("MenuScene");
		Run(1);
		// The right side of the menu loads RaceScene, the only scene that builds AutoCar4.
		Touch(600, 200);
		Assert.NotNull(GameObject.Find("AutoCar4"));
	}

	[Fact]
	public void MenuSoundButtonToggles()
	{
		Load("MenuScene");
		Run(1);
		// (780, 460) is 20 pixels below the top-right corner in GUI space.
		Touch(780, 460);
		Run(1);
		Assert.False(Get<AudioSource>("Menu").isPlaying || CarControl.isSound);
		Assert.Contains("nosound", GUI.drawn);
		Touch(780, 460);
		Run(1);
		Assert.True(Get<AudioSource>("Menu").isPlaying && CarControl.isSound);
		Assert.Contains("sound", GUI.drawn);
	}

	[Fact]
	public void MenuQuitButtonQuits()
	{
		Load("MenuScene");
		bool quit = false;
		// The event is static, so the handler is removed again to keep it from firing in later
		// tests.
		System.Action handler = () => quit = true;
		Application.quitting += handler;
		Touch(10, 470);
		Application.quitting -= handler;
		Assert.True(quit);
	}

	[Fact]
	public void PauseAndResume()
	{
		Load("TimeScene");
		Run(1);
		Touch(10, 470);
		// Paused means timeScale 0, the pause plane drawn first and StartBackground hidden.
		// Touching (500, 230) then resumes and allows the wrong-direction warning again.
		Assert.Equal((0f, "pausePlane", false), (Time.timeScale, GUI.drawn[0], PauseUI.StartBackground.activeSelf));
		Touch(500, 230);
		Assert.Equal((1f, "pause", true), (Time.timeScale, GUI.drawn[0], ClickResurrection.showWrongDerection));
	}

	[Fact]
	public void RestartReloadsUnpaused()
	{
		Load("RaceScene");
		Run(1);
		var kart = GameObject.Find("Kart");
		// Set to a nonzero value so that the check can see the restart clear it. Touching (400,
		// 230) while paused restarts with a new kart.
		Meter.pass = 4;
		Touch(10, 470);
		Touch(400, 230);
		Assert.NotSame(kart, GameObject.Find("Kart"));
		Assert.Equal(("RaceScene", 0, 1f, false), (Application.loadedLevelName, Meter.pass, Time.timeScale, PauseUI.isPause));
	}

	[Fact]
	public void BuySpeedOffAndroid()
	{
		Load("TimeScene", speed: 2);
		Run(1);
		Touch(10, 470);
		// Application.platform is never Android in the stub, yet the count still rises from 2 to
		// 3, both in the file and in ShowNum's label.
		Touch(300, 230);
		Run(1);
		Assert.Contains("Speed=3", File.ReadAllLines("PlayerPrefs.txt"));
		Assert.Equal(3, ShowNum.SharedInstance.SpeedCount);
		Assert.Contains("3", GUI.drawn);
		Assert.NotNull(GameObject.Find("Exit"));
		Assert.False(PauseUI.isPause);
	}

	[Fact]
	public void SteeringRampsAndReturns()
	{
		Load("TimeScene");
		// Expected steer angles: -5 after 1 frame, -10 after 6 and -20 after 12. One frame without
		// keys brings it back to 0.
		Run(1, KeyCode.LeftArrow);
		Assert.Equal(-5, Get<WheelCollider>("FLWheel").steerAngle);
		Run(5, KeyCode.LeftArrow);
		Assert.Equal(-10, Get<WheelCollider>("FRWheel").steerAngle);
		Run(6, KeyCode.LeftArrow);
		Assert.Equal(-20, Get<WheelCollider>("FLWheel").steerAngle);
		Run(1);
		Assert.Equal(0, Get<WheelCollider>("FLWheel").steerAngle);
		Run(1, KeyCode.RightArrow);
		Assert.Equal(5, Get<WheelCollider>("FRWheel").steerAngle);
	}

	[Fact]
	public void DriveTorqueFollowsGearChosenFromRpm()
	{
		Load("TimeScene");
		// rpm 12000 is expected to give torque 2000 on all four wheels, and rpm 0 gives 3000.
		// These match the gearRatio entries 2 and 3 that Example.Load sets, each times 1000.
		Get<WheelCollider>("FLWheel").rpm = 12000;
		Run(2);
		Assert.All(new[] { "FLWheel", "FRWheel", "BLWheel", "BRWheel" }, w => Assert.Equal(2000, Get<WheelCollider>(w).motorTorque));
		Get<WheelCollider>("FLWheel").rpm = 0;
		Run(1);
		Assert.Equal(3000, Get<WheelCollider>("BRWheel").motorTorque);
	}

	[Fact]
	public void DriftYawsSmokesAndSounds()
	{
		Load("TimeScene");
		// Three drift frames give a yaw of 8 degrees, six smoke clones (two per frame) and three
		// one-shot sounds. One frame of drifting left brings the yaw back to 5.
		Run(3, KeyCode.LeftShift, KeyCode.RightArrow);
		Assert.Equal(8, Rounded(Kart.y));
		Assert.Equal(6, GameObject.scene.Count(o => o.name == "Smoke(Clone)"));
		Assert.Equal(3, Get<AudioSource>("Kart").oneShots);
		Run(1, KeyCode.LeftShift, KeyCode.LeftArrow);
		Assert.Equal(5, Rounded(Kart.y));
	}

	[Theory]
	[InlineData(-30, 0, 345, 0)]
	[InlineData(0, 40, 0, 15)]
	[InlineData(0, -40, 0, 345)]
	public void KartKeptUpright(float pitch, float roll, int x, int z)
	{
		Load("TimeScene");
		GameObject.Find("Kart").transform.rotation = Quaternion.Euler(pitch, 0, roll);
		Run(1);
		Assert.Equal((x, z), (Rounded(Kart.x), Rounded(Kart.z)));
	}

	[Fact]
	public void WheelMeshTurnsWithSteerAndSpinsWithRpm()
	{
		Load("TimeScene");
		Get<WheelCollider>("FLWheel").rpm = 100;
		Run(2, KeyCode.RightArrow);
		var turned = (GameObject.Find("FLMesh").transform.rotation * Quaternion.Euler(0, 90, 0)).eulerAngles;
		Assert.Equal((10, 5, 0), (Rounded(turned.x), Rounded(turned.y), Rounded(turned.z)));
	}

	[Fact]
	public void AutoCarDrivesToWaypointThenTurnsToNext()
	{
		Load("RaceScene");
		var car = GameObject.Find("AutoCar0").transform;
		var waypoint = new Vector3(50.10349f, 34.68237f, 6.953446f);
		// At speed 10 and 1/60 second per frame, ten frames cover about 1.67 units, so the 20-unit
		// gap shrinks to about 18.3.
		car.position = waypoint - new Vector3(0, 0, 20);
		Run(10);
		Assert.Equal(18.3f, (waypoint - car.position).magnitude, 1);
		Assert.Equal(0, Rounded(car.rotation.eulerAngles.x));
		Run(60);
		// After 60 more frames the car has passed the waypoint and heads for the next one: y drops
		// below 34 and the pitch lies between 5 and 10 degrees.
		Assert.True(car.position.y < 34);
		Assert.InRange(car.rotation.eulerAngles.x, 5f, 10f);
	}

	[Fact]
	public void ObstacleBoostsOnceAndDropsUnknownNames()
	{
		Load("RaceScene");
		Run(1);
		// Only AutoCar2 gets the +3 boost, from 10 to 13. FLWheel matches no car, yet its request
		// is still cleared.
		GameObject.Find("Obstacle").SendMessage("OnTriggerEnter", Get<Collider>("AutoCar2"));
		Run(3);
		GameObject.Find("Obstacle").SendMessage("OnTriggerEnter", Get<Collider>("FLWheel"));
		Run(1);
		Assert.Equal(new[] { 10f, 10f, 13f, 10f, 10f }, Enumerable.Range(0, 5).Select(i => Get<NavMeshAgent>("AutoCar" + i).speed));
		Assert.False(OnTriggerObstacle.SharedInstance.isSpeedUp);
	}

	/// <summary>
	/// Two trigger entries a frame apart, first one looker and then the other, make up one pass.
	/// </summary>
	static void Pass(string first, string then, int car)
	{
		GameObject.Find(first).SendMessage("OnTriggerEnter", Get<Collider>("AutoCar" + car));
		Run(1);
		GameObject.Find(then).SendMessage("OnTriggerEnter", Get<Collider>("AutoCar" + car));
		Run(1);
	}

	[Fact]
	public void RankFollowsPasses()
	{
		Load("RaceScene");
		Run(1);
		Pass("BackLooker", "FrontLooker", 1);
		Assert.Equal(4, CarRank.carRank);
		// By BackRankLooker, a car marked at the front and then seen at the back lowers the number
		// by one per pass, so two such passes take it from 4 to 2.
		Pass("FrontLooker", "BackLooker", 0);
		Pass("FrontLooker", "BackLooker", 3);
		Assert.Equal(2, CarRank.carRank);
	}

	[Fact]
	public void RankHeldWithinOneToFiveAndInvertedWhenWrongWay()
	{
		Load("RaceScene");
		Run(1);
		WrongDerection.wrongWay = true;
		// With wrongWay set, the changes are inverted. carRank stays within 1 to 5, so a pass at 1
		// or at 5 leaves it there.
		Pass("BackLooker", "FrontLooker", 1);
		Assert.Equal(2, CarRank.carRank);
		Pass("BackLooker", "FrontLooker", 2);
		Pass("BackLooker", "FrontLooker", 3);
		Assert.Equal(1, CarRank.carRank);
		WrongDerection.wrongWay = false;
		CarRank.carRank = 5;
		Pass("BackLooker", "FrontLooker", 0);
		Assert.Equal(5, CarRank.carRank);
	}

	[Fact]
	public void FullAccelerationNoseUpAndReverse()
	{
		Load("TimeScene");
		var body = Get<Rigidbody>("Kart");
		var wheel = Get<WheelCollider>("FLWheel");
		// Expected values: velocity 20 gives drag 0.9 and torque 3000. Full acceleration with
		// passSpeed 3 gives drag 0 and ten times the torque. A 10-degree nose-up pitch doubles
		// drag and halves torque, and DownArrow makes the torque negative.
		body.velocity = new Vector3(20, 0, 0);
		Run(2);
		Assert.Equal((0.9f, 3000f), (System.MathF.Round(body.drag, 4), wheel.motorTorque));
		Meter.accelerateFull = true;
		Meter.passSpeed = 3;
		Run(2);
		Assert.Equal((0f, 30000f), (body.drag, wheel.motorTorque));
		Meter.accelerateFull = false;
		GameObject.Find("Kart").transform.rotation = Quaternion.Euler(-10, 0, 0);
		Run(2);
		Assert.Equal((1.8f, 1500f), (System.MathF.Round(body.drag, 4), wheel.motorTorque));
		Run(1, KeyCode.DownArrow);
		Assert.Equal(-1500, wheel.motorTorque);
	}

	[Fact]
	public void TiltSteersOnlyWithGravityPastThreshold()
	{
		Load("TimeScene");
		// A tilt of -0.5 steers -5 only once isGravity is set. A tilt of 0.05 is under the
		// threshold and steers nothing.
		Input.acceleration = new Vector3(-0.5f, 0, 0);
		Run(1);
		Assert.Equal(0, Get<WheelCollider>("FLWheel").steerAngle);
		CarControl.isGravity = true;
		Run(1);
		Assert.Equal(-5, Get<WheelCollider>("FLWheel").steerAngle);
		Input.acceleration = new Vector3(0.05f, 0, 0);
		Run(1);
		Assert.Equal(0, Get<WheelCollider>("FLWheel").steerAngle);
	}

	[Fact]
	public void DriftStrengthClimbsAndDropsOnRelease()
	{
		Load("TimeScene");
		// Two shift-only frames before steering give a yaw of 3. After a frame without shift, the
		// next drift frame adds only 2, reaching 5.
		Run(2, KeyCode.LeftShift);
		Run(1, KeyCode.LeftShift, KeyCode.RightArrow);
		Assert.Equal(3, Rounded(Kart.y));
		Run(1);
		Run(1, KeyCode.LeftShift, KeyCode.RightArrow);
		Assert.Equal(5, Rounded(Kart.y));
	}

	[Fact]
	public void SoundOffInMenuLeavesKartSilent()
	{
		Load("MenuScene");
		Run(1);
		// Sound turned off in the menu carries into TimeScene through CarControl.isSound, so the
		// kart neither plays nor counts one-shot sounds.
		Touch(780, 460);
		Run(1);
		Touch(200, 200);
		Run(1, KeyCode.LeftShift, KeyCode.RightArrow);
		Assert.False(Get<AudioSource>("Kart").isPlaying);
		Assert.Equal(0, Get<AudioSource>("Kart").oneShots);
	}
}
