using UnityEngine;

/// <summary>
/// Saved data. The bought speed count is kept in PlayerPrefs under "Speed".
/// </summary>
public class SaveData {

	public static int LoadSpeed () {
		return PlayerPrefs.GetInt("Speed");
	}

	public static void SaveSpeed (int speed) {
		PlayerPrefs.SetInt("Speed", speed);
	}
}
