using UnityEngine;

/// <summary>
/// Planet spin: turns rotationVector degrees per second, but only once a ball has set spinning.
/// </summary>
public class Rotate : MonoBehaviour {
	public Vector3 rotationVector;
	public bool spinning = false;

	void Update () {
		if (spinning)
			transform.Rotate(rotationVector * Time.deltaTime);
	}
}
