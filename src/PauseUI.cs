/*
 * In-game pause control: while running, a touch in the top-left corner freezes time and sets the
 * shared isPause flag; while paused, three side-by-side touch areas buy speed, restart the current
 * level or resume. OnGUI draws the pause panel or the pause icon by isPause.
 */
using UnityEngine;

public class PauseUI: MonoBehaviour
{
	public Texture2D pause;
	public Texture2D pausePlane;
	public Texture2D loadTexture;
	public static bool isPause;
	public static bool isLoad;
	public GameObject Exit;
	public static GameObject StartBackground;
	
	// Use this for initialization
	void Start()
	{
		if (!Exit)
			Exit = GameObject.Find("Exit");
		StartBackground = GameObject.Find("StartBackground");
		
	}
	
	// Update is called once per frame
	void Update()
	{
		if (isPause)
		{
			foreach (Touch c in Input.touches)
			{
				// The three paused buttons share the band from 42% to 53% of screen height and sit
				// at 31–43%, 44–56% and 57–69% of the width.
				if (c.position.x > Screen.width * .31f)
					if (c.position.x < Screen.width * .43f)
						if (c.position.y > Screen.height * .42f)
							if (c.position.y < Screen.height * .53f)
							{
								print("SDK");
								if (Application.platform == RuntimePlatform.Android)
								{
									// Android goes through the current Java activity, other
									// platforms report the purchase to Global directly, then the
									// speed count is reloaded from save data.
									Global.currentActivity.Call("BuyLifeOrResurrection", 2);
								}
								else {
									print("SDK");
									Global.Instance.ReceivePaySucessInformation("BuySpeed");
								}
								ShowNum.SharedInstance.SpeedCount = SaveData.LoadSpeed();
								Exit.SetActive(true);
								isPause = false;
							}
				if (c.position.x > Screen.width * .44f)
					if (c.position.x < Screen.width * .56f)
						if (c.position.y > Screen.height * .42f)
							if (c.position.y < Screen.height * .53f)
							{
								Meter.pass = 0;
								isLoad = true;
								isPause = false;
								Application.LoadLevel(Application.loadedLevelName);
								Time.timeScale = 1;
							}
				if (c.position.x > Screen.width * .57f)
					if (c.position.x < Screen.width * .69f)
						if (c.position.y > Screen.height * .42f)
							if (c.position.y < Screen.height * .53f)
							{
								isPause = false;
								Time.timeScale = 1;
								ClickResurrection.showWrongDerection = true;
							}
			}
		}
		else {
			foreach (Touch a in Input.touches)
			{
				// Touch y grows upward, so this is the top-left corner: under 4% of the width and
				// above 92% of the height.
				if (a.position.x < Screen.width * .04f)
					if (a.position.y > Screen.height * .92f)
					{
						Time.timeScale = 0;
						isPause = true;
						ClickResurrection.showWrongDerection = false;
						StartBackground.SetActive(false);
					}
			}
		}
	}
	
	void OnGUI()
	{
		if (isPause)
			GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), pausePlane);
		else
			GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), pause);
	}
}
