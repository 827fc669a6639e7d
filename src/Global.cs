using UnityEngine;

/// <summary>
/// Lives on the object named "Global". On Android it holds the native activity, which takes the
/// payment and then calls ReceivePaySucessInformation.
/// </summary>
public class Global : MonoBehaviour {

	public static Global Instance;
	public static AndroidJavaObject currentActivity;

	void Start () {
		Instance = this;
		if (Application.platform == RuntimePlatform.Android) {
			currentActivity = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");
		}
	}

	// Payment callback. "BuySpeed" adds one speed to the saved count.
	public void ReceivePaySucessInformation (string information) {
		if (information == "BuySpeed") {
			SaveData.SaveSpeed(SaveData.LoadSpeed() + 1);
		}
	}
}
