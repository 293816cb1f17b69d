using UnityEngine;

/// <summary>
/// Spins the object about its local forward axis at RotationSpeed degrees per second.
/// </summary>
public class SpinAroundForward : MonoBehaviour {
	public int RotationSpeed = 60;

	// Use this for initialization
	void Start () {
	
	}

	// Update is called once per frame
	void Update () {
		transform.Rotate(Vector3.forward * Time.deltaTime * RotationSpeed);
	}
}
