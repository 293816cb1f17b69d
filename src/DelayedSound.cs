/*
 * Plays the sound clip once at volume 0.7 through the object's audio component, waitTime seconds
 * after the object starts.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Boo.Lang;

[System.Serializable]
public class DelayedSound : MonoBehaviour
{
	public AudioClip sound;
	public float waitTime;
	
	public virtual void Start ()
	{
		StartCoroutine_Auto (playSoundAfterTime());
	}
	
	public virtual IEnumerator playSoundAfterTime ()
	{
		yield return new WaitForSeconds(waitTime);
		audio.PlayOneShot(sound, 0.7f);
	}
}
