using UnityEngine;

/// <summary>
/// Unlocked levels and achievements, each kept in PlayerPrefs under its own name.
/// </summary>
public class UnlockManager {
	public static void Unlock (string name) {
		PlayerPrefs.SetInt(name, 1);
	}

	public static bool CheckUnlocked (string name) {
		return PlayerPrefs.GetInt(name) == 1;
	}
}
