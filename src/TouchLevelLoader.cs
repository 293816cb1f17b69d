/*
 * Every frame that has a touch, casts a ray through the first touch and loads the level named
 * after the hit collider's object, without waiting for release or checking for a drag.
 */
using System;
using UnityEngine;
using Boo.Lang;

[System.Serializable]
public class TouchLevelLoader : MonoBehaviour
{
	public virtual void Start ()
	{
	}
	
	public virtual void Update ()
	{
		if (Input.touchCount > 0)
		{
			Ray ray = Camera.main.ScreenPointToRay(Input.GetTouch(0).position);
			RaycastHit hitInfo;
			if (Physics.Raycast(ray, out hitInfo))
			{
				Application.LoadLevel(hitInfo.collider.gameObject.name);
			}
		}
	}
}
