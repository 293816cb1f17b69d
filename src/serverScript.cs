using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// On "serverScriptHolder": asks the times server for the least value kept under a key and for
/// the name that holds it. There is no callback when the server answers with an error, such as a
/// key it holds nothing under.
/// </summary>
[System.Serializable]
public class serverScript : MonoBehaviour
{
	public string url = "http://127.0.0.1:8080/";

	public virtual IEnumerator GetLeastValue (string key, Action<int> callback)
	{
		return Ask("leastvalue", key, reply => callback(int.Parse(reply)));
	}

	public virtual IEnumerator GetLeastName (string key, Action<string> callback)
	{
		return Ask("leastname", key, callback);
	}

	IEnumerator Ask (string question, string key, Action<string> callback)
	{
		WWW www = new WWW(url + question + "?key=" + WWW.EscapeURL(key));
		yield return www;
		if (www.error == null)
			callback(www.text);
	}
}
