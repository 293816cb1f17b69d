/*
 * Marks a level-select object with its progress flags from UnlockManager, keyed by the object's
 * name plus a suffix. Up to three small stars can appear, for "reached", "timebonus" and
 * "nojumps", and a diamond for "collected". For a reached level, Start asks the serverScript on
 * "serverScriptHolder" for the least "bestTime" value. Its callback StoreTime saves that value and
 * asks for the matching name, and DisplayTime then builds the times text, so worldTime is set
 * before it is read.
 */
using System;
using UnityEngine;
using Boo.Lang;

[System.Serializable]
public class pickableLevelScript : MonoBehaviour
{
	public Transform smallStar;
	public GameObject levelTimes;
	public Vector3 distance;
	public GameObject serverScriptHolder;
	public int worldTime;
	
	public virtual void Start ()
	{
		serverScriptHolder = GameObject.Find("serverScriptHolder");
		// The offset sits above the object by 0.7 of its x scale and 3 units toward negative z,
		// and sets where each marker goes.
		distance = new Vector3(0, transform.localScale.x * 0.7f, -3);
		if (UnlockManager.CheckUnlocked(gameObject.name + "reached"))
		{
			Transform star = (Transform)Instantiate(smallStar);
			// The stars stand 1.2 units left, at the centre and 1.2 units right, with the side
			// ones 0.2 lower.
			star.position = gameObject.transform.position + distance - 1.2f*Vector3.right - 0.2f*Vector3.up;
			StartCoroutine_Auto (((serverScript)serverScriptHolder.GetComponent(typeof(serverScript))).GetLeastValue("bestTime" + gameObject.name, StoreTime));
		}
		if (UnlockManager.CheckUnlocked(gameObject.name + "timebonus"))
		{
			Transform star = (Transform)Instantiate(smallStar);
			star.position = gameObject.transform.position + distance;
		}
		if (UnlockManager.CheckUnlocked(gameObject.name + "nojumps"))
		{
			Transform star = (Transform)Instantiate(smallStar);
			star.position = gameObject.transform.position + distance + 1.2f*Vector3.right - 0.2f*Vector3.up;
		}
		if (UnlockManager.CheckUnlocked(gameObject.name + "collected"))
		{
			GameObject diamond = (GameObject)Instantiate(Resources.Load("smallDiamond"));
			diamond.transform.position = gameObject.transform.position + distance + 1.2f*Vector3.up;
		}
	}
	
	public virtual void StoreTime (int time)
	{
		worldTime = time;
		StartCoroutine_Auto (((serverScript)serverScriptHolder.GetComponent(typeof(serverScript))).GetLeastName("bestTime" + gameObject.name, DisplayTime));
	}
	
	public virtual void DisplayTime (string worldName)
	{
		levelTimes = (GameObject)Instantiate(Resources.Load("levelTimesText"));
		// Subtracting the offset puts the text below the object, one more unit down, at z +3 from
		// it.
		levelTimes.transform.position = gameObject.transform.position - distance - Vector3.up;
		// Children are matched by name. The world time is stored in hundredths, so 1234 shows as
		// "12.34".
		foreach (Transform piece in levelTimes.transform)
		{
			if (piece.gameObject.name == "myBestTime")
			{
				((TextMesh)piece.GetComponent(typeof(TextMesh))).text = TimesManager.GetBestTime(gameObject.name).ToString("F2");
			}
			else if (piece.gameObject.name == "worldName")
			{
				((TextMesh)piece.GetComponent(typeof(TextMesh))).text = worldName;
			}
			else if (piece.gameObject.name == "worldBestTime")
			{
				((TextMesh)piece.GetComponent(typeof(TextMesh))).text = (0.01f * worldTime).ToString("F2");
			}
		}
	}
	
	public virtual void Update ()
	{
	}
}
