/*
 * Floats the text upward with growing steps while fading it, then destroys the object after 100
 * frames.
 */
using UnityEngine;
using System.Collections;

public class pointsScript : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
		StartCoroutine ( Animate () );
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	IEnumerator Animate ()
	{
		for(var i = 0; i < 100; i++)
		{
			Vector3 position = transform.position;
			position.y += (1 + i) * Time.deltaTime;
			transform.position = position;
			TextMesh text = (TextMesh)GetComponent (typeof(TextMesh));
			Color fade = text.color;
			fade.a -= 0.1f * Time.deltaTime;

			text.color = fade;

			yield return null;
		}
		
		Destroy(gameObject);
	}
}
