/*
 * Moves the object forward by spawnXPos whenever it falls more than minXPos behind the camera's x.
 */
using UnityEngine;

public class repeatWhenOutOfScreen : MonoBehaviour {

	public float minXPos = -30;
	public float spawnXPos = 100;

	void Start () {
	
	}
	
	void Update () {
		if (transform.position.x - Camera.main.transform.position.x < minXPos) {
			float x = transform.position.x + spawnXPos;
			transform.position = new Vector3(x, transform.position.y, transform.position.z);
		}
	
	}
}
