// The start: plays the engine's part for the game's scripts. It builds each scene's objects as the
// scene files would (art is blank placeholders with names), runs frames, and passes typed input on.
// Input, one line per frame (xN runs it N times): LeftArrow RightArrow DownArrow LeftShift, touch X Y
// (pixels from the bottom left), hit OBJECT OTHER (OTHER's collider enters OBJECT's trigger).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class Example
{
	/// <summary>
	/// Objects whose Start has already been sent. HashSet.Add returns false for one already in the
	/// set, which keeps Frame from sending Start twice. Load empties it along with the scene.
	/// </summary>
	static readonly HashSet<GameObject> started = new HashSet<GameObject>();

	public static void Main()
	{
		// In the stub, Application.Quit only raises this event, so this handler ends the process
		// after printing "quit".
		Application.quitting += () => { Console.WriteLine("quit"); Environment.Exit(0); };
		Load("MenuScene");
		// One frame runs before the first status, so that Start has set up the scripts and OnGUI
		// has filled GUI.drawn.
		Frame();
		Console.WriteLine(Status());
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			// Words are read left to right, and "touch" and "hit" take the words after them
			// through ++i. So "touch 780 460 x3" is one touch held for three frames.
			var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			var touches = new List<Touch>();
			int frames = 1;
			for (int i = 0; i < words.Length; i++)
			{
				// Key names are tried first, so a word that parses as a KeyCode is never read as a
				// command.
				if (Enum.TryParse(words[i], out KeyCode key))
					Input.keys.Add(key);
				else if (words[i] == "touch")
					touches.Add(new Touch { position = new Vector2(float.Parse(words[++i]), float.Parse(words[++i])) });
				else if (words[i] == "hit")
					GameObject.Find(words[++i]).SendMessage("OnTriggerEnter", GameObject.Find(words[++i]).GetComponent<Collider>());
				else if (words[i].StartsWith("x"))
					frames = int.Parse(words[i].Substring(1));
			}
			// The same touches stay down for every frame of the line. Keys and touches are cleared
			// only afterwards, so a key held on a line lasts exactly its N frames.
			Input.touches = touches.ToArray();
			for (int f = 0; f < frames; f++)
				Frame();
			Input.keys.Clear();
			Input.touches = new Touch[0];
			Console.WriteLine(Status());
		}
	}

	// Start on each active object not yet started, then Update, then OnGUI; a requested scene
	// is built after the frame.
	public static void Frame()
	{
		GUI.drawn.Clear();
		// A snapshot of the scene list. Objects created during the frame, such as clones or a new
		// scene, get no messages until the next frame, and the list can change without breaking
		// the loop.
		var objects = GameObject.scene.ToList();
		// Each message goes to every object before the next message starts, so all of a frame's
		// Starts run before any Update.
		foreach (var message in new[] { "Start", "Update", "OnGUI" })
			foreach (var o in objects)
				if (o.activeSelf && (message != "Start" || started.Add(o)))
					o.SendMessage(message);
		// The requested scene is built only after the whole frame, so the old scene's scripts
		// finish their OnGUI first.
		if (Application.isLoadingLevel)
			Load(Application.loadedLevelName);
	}

	public static void Load(string scene)
	{
		Console.WriteLine("load " + scene);
		GUI.drawn.Clear();
		// Frame and Find see only this list, so clearing it drops every object of the old scene at
		// once.
		GameObject.scene.Clear();
		started.Clear();
		Application.loadedLevelName = scene;
		// Reset so that the next Frame does not rebuild the scene again.
		Application.isLoadingLevel = false;
		if (scene == "MenuScene")
		{
			var menu = new GameObject("Menu");
			menu.AddComponent<AudioSource>();
			var ui = menu.AddComponent<GameUI>();
			ui.background = Art("background");
			ui.timeStars = new[] { Art("time1star"), Art("time2stars"), Art("time3stars") };
			ui.raceStars = new[] { Art("race1star"), Art("race2stars"), Art("race3stars") };
			ui.soundTexture = Art("sound");
			ui.nosoundTexture = Art("nosound");
			return;
		}
		// Every scene other than MenuScene gets the kart, pause UI and counters. RaceScene adds
		// the auto cars and rank objects further down.
		var kart = new GameObject("Kart");
		kart.AddComponent<Rigidbody>();
		kart.AddComponent<AudioSource>().Play();
		// The wheel order FL, FR, BL, BR is used by index in the assignments to CarControl and
		// CarLimit.
		var wheels = new[] { "FLWheel", "FRWheel", "BLWheel", "BRWheel" }.Select(n => new GameObject(n).AddComponent<WheelCollider>()).ToArray();
		var car = kart.AddComponent<CarControl>();
		(car.FLCollider, car.FRCollider, car.BLCollider, car.BRCollider) = (wheels[0], wheels[1], wheels[2], wheels[3]);
		car.gearRatio = new[] { 3f, 2f, 1f };
		car.driftRatio = new[] { 0.5f, 1f, 1.5f };
		car.rotateRatio = new[] { 5f, 10f, 25f };
		car.smoke = new GameObject("Smoke");
		car.moveSound = new AudioClip { name = "drift" };
		var limit = kart.AddComponent<CarLimit>();
		(limit.FLWheel, limit.FRWheel, limit.BLWheel, limit.BRWheel) = (wheels[0], wheels[1], wheels[2], wheels[3]);
		// Only the two left wheels get meshes, and Status reads only FLMesh.
		foreach (var (mesh, wheel) in new[] { ("FLMesh", wheels[0]), ("BLMesh", wheels[2]) })
		{
			var o = new GameObject(mesh);
			o.AddComponent<Collider>();
			o.AddComponent<LeftWhellAlignment>().wheelCollider = wheel;
		}
		var exit = new GameObject("Exit");
		// Inactive from the start, so GameObject.Find("Exit") gives null and Frame sends it
		// nothing until it is activated.
		exit.SetActive(false);
		var pause = new GameObject("PauseUI").AddComponent<PauseUI>();
		(pause.pause, pause.pausePlane, pause.loadTexture, pause.Exit) = (Art("pause"), Art("pausePlane"), Art("load"), exit);
		new GameObject("StartBackground");
		new GameObject("ShowNum").AddComponent<ShowNum>();
		new GameObject("Global").AddComponent<Global>();
		if (scene != "RaceScene")
			return;
		var autoCars = new GameObject[5];
		for (int i = 0; i < 5; i++)
		{
			autoCars[i] = new GameObject("AutoCar" + i);
			// The cars start in a row two units apart along x, from 46 for AutoCar0 to 54 for
			// AutoCar4.
			autoCars[i].transform.position = new Vector3(46 + 2 * i, 34.68f, -30);
			autoCars[i].AddComponent<NavMeshAgent>().speed = 10;
			autoCars[i].AddComponent<AutoRun>();
			autoCars[i].AddComponent<Collider>();
		}
		new GameObject("Obstacle").AddComponent<OnTriggerObstacle>();
		new GameObject("Rank").AddComponent<CarRank>().initRotateLooker = kart;
		// Only AutoCar0 to AutoCar3 are handed to the lookers, so BackRankLooker's loop finds no
		// match for AutoCar4 and changes no mark.
		new GameObject("FrontLooker").AddComponent<FrontRankLooker>().autoCar = autoCars.Take(4).ToArray();
		new GameObject("BackLooker").AddComponent<BackRankLooker>().autoCar = autoCars.Take(4).ToArray();
	}

	static Texture2D Art(string name) => new Texture2D { name = name };

	static string Status()
	{
		var status = $"{Application.loadedLevelName} timeScale {Time.timeScale} drew [{string.Join(", ", GUI.drawn)}]";
		// The menu prints only the music state. The kart fields are read after this check, because
		// in the menu Find("Kart") gives null.
		var menu = GameObject.Find("Menu");
		if (menu)
			return status + " music " + (menu.GetComponent<AudioSource>().isPlaying ? "on" : "off");
		var kart = GameObject.Find("Kart");
		// Steer and torque are read from the front-left wheel only.
		var wheel = GameObject.Find("FLWheel").GetComponent<WheelCollider>();
		status += $" | kart sound {(kart.GetComponent<AudioSource>().isPlaying ? "on" : "off")} steer {wheel.steerAngle} torque {wheel.motorTorque}"
			+ $" kart {kart.transform.rotation.eulerAngles} FLMesh {GameObject.Find("FLMesh").transform.rotation.eulerAngles}"
			+ $" smoke {GameObject.scene.Count(o => o.name == "Smoke(Clone)")} oneShots {kart.GetComponent<AudioSource>().oneShots}";
		if (Application.loadedLevelName == "RaceScene")
		{
			status += $" | rank {CarRank.carRank}";
			foreach (var car in GameObject.scene.Where(o => o.name.StartsWith("AutoCar")))
				status += $" | {car.name} {car.transform.position} speed {car.GetComponent<NavMeshAgent>().speed}";
		}
		return status;
	}
}
