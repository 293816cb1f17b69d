/*
 * Drives the player ball in a mode where the camera scrolls on its own. Landing on a planet
 * trigger snaps and parents the ball to it and sets the planet spinning. ReleaseFromPlanet either
 * flings the ball off with that spin's surface velocity or, when detached, kicks it along its own
 * up direction. Leaving the band between dieHeight and dieHeight2 reloads the level, dropping
 * below burnHeight attaches one burn effect, and the end trigger loads the next build index.
 */
using UnityEngine;
using System.Collections;

public class playerScriptSpecial : MonoBehaviour {
	
	public GameObject gameScriptsObject;
	
	public float cameraDistance = 30.0f;
		
	// half-depth of the ball (space ship that was replaced with a simple sphere)	
	public float forwardHalfSize = 0.5f;
	
	public bool attached = false;
	
	public Vector3 currentVelocity = Vector3.zero;
	public GameObject attachedPlanet = null;
	
	public float versneller = 1.0f;
	
	public int gravityStrength = 9;
	
	[System.NonSerialized]
	public static bool anim = false;
	
	[System.NonSerialized]
	public static int LevelIndex = 0;

	public float degToRad = 0;

	public float boostSpeed = 10;

	public float burnHeight = -12;
	public float dieHeight = -20;
	/// <summary>
	/// Upper bound: rising above it reloads the level, just as falling below dieHeight does.
	/// </summary>
	public float dieHeight2 = 20;

	public Transform burnPrefab;
	public Transform boomPrefab;
	public Transform boostPrefab;

	// torque strength when hitting planet
	public float randomTorqueStrength = 10.0f;
	
	// degress to rotate vector before computing cross product
	// modulo 360 -- CCCW is counter-clockwise rotation bias
	public float CCCWBiasDegrees = 10.0f;
		
	public float planetAttraction = 100.0f;
	
	public float cameraSpeed = 1.0f;

	private float cameraPosX = 0;

	public Transform nextPlanet;

	public Transform text;

	/// <summary>
	/// Ensures the burn effect is created only once per scene load.
	/// </summary>
	private bool burning = false;

	void Start () {
		Physics.gravity = new Vector3(0, -gravityStrength, 0);
		degToRad = Mathf.PI / 180.0f;

		cameraPosX = Camera.main.transform.position.x;
	}
	
	void Update () {
		if (transform.position.y < burnHeight && !burning) {
			// The effect is parented at local zero so it follows the ball.
			Transform burningEffect = (Transform)Instantiate(burnPrefab);
			burningEffect.parent = transform;
			burningEffect.localPosition = Vector3.zero;
			burning = true;
		}

		if (transform.position.y < dieHeight) {
			Application.LoadLevel (Application.loadedLevel);
		}

		if (transform.position.y > dieHeight2) {
			Application.LoadLevel (Application.loadedLevel);
		}
	}
	
	void FixedUpdate () {
		// The camera advances cameraSpeed units per second whatever the ball does.
		float x_cam = Camera.main.transform.position.x + cameraSpeed * Time.deltaTime;
		Camera.main.transform.position = new Vector3(x_cam, Camera.main.transform.position.y, Camera.main.transform.position.z);
		
		// Runs when the ball's x passes the camera's offset from its start. The blend then only
		// ever moves the camera forward, closing 5% of the gap per step.
		if (transform.position.x > (Camera.main.transform.position.x - cameraPosX)) {
			float cam = cameraPosX + 0.95f * (Camera.main.transform.position.x - cameraPosX) + 0.05f * transform.position.x;
			Camera.main.transform.position = new Vector3(cam, Camera.main.transform.position.y, Camera.main.transform.position.z);
		}

		// The camera pulls back in z as the ball moves away from y = 0, but never closer than
		// cameraDistance.
		float zCoord = Mathf.Min( -Mathf.Abs( 2.0f * transform.position.y ) , -cameraDistance);
		Camera.main.transform.position = new Vector3( Camera.main.transform.position.x, Camera.main.transform.position.y, zCoord );
	}
	
	void ReleaseFromPlanet() {
		if (attached) {
			// Random effect caused by planet spin, simulated using torques
			Vector3 rv = attachedPlanet.GetComponent<Rotate>().rotationVector * (degToRad);
			
			// Surface speed of the spin, computed as in arcade mode: spin in radians crossed with
			// the radius.
			Vector3 radiusV = ( ( transform.position - attachedPlanet.transform.position ).normalized * 0.5f ) * attachedPlanet.transform.localScale.x;
			currentVelocity = ( Vector3.Cross(rv, radiusV) );

			// Stops the same planet from catching the ball again straight away.
			StartCoroutine( turnOffCollider( attachedPlanet.collider, 0.5f ) );
			
			transform.parent = null;
			attachedPlanet = null;
			
			rigidbody.isKinematic = false;
			rigidbody.velocity = currentVelocity * versneller;
			rigidbody.AddTorque((Random.insideUnitSphere + Vector3.forward) * randomTorqueStrength);
			
			attached = false;

			anim = false;
		} else {
			// Removes the z part of up before the kick. Up (0, 0.6, 0.8) becomes (0, 1, 0) after
			// normalizing, so the ball gains 10 in y regardless of mass.
			Vector3 up = transform.up - Vector3.Dot( transform.up, Vector3.forward ) * Vector3.forward;
			rigidbody.AddForce( boostSpeed * ( up.normalized ), ForceMode.VelocityChange);

			// Every detached call boosts, and nothing limits how many.
			Instantiate(boostPrefab, transform.position, transform.rotation);
		}
	}
	
	void OnTriggerEnter(Collider other) {
		if (other.tag == "Planet" && attachedPlanet != other.gameObject) {

			anim = true;

			// Move to surface
			var newDir = (transform.position - other.transform.position).normalized;
			var rot = Quaternion.LookRotation( newDir, transform.TransformDirection( Vector3.up ) );
			
			var newPos =  ( 0.5f * other.transform.localScale.x + forwardHalfSize) * newDir + other.transform.position;
			anim = true;

			transform.position = newPos;
			transform.rotation = rot;
			
			// Attach
			transform.parent = other.transform;
			attached = true;
			attachedPlanet = other.gameObject;
			
			Vector3 planetDirection =  other.transform.position-transform.position;
			// Velocity is read before the body turns kinematic; the sign of z sets the planet's
			// spin direction.
			Vector3 planetDirectionNormal = Vector3.Cross(Quaternion.Euler(0, 0, -CCCWBiasDegrees) * rigidbody.velocity, planetDirection);
			rigidbody.isKinematic = true;
			
			float zRotationSpeed = Mathf.Abs(other.GetComponent<Rotate>().rotationVector.z);
			// Only the sign changes; the spin speed stays the same.
			other.GetComponent<Rotate>().rotationVector.z = Mathf.Sign(planetDirectionNormal.z) * zRotationSpeed;
			
			other.GetComponent<Rotate>().spinning = true;
			
			StartCoroutine( colorEffect(attachedPlanet.transform) );

			Instantiate(boomPrefab, transform.position, transform.rotation);
		}
		// The end trigger loads the next build index directly.
		if (other.tag == "end" && attachedPlanet != other.gameObject) {
			LevelIndex =  Application.loadedLevel + 1;
			Application.LoadLevel (LevelIndex);
		}
	}
	
	void OnTriggerExit() {
		if (!attached) {
			attachedPlanet = null;
		}
	}
	
	IEnumerator turnOffCollider( Collider col, float t ) {
		col.enabled = false;
		yield return new WaitForSeconds( t );
		col.enabled = true;
	}

	/// <summary>
	/// Flashes the planet white and fades it back to its colour over roughly ten steps of 0.05 s.
	/// </summary>
	IEnumerator colorEffect( Transform planet ) {
		
		Color kleur1 = planet.renderer.material.color;
		Color kleur2 = new Color(1,1,1);
		
		for (float i = 0; i < 1.0f; i = i + 0.1f)
		{
			planet.renderer.material.color = i * ( kleur1) +(1 - i) * kleur2;
			
			yield return new WaitForSeconds( 0.05f );
		}
		planet.renderer.material.color = kleur1;
	}
	
}
