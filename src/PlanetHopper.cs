/*
 * Lets the player hop between planets. Touching a planet trigger snaps the player onto its
 * surface, parents it there, makes it kinematic and sets the planet's spin direction.
 * ReleaseFromPlanet launches the player along the spinning surface, or gives it a boost when it is
 * already airborne. Falling too low or touching tagged triggers reloads or changes the level,
 * while FixedUpdate eases the camera sideways and pulls it back with height. The attached flag,
 * attachedPlanet and the static anim flag are set together on landing and cleared together on
 * release.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class PlanetHopper: MonoBehaviour {

	public GameObject gameScriptsObject;

	public float cameraDistance = 30;
	
	public float forwardHalfSize = 0.5f;
	
	public bool attached = false;

	public Vector3 currentVelocity = Vector3.zero;

	public GameObject attachedPlanet = null;

	public float versneller = 1;

	public int gravityStrength = 9;
	
	[System.NonSerialized]
	public static bool anim;

	[System.NonSerialized]
	public static int DeathLevel;
	public float degToRad;


	public float boostSpeed = 20f;
	public Vector3 boostDir = new Vector3(0.5f, 0.8f);
	public float burnHeight = -12;
	public float dieHeight = -20;
	public float dieHeight2 = 120f;

	public Transform burnPrefab;
	public Transform boomPrefab;
	public Transform boostPrefab;
	public float randomTorqueStrength = 10f;
	public float CCCWBiasDegrees= 10f;
	public float planetAttraction  = 100;
	public float cameraSpeed = 1;
	private float cameraPosX;
	public Transform nextPlanet;
	public Transform text;
	
	bool burning = false;
	
	public void Start()
	{
		Physics.gravity = new Vector3 (0, -gravityStrength,0);
		degToRad = Mathf.PI / 180.0f;
		cameraPosX = Camera.main.transform.position.x;
		UnlockManager.Unlock(Application.loadedLevelName);
	}
	public void Update()
	{
		if (transform.position.y < burnHeight)
		{
			if(!burning)
			{
				Transform newBurn = (Transform)Instantiate (burnPrefab);
				newBurn.parent = transform;
				newBurn.localPosition = Vector3.zero;
				
				burning = true;
			}
		}
		if (transform.position.y < dieHeight)
		Application.LoadLevel(Application.loadedLevel);
	}
	public void FixedUpdate()
	{
		Vector3 camPos = Camera.main.transform.position;
		// The camera x keeps 95% of its offset from the starting x and adds 5% of the player's x,
		// so it settles at start x plus player x; with a start of 0, camera at 10 and player at 20
		// it moves to 10.5.
		float newX = cameraPosX + 0.95f *(camPos.x - cameraPosX) + 0.05f * transform.position.x ;
		camPos.x = newX;
		Camera.main.transform.position = camPos;
		// The camera z is never closer than -cameraDistance; with a distance of 30, y = 5 gives
		// -30 and y = 20 gives -40.
		float beweeg = Mathf.Min(- Mathf.Abs(2* transform.position.y),  -cameraDistance);
		camPos.z = beweeg;
		Camera.main.transform.position = camPos;
		Camera.main.fieldOfView = 9;
	}
	public void ReleaseFromPlanet()
	{
		if (attached)
		{
			Vector3 rotatieSpeed = attachedPlanet.GetComponent<Rotate>().rotationVector * degToRad;
			// This is the offset from the planet centre to the surface, with the radius taken as
			// half the x scale.
			Vector3 pos = (transform.position - attachedPlanet.transform.position).normalized * 0.5f * attachedPlanet.transform.localScale.x;
			// The launch velocity is spin × offset, the surface's tangential speed, with the spin
			// converted from degrees to radians.
			currentVelocity = Vector3.Cross(rotatieSpeed , pos);
			// The planet collider is off for half a second so its trigger cannot catch the player
			// again straight after release.
			StartCoroutine(turnOffCollider(attachedPlanet.collider,0.5f));
			transform.parent = null;
			attachedPlanet = null;
			rigidbody.isKinematic = false;
			rigidbody.velocity = currentVelocity * versneller;
			rigidbody.AddTorque((Random.insideUnitSphere + Vector3.forward) * randomTorqueStrength);
			attached = false;
			anim = false;
		}
		else
		{
			// When airborne, the boost changes the velocity at once, ignoring mass.
			rigidbody.AddForce(boostSpeed * boostDir.normalized, ForceMode.VelocityChange);
			Instantiate(boostPrefab, transform.position, transform.rotation);
		}
	}
	
	public void OnTriggerEnter(Collider other)
	{
		// Comparing with attachedPlanet stops the player re-landing on the planet it is already
		// on.
		if(other.tag == "Planet" && attachedPlanet != other.gameObject)
		{
			anim = true;
			Vector3 normal = (transform.position-other.transform.position).normalized;
			Quaternion newRotation = Quaternion.LookRotation(normal, transform.TransformDirection(Vector3.up));
			Vector3 newPos = other.transform.position + normal * (0.5f * other.transform.localScale.x + forwardHalfSize);
			
			
			anim = true;
			transform.position = newPos; 
			transform.rotation = newRotation;
			transform.parent = other.transform;
			attached = true;
			attachedPlanet = other.gameObject;	
			Vector3 balk = other.transform.position - transform.position;
			// This uses the velocity from before the body turns kinematic, rotated by
			// -CCCWBiasDegrees about z; the sign of the cross product's z picks the planet's spin
			// direction.
			Vector3 kruis = Vector3.Cross(Quaternion.Euler(0, 0, -CCCWBiasDegrees) * rigidbody.velocity, balk);
			rigidbody.isKinematic = true;
			float abs = Mathf.Abs(other.GetComponent<Rotate>().rotationVector.z);
			// Only the sign of the z rotation changes; its speed is kept.
			other.GetComponent<Rotate>().rotationVector.z = Mathf.Sign(kruis.z) * abs;
			other.GetComponent<Rotate>().spinning = true;
			StartCoroutine(colorEffect(attachedPlanet.transform));
			}
		if(other.tag == "end")
		{
			LevelManager.LastLevel = Application.loadedLevel;
			Application.LoadLevel("beloningsingle");}
		
		if (other.tag == "Death")
		{
			DeathLevel = Application.loadedLevel;
			Application.LoadLevel(DeathLevel);
		}}
			
	public void OnTriggerExit()
	{
		// This clears attachedPlanet only while the player is airborne.
		if (!attached)
			attachedPlanet  = null;
	}
	public IEnumerator turnOffCollider(Collider col,float t)
	{
		col.enabled = false;
		yield return new WaitForSeconds(t);
		col.enabled = true;
	}
	public IEnumerator colorEffect(Transform planet)
	{
		Color kleur1 = planet.renderer.material.color;
		Color kleur2 = new Color (1f,1f,1f);
		// Ten steps, 0.05 s apart, blend from white toward the stored color, which is then
		// restored exactly.
		for(float i=0;i<1;i+=0.1f)
		{
			planet.renderer.material.color = i*kleur1 + (1-i)*kleur2;
			yield return new WaitForSeconds(0.05f);
		}
		planet.renderer.material.color = kleur1;

	
		}

}
