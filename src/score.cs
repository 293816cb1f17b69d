/*
 * Displays the stored lastscore value followed by "points".
 */
using UnityEngine;

public class score : MonoBehaviour {
	void Main () {
		GetComponent<TextMesh> ().text = PlayerPrefs.GetInt ("lastscore") + " points";
	}
}
