// The engine's part for one arcade run, on the engine stand-in in stubs/: builds the arcade scene
// in code, drops the ball onto the first planet, taps to launch and to boost until the run ends
// in "beloningarcade", then builds the results scene and prints what it shows.
using System;
using UnityEngine;

public static class Program
{
	public static void Main ()
	{
		Host.levels = new[] { "levelmap", "menu", "arcade", "beloningarcade" };
		Host.Open("arcade");
		playerScriptArcade ball = BuildArcade();
		bool boosted = false;
		float score = 0;
		for (int frame = 0; frame < 3000 && Application.loadedLevelName == "arcade"; frame++)
		{
			if (ball.attached)
			{
				// Launch when the planet's spin would throw the ball up and to the right.
				boosted = false;
				Vector3 throwDirection = Vector3.Cross(ball.attachedPlanet.GetComponent<Rotate>().rotationVector, ball.transform.position - ball.attachedPlanet.transform.position);
				if (throwDirection.x > 0 && throwDirection.y > throwDirection.x)
					Tap();
			}
			else if (!boosted && ball.rigidbody.velocity.y < 0)
			{
				// Boost once a flight as the ball starts to fall; the first drop ignores it.
				boosted = true;
				Tap();
			}
			Host.Frame();
			if (ball.score != score)
			{
				Console.WriteLine("landed on " + ball.lastPlanet.gameObject.name + ": " + GameObject.Find("points").GetComponent<TextMesh>().text + " points, score " + ball.score);
				score = ball.score;
			}
		}
		Console.WriteLine("loaded " + Application.loadedLevelName);
		GameObject results = new GameObject("results", typeof(TextMesh), typeof(score));
		Host.Frame();
		Console.WriteLine(results.GetComponent<TextMesh>().text);
	}

	public static void Tap ()
	{
		Host.Feed(new Touch { phase = TouchPhase.Began, position = new Vector2(400, 240) });
	}

	public static playerScriptArcade BuildArcade ()
	{
		Make("Main Camera", new Vector3(0, 0, -30), "MainCamera", typeof(Camera));
		Make("Music", Vector3.zero, "Untagged", typeof(AudioSource), typeof(musicScript)).GetComponent<musicScript>().music = new[] { new AudioClip { name = "arcade" } };
		Make("Music2", Vector3.zero, "music2", typeof(AudioSource));
		Make("Sounds", Vector3.zero, "Untagged");
		for (int i = 0; i < 4; i++)
			Planet("planet" + i, new Vector3(i * 40, 0, 0));
		playerScriptArcade ball = (playerScriptArcade)Make("Astronaut", new Vector3(0, 6, 0), "Untagged", typeof(Rigidbody), typeof(Collider), typeof(AudioSource), typeof(playerScriptArcade), typeof(tapScript)).GetComponent(typeof(playerScriptArcade));
		ball.scoreDisplay = Make("Score", new Vector3(0, 10, 0), "Untagged", typeof(TextMesh));
		ball.awesomePlane = Make("AwesomePlane", Vector3.zero, "Untagged", typeof(Renderer));
		ball.awesomeEmitter = Make("AwesomeEmitter", Vector3.zero, "Untagged", typeof(ParticleSystem)).GetComponent<ParticleSystem>();
		ball.planetPointsText = Host.Prefab(new GameObject("points", typeof(TextMesh), typeof(pointsScript))).transform;
		ball.planetPointsEffect = ball.boostPrefab = ball.boomPrefab = Effect();
		ball.pointsSound = new AudioClip { name = "points" };
		ball.planetSound = new AudioClip { name = "planet" };
		return ball;
	}

	public static GameObject Planet (string name, Vector3 position)
	{
		GameObject planet = Make(name, position, "Planet", typeof(Rotate), typeof(Collider), typeof(Renderer));
		planet.transform.localScale = new Vector3(4, 4, 4);
		planet.GetComponent<Rotate>().rotationVector = new Vector3(0, 0, 90);
		return planet;
	}

	// A blank placeholder for an effect's art.
	public static Transform Effect ()
	{
		return Host.Prefab(new GameObject("effect")).transform;
	}

	public static GameObject Make (string name, Vector3 position, string tag, params Type[] components)
	{
		GameObject gameObject = new GameObject(name, components) { tag = tag };
		gameObject.transform.position = position;
		return gameObject;
	}
}
