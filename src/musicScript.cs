using UnityEngine;

/// <summary>
/// On the "Music" object: plays the clip named after the level.
/// </summary>
public class musicScript : MonoBehaviour {
	public AudioClip[] music;

	public void changeMusic (string levelName) {
		foreach (AudioClip clip in music) {
			if (clip.name == levelName) {
				audio.clip = clip;
				audio.Play();
			}
		}
	}
}
