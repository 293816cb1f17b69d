/*
 * Pans the main camera sideways as the first touch drags, keeps a fading glide after the drag
 * stops, and turns a short tap on a collider into loading the level named after that collider's
 * object. lastMove adds up finger travel between touch start and release, so a drag is never taken
 * as a tap. richting carries the glide from frame to frame and is pushed back when the camera
 * leaves the x range 0 to 550. Escape loads level index 1.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Boo.Lang;

[System.Serializable]
public class CameraPanner : MonoBehaviour
{
	public float speed = 0.1f;
	public float richting;
	public bool moving;
	public float lastMove;
	public float maxMove = 5;
	
	public virtual void Start ()
	{
	}
	
	public virtual void Update ()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			Application.LoadLevel(1);
		}
		if (Input.touchCount > 0)
		{
			if (Input.GetTouch(0).phase == TouchPhase.Began)
			{
				lastMove = 0;
				moving = true;
			}
		}
		if (Input.touchCount > 0)
		{
			if (Input.GetTouch(0).phase == TouchPhase.Moved)
			{
				Vector2 deltaPosition = Input.GetTouch(0).deltaPosition;
				Camera.main.transform.Translate(deltaPosition.x * -speed, 0, 0);
				// richting keeps the largest step in the drag's direction: with speed 0.1, a delta
				// of -20 gives a step of 2, which replaces a richting of 1, while a later step of
				// 0.5 leaves it at 2.
				if (richting < deltaPosition.x * -speed && deltaPosition.x * -speed > 0)
				{
					richting = deltaPosition.x * -speed;
				}
				if (richting > deltaPosition.x * -speed && deltaPosition.x * -speed < 0)
				{
					richting = deltaPosition.x * -speed;
				}
				lastMove = lastMove + Mathf.Abs(deltaPosition.x);
			}
		}
		if (Input.touchCount > 0)
		{
			if (Input.GetTouch(0).phase == TouchPhase.Ended && moving == true)
			{
				moving = false;
				// A release after less than maxMove pixels of total travel (5 by default) counts
				// as a tap.
				if (lastMove < maxMove)
				{
					Ray ray = Camera.main.ScreenPointToRay(Input.GetTouch(0).position);
					RaycastHit hitInfo;
					if (Physics.Raycast(ray, out hitInfo))
					{
						StartCoroutine_Auto (gotoLevel(hitInfo.collider.gameObject.name));
					}
				}
			}
		}
		if (Camera.main.transform.position.x < 0)
		{
			richting = 1;
		}
		if (Camera.main.transform.position.x > 550)
		{
			richting = -1;
		}
		Camera.main.transform.Translate(richting, 0, 0);
		// Dividing by 1.05 each frame roughly halves the glide every 14 frames.
		richting = richting / 1.05f;
	}
	
	public virtual IEnumerator gotoLevel (string levelName)
	{
		yield return new WaitForSeconds(0.4f);
		Application.LoadLevel(levelName);
	}
}
