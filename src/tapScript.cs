using UnityEngine;

/// <summary>
/// On the ball: a touch that begins launches it from its planet, or boosts it in flight.
/// </summary>
public class tapScript : MonoBehaviour {
	void Update () {
		if (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began)
			gameObject.SendMessage("ReleaseFromPlanet");
	}
}
