using UnityEngine;

/// <summary>
/// Shows how many speeds have been bought. PauseUI reloads the count after a purchase.
/// </summary>
public class ShowNum : MonoBehaviour {

	public static ShowNum SharedInstance;
	public int SpeedCount;

	void Start () {
		SharedInstance = this;
		SpeedCount = SaveData.LoadSpeed();
	}

	void OnGUI () {
		GUI.Label(new Rect(Screen.width * .9f, 0, Screen.width * .1f, Screen.height * .08f), SpeedCount.ToString());
	}
}
