/*
 * Main menu: Start turns the saved best time and rank into star indices and sizes two touch
 * regions, Update loads the time or race scene for a touch inside one, and OnGUI draws background,
 * stars, an invisible quit button and a toggle for the shared CarControl.isSound flag. Touches
 * count only after a touch-free frame, and OnGUI clears enable once a load has begun.
 */
using UnityEngine;

public class GameUI: MonoBehaviour
{
	public Texture2D background;
	public Texture2D[] timeStars;
	public Texture2D[] raceStars;
	public Texture2D soundTexture;
	public Texture2D nosoundTexture;
	Texture2D soundButtonTexture;
	int timeIndex;
	int raceIndex;
	float timeValue;
	int raceValue;
	float timeSX, timeSY, timeEX, timeEY;
	float raceSX, raceSY, raceEX, raceEY;
	bool enable;
	bool isLoad = false;
	
	
	// Use this for initialization
	void Start()
	{
		timeValue = PlayerPrefs.GetFloat("Best time");
		raceValue = PlayerPrefs.GetInt("Best rank");
		// Lower times earn more stars: 150 gives index 2, 250 gives 1, 400 gives 0.
		if (timeValue < 180)
			timeIndex = 2;
		else if (timeValue < 180 + 120)
			timeIndex = 1;
		else
			timeIndex = 0;
		// Rank 1 or lower gives index 2, ranks 2 and 3 give 1, anything higher gives 0.
		if (raceValue <= 1)
			raceIndex = 2;
		else if (raceValue <= 3)
			raceIndex = 1;
		else
			raceIndex = 0;
		// Regions are screen fractions; on a 1000x600 screen the time region spans x 220 to 450
		// and y 60 to 390.
		timeSX = Screen.width * .22f;
		timeSY = Screen.height * .1f;
		timeEX = Screen.width * .45f;
		timeEY = Screen.height * .65f;
		raceSX = Screen.width * .57f;
		raceSY = Screen.height * .1f;
		raceEX = Screen.width * .8f;
		raceEY = Screen.height * .65f;
		if (CarControl.isSound)
		{
			GetComponent<AudioSource>().Play();
			soundButtonTexture = soundTexture;
		}
		else
		{
			GetComponent<AudioSource>().Stop();
			soundButtonTexture = nosoundTexture;
		}
	}
	
	// Update is called once per frame
	void Update()
	{
		if (Input.touchCount == 0)
			enable = true;
		if (!enable)
			return;
		foreach (Touch a in Input.touches)
		{
			if ((a.position.x > timeSX) && (a.position.x < timeEX))
				if ((a.position.y > timeSY) && (a.position.y < timeEY))
				{
					Application.LoadLevel("TimeScene");
					isLoad = true;
					Time.timeScale = 1;
				}
			if ((a.position.x > raceSX) && (a.position.x < raceEX))
				if ((a.position.y > raceSY) && (a.position.y < raceEY))
				{
					Application.LoadLevel("RaceScene");
					isLoad = true;
					Time.timeScale = 1;
				}
		}
	}
	
	void OnGUI()
	{
		GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), background);
		if (timeValue > 0)
			GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), timeStars[timeIndex]);
		if (raceValue > 0)
			GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), raceStars[raceIndex]);
		// The empty GUIStyle draws nothing, so this quit button is an invisible hit area over the
		// top-left tenth of the screen.
		if (GUI.Button(new Rect(0, 0, Screen.width * .1f, Screen.height * .1f), string.Empty, new GUIStyle()))
		{
			Application.Quit();
		}
		if (GUI.Button(new Rect(Screen.width - Screen.height * .16f, 0, Screen.height * .16f, Screen.height * .16f), soundButtonTexture, new GUIStyle()))
		{
			CarControl.isSound = !CarControl.isSound;
			if (CarControl.isSound)
			{
				soundButtonTexture = soundTexture;
				GetComponent<AudioSource>().Play();
				CarControl.isSound = true;
			}
			else
			{
				soundButtonTexture = nosoundTexture;
				GetComponent<AudioSource>().Stop();
				CarControl.isSound = false;
			}
		}
		if (isLoad)
			enable = false;
	}
}
