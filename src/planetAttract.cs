/*
 * Pulls the object named "Astronaut" toward this planet. The pull drops in a straight line from
 * strength at the centre to zero at reach, and squared distances avoid square roots.
 */
using System;
using UnityEngine;
using Boo.Lang;

[System.Serializable]
public class planetAttract : MonoBehaviour
{
	private Transform astro;
	public float reach = 10;
	private float squareReach;
	public float strength = 10;
	
	public virtual void Start ()
	{
		astro = GameObject.Find("Astronaut").transform;
		// This is worked out once, so changing reach after Start has no effect.
		squareReach = Mathf.Pow(reach, 2);
	}
	
	public virtual void Update ()
	{
		if (astro.position.x > transform.position.x - reach)
		{
			if (astro.position.x > transform.position.x - reach)
			{
				float squareDist = (astro.position - transform.position).sqrMagnitude;
				if (squareDist < squareReach)
				{
					// With reach 10, strength 10 and distance 5: 10 × (1 − 25/100) = 7.5.
					float v = strength * (1 - (squareDist / squareReach));
					astro.rigidbody.AddForce(v * (transform.position - astro.position).normalized);
					print(squareDist);
				}
			}
		}
	}
}
