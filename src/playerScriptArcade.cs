/*
 * Drives the player ball in arcade mode. Entering a planet trigger snaps the ball onto that
 * planet's surface, parents it there and sets the planet spinning. ReleaseFromPlanet later flings
 * the ball off with the surface velocity of that spin or, once per flight, gives it a midair
 * boost. Each landing raises awesomeness and score, and Update decays and clamps awesomeness and
 * feeds it into the overlay alpha, the second music track's volume and the particle rate.
 * FixedUpdate eases the camera toward the planet or the ball, and falling below dieHeight saves
 * the score and loads the reward scene.
 */
using UnityEngine;
using System.Collections;

public class playerScriptArcade : MonoBehaviour {

	public GameObject gameScriptsObject;
	
	public float cameraDistance = 30.0f;
		
	//half-depth of the ball (space ship that was replaced with a simple sphere)	
	public float forwardHalfSize = 0.5f;
	
	public bool attached = false;
	
	public Vector3 currentVelocity = Vector3.zero;
	public GameObject attachedPlanet = null;
	
	public float versneller = 1.0f;
	
	public int gravityStrength = 9;
	
	/// <summary>
	/// Static, so other scripts can read it without a reference: true while sitting on a planet,
	/// false after release.
	/// </summary>
	[System.NonSerialized]
	public static bool anim = false;
	
	/// <summary>
	/// Holds the next build index, set just before scene 7 is loaded on reaching the end trigger.
	/// </summary>
	[System.NonSerialized]
	public static int LevelIndex = 0;

	/// <summary>
	/// Zero until Start fills it with PI/180.
	/// </summary>
	public float degToRad = 0;

	private float boostSpeed = 20;

	public Vector3 boostDir = new Vector3(0.5f,0.8f,0);

	public float burnHeight = -12;
	public float dieHeight = -20;

	public Transform boomPrefab;
	public float safeDistance = 10;
	public Transform boostPrefab;

	//torque strength when hitting planet
	public float randomTorqueStrength = 10.0f;
	
	// degress to rotate vector before computing cross product
	// modulo 360 -- CCCW is counter-clockwise rotation bias
	public float CCCWBiasDegrees = 10.0f;
		
	public float planetAttraction = 10.0f;
	
	public float cameraSpeed = 1.0f;

	private float cameraPosX = 0;

	public Transform lastPlanet;

	/// <summary>
	/// Stays between 0 and 10 in Update. It rises by awesomenessPlanetIncrement per landing and
	/// falls by awesomenessDecay per second.
	/// </summary>
	public float awesomeness = 0;
	public float awesomenessDecay = 1.0f;
	public float awesomenessPlanetIncrement = 1;
	public float awesomenessSkippedPlanetIncrement = 2;

	public GameObject scoreDisplay;
	/// <summary>
	/// Floor of score, refreshed every frame and written to PlayerPrefs on death.
	/// </summary>
	[System.NonSerialized]
	public static int scorescore = 0;

	public float spawnHeight = 10;

	public float score = 0;

	public Transform planetPointsText;
	public Transform planetPointsEffect;

	public AudioClip pointsSound;
	public AudioClip planetSound;
	public AudioClip dieSound;

	public GameObject awesomePlane = null;
	public ParticleSystem awesomeEmitter = null;

	private Color awesomePlaneColor = new Color(0,0,0,0);

	/// <summary>
	/// Allows one boost per flight and is cleared when leaving a planet.
	/// </summary>
	private bool doubleJumped = false;

	/// <summary>
	/// Starts true, so ReleaseFromPlanet does nothing until the first trigger entry.
	/// </summary>
	private bool tapTurnedOff = true;

	private Vector3 cameraTarget;

	public GameObject soundScriptHolder;
	public GameObject musicScriptHolder;
	public GameObject musicSecondAudio;

	void Start () {
		Physics.gravity = new Vector3(0, -gravityStrength, 0);
		degToRad = Mathf.PI / 180.0f;

		cameraPosX = Camera.main.transform.position.x;

		soundScriptHolder = GameObject.Find ("Sounds");
		musicScriptHolder = GameObject.Find ("Music");
		musicSecondAudio = GameObject.FindWithTag ("music2");

		musicScriptHolder.GetComponent<musicScript> ().changeMusic (Application.loadedLevelName);
	}
	
	void Update () {
		if (transform.position.y < dieHeight) {
			PlayerPrefs.SetInt("lastscore",scorescore);
			TimesManager.SetScore(scorescore);
			Application.LoadLevel ("beloningarcade");
		}

		// Decay comes before the clamp, so a landing can leave the value above 10 until the next
		// frame.
		if (awesomeness > 0)
						awesomeness -= Time.deltaTime * awesomenessDecay;
		else
			awesomeness = 0;

		if (awesomeness > 10)
			awesomeness = 10;
					
		scoreDisplay.GetComponent<TextMesh> ().text = "" + Mathf.Floor (this.score);

		scorescore = (int)Mathf.Floor (this.score);

		// Exponential smoothing whose alpha settles at 0.02 × awesomeness, for example 0.2 at 10.
		awesomePlaneColor.a = 0.8f * awesomePlaneColor.a + 0.004f * awesomeness;

		// Volume settles at 0.14 × awesomeness and would reach 1 at about 7.1.
		musicSecondAudio.audio.volume = 0.8f * musicSecondAudio.audio.volume + 0.028f * awesomeness;

		awesomePlane.renderer.material.SetColor ("_Color", awesomePlaneColor);
		// No particles up to awesomeness 3, then 3 more per unit, so 21 per second at 10.
		awesomeEmitter.emissionRate = Mathf.Max (0.0f, 3 * (awesomeness - 3));
	}

	void FixedUpdate () {
		

		if (attached)	cameraTarget = attachedPlanet.transform.position;
		else			cameraTarget = this.transform.position;

		// Each step closes 5% of the gap, so the camera x converges to cameraPosX + target x. For
		// example, with a start of 2 and a target of 10 it settles at 12.
		float cam = cameraPosX + 0.95f * (Camera.main.transform.position.x - cameraPosX) + 0.05f * cameraTarget.x;
		Camera.main.transform.position = new Vector3(cam, Camera.main.transform.position.y, Camera.main.transform.position.z);

		// Takes the more negative value: y = 20 gives -40, while y = 5 keeps -cameraDistance
		// (-30).
		float zCoord = Mathf.Min( -Mathf.Abs( 2.0f * cameraTarget.y ) , -cameraDistance);
		Camera.main.transform.position = new Vector3( Camera.main.transform.position.x, Camera.main.transform.position.y, zCoord );
	}

	public void ReleaseFromPlanet() {
		if (!tapTurnedOff) {
						if (attached) {
														//Random effect caused by planet spin, simulated using torques
																Vector3 rv = attachedPlanet.GetComponent<Rotate> ().rotationVector * (degToRad);
			
																// The velocity is spin (converted to radians)
																// crossed with the radius to the surface. For
																// example, a z spin of 90 and a planet scale of 4
																// with the ball on +x give (0, 3.14, 0).
																Vector3 radiusV = ((transform.position - attachedPlanet.transform.position).normalized * 0.5f) * attachedPlanet.transform.localScale.x;
																currentVelocity = (Vector3.Cross (rv, radiusV));

																// Keeps the ball from re-triggering the same planet
																// right after launch.
																StartCoroutine (turnOffCollider (attachedPlanet.collider, 0.5f));
			
																transform.parent = null;
																attachedPlanet = null;
			
																rigidbody.isKinematic = false;
																rigidbody.velocity = currentVelocity * versneller;
																rigidbody.AddTorque ((Random.insideUnitSphere + Vector3.forward) * randomTorqueStrength);

																attached = false;

																anim = false;

				// The planet just left is used up: it is hidden and a points effect at half its
				// scale takes its place.
				lastPlanet.gameObject.active = false;
				Transform planetPointsEffectObject = Instantiate (planetPointsEffect, lastPlanet.position, Quaternion.identity) as Transform;
				planetPointsEffectObject.localScale = 0.5f * lastPlanet.localScale;

				audio.PlayOneShot (planetSound, 0.5f);

				doubleJumped = false;

		} else if ( !doubleJumped ) {
								// Raises each component to at least the boost without lowering it.
								// A boost of about (10.6, 17.0) turns a velocity of (12, -5) into
								// (12, 17).
								Vector3 boost = (boostSpeed * boostDir.normalized);

								Vector3 velocity = rigidbody.velocity;
								velocity.x = Mathf.Max (boost.x, velocity.x);
								velocity.y = Mathf.Max (boost.y, velocity.y);
								rigidbody.velocity = velocity;

								Instantiate (boostPrefab, transform.position, transform.rotation);

								doubleJumped = true;
						}
				}
		}

	void OnTriggerEnter(Collider other) {
			if(tapTurnedOff) tapTurnedOff = false;

			if (other.tag == "Planet" && attachedPlanet != other.gameObject) {
					anim = true;

					//Move to surface
					var newDir = (transform.position - other.transform.position).normalized;
					// Faces away from the planet and keeps the ball's current up.
					var rot = Quaternion.LookRotation (newDir, transform.TransformDirection (Vector3.up));
					
					// A planet of scale 4 with forwardHalfSize 0.5 puts the ball 2.5 from the
					// planet's centre.
					var newPos = (0.5f * other.transform.localScale.x + forwardHalfSize) * newDir + other.transform.position;
					
					transform.position = newPos;
					transform.rotation = rot;
			
					//Attach
					transform.parent = other.transform;
					attached = true;
					attachedPlanet = other.gameObject;
			
					lastPlanet = other.gameObject.transform;
			
					Vector3 planetDirection = other.transform.position - transform.position;
					// The sign of this cross product's z, using velocity rotated by
					// -CCCWBiasDegrees, picks the spin direction. Velocity is read before the body
					// turns kinematic.
					Vector3 planetDirectionNormal = Vector3.Cross (Quaternion.Euler (0, 0, -CCCWBiasDegrees) * rigidbody.velocity, planetDirection);
					rigidbody.isKinematic = true;
			
					float zRotationSpeed = Mathf.Abs (other.GetComponent<Rotate> ().rotationVector.z);
					// Only the sign of the planet's spin changes; its speed stays the same.
					other.GetComponent<Rotate> ().rotationVector.z = Mathf.Sign (planetDirectionNormal.z) * zRotationSpeed;
			
					other.GetComponent<Rotate> ().spinning = true;
			
					StartCoroutine (colorEffect (attachedPlanet.transform));

		
					awesomeness += awesomenessPlanetIncrement;

					// Uses awesomeness after the increment. 2.4 gives 30 points, and an unclamped
					// 11 gives 120.
					var points = (Mathf.Floor(awesomeness) + 1) * 10;

					score += points;
			
					Transform planetPointsTextObject = Instantiate (planetPointsText, lastPlanet.position, Quaternion.identity) as Transform;
					planetPointsTextObject.GetComponent<TextMesh> ().text = points.ToString ();

					audio.PlayOneShot (pointsSound, 0.5f);
			}

			if (other.tag == "end" && attachedPlanet != other.gameObject) {
					LevelIndex = Application.loadedLevel + 1;
					Application.LoadLevel (7);
			}
	}
	
	/// <summary>
	/// Any trigger exit while detached forgets attachedPlanet.
	/// </summary>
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
	/// Flashes white and steps back to the original colour about every 0.05 s. The final assignment
	/// restores the exact colour.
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
