using UnityEngine;

/// <summary>
/// The player's own records: the best time of each level, in seconds, and the best arcade score.
/// </summary>
public class TimesManager {
	public static float GetBestTime (string level) {
		return PlayerPrefs.GetFloat("bestTime" + level);
	}

	public static void SetScore (int score) {
		if (score > PlayerPrefs.GetInt("bestScore"))
			PlayerPrefs.SetInt("bestScore", score);
	}
}
