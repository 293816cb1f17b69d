/*
 * When the object starts, clones the planet prefab numberOfPlanets times at random points inside
 * the x and y ranges on the z = 0 plane, keeping the prefab's rotation. Each clone's material gets
 * a random pale colour, with every channel between 0.65 and 0.9.
 */
using System;
using UnityEngine;
using Boo.Lang;

[System.Serializable]
public class PlanetSpawner : MonoBehaviour
{
	public Transform planet;
	public int numberOfPlanets;
	public float xPosMin;
	public float xPosMax;
	public float yPosMin;
	public float yPosMax;
	public float planetRotationSpeedMin = -3;
	public float planetRotationSpeedMax = 3;
	
	public virtual void Start ()
	{
		int counter = 0;
		// A zero or negative numberOfPlanets spawns nothing.
		while (counter < numberOfPlanets)
		{
			Vector3 posTmp = new Vector3(UnityEngine.Random.Range(xPosMin, xPosMax), UnityEngine.Random.Range(yPosMin, yPosMax), 0);
			Transform p = (Transform)Instantiate(planet, posTmp, planet.rotation);
			float rotSpeed = UnityEngine.Random.Range(0, 1f);
			Color color = new Color(UnityEngine.Random.Range(0.65f, 0.9f), UnityEngine.Random.Range(0.65f, 0.9f), UnityEngine.Random.Range(0.65f, 0.9f));
			p.renderer.material.color = color;
			counter = counter + 1;
		}
	}
	
	public virtual void Update ()
	{
	}
}
