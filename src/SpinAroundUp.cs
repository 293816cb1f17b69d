using UnityEngine;

/// <summary>
/// Spins the object about its local up axis at RotationSpeed degrees per second.
/// </summary>
public class SpinAroundUp : MonoBehaviour {
	public int RotationSpeed = 60;

	// Use this for initialization
	void Start () {
	
	}

	// Update is called once per frame
	void Update () {
		transform.Rotate(Vector3.up * Time.deltaTime * RotationSpeed);
	}
}
