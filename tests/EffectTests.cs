/*
 * Checks the smaller scene behaviours one by one: a delayed sound, the planet spawner, the
 * spinners, planet attraction, scenery wrapping, the points popup and the results score text. Each
 * test builds only the objects it needs and steps frames. It then compares positions, colours,
 * texts or played clips against values worked out from the behaviour's speeds, ranges and timings.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class EffectTests : SceneTest
{
	[Fact]
	public void ADelayedSoundPlaysOnceAtVolume07AfterItsWaitTime ()
	{
		DelayedSound delayed = Program.Make("sound", Vector3.zero, "Untagged", typeof(AudioSource), typeof(DelayedSound)).GetComponent<DelayedSound>();
		delayed.sound = new AudioClip();
		delayed.waitTime = 1;
		Frames(50);
		// After 50 frames the wait of 1 has not yet run out.
		Assert.Empty(delayed.audio.played);
		Frames(30);
		// By frame 80 it has; the clip is recorded once, at volume 0.7.
		Assert.Equal((delayed.sound, 0.7f), Assert.Single(delayed.audio.played));
	}

	[Fact]
	public void TheSpawnerMakesTintedPlanetsInsideItsBoundsAndNoneForZero ()
	{
		GameObject planet = Host.Prefab(new GameObject("planet", typeof(Renderer)) { tag = "Planet" });
		PlanetSpawner none = Program.Make("none", Vector3.zero, "Untagged", typeof(PlanetSpawner)).GetComponent<PlanetSpawner>();
		none.planet = planet.transform;
		Host.Frame();
		// A spawner whose numberOfPlanets is left unset makes no planets.
		Assert.Empty(GameObject.FindGameObjectsWithTag("Planet"));
		PlanetSpawner spawner = Program.Make("spawner", Vector3.zero, "Untagged", typeof(PlanetSpawner)).GetComponent<PlanetSpawner>();
		spawner.planet = planet.transform;
		spawner.numberOfPlanets = 20;
		spawner.xPosMin = 10;
		spawner.xPosMax = 50;
		spawner.yPosMin = -5;
		spawner.yPosMax = 5;
		Host.Frame();
		GameObject[] planets = GameObject.FindGameObjectsWithTag("Planet");
		Assert.Equal(20, planets.Length);
		foreach (GameObject p in planets)
		{
			Vector3 position = p.transform.position;
			// Every planet lies on z 0, inside the x and y bounds inclusive.
			Assert.True(position.x >= 10 && position.x <= 50 && position.y >= -5 && position.y <= 5 && position.z == 0);
			Color color = p.renderer.material.color;
			// Each colour channel of every tint falls between 0.65 and 0.9.
			Assert.All(new[] { color.r, color.g, color.b }, c => Assert.InRange(c, 0.65f, 0.9f));
		}
		// The prefab's own red stays 1, so tinting a copy leaves the prefab's material unchanged.
		Assert.Equal(1, planet.renderer.material.color.r);
	}

	[Fact]
	public void SpinnersTurnTheirSpeedInDegreesASecond ()
	{
		Transform forward = Program.Make("forward", Vector3.zero, "Untagged", typeof(SpinAroundForward)).transform;
		Transform up = Program.Make("up", Vector3.zero, "Untagged", typeof(SpinAroundUp)).transform;
		Frames(50);
		// After 50 frames both spinners have turned 60 degrees. The right axis ends at (cos 60,
		// sin 60) about forward, and the forward axis at (sin 60, cos 60) about up.
		AssertNear(new Vector3(0.5f, 0.866f, 0), forward.TransformDirection(Vector3.right));
		AssertNear(new Vector3(0.866f, 0, 0.5f), up.TransformDirection(Vector3.forward));
	}

	[Fact]
	public void APlanetPullsTheAstronautWithinReachOnly ()
	{
		Program.Make("near", Vector3.zero, "Untagged", typeof(planetAttract));
		Program.Make("far", new Vector3(20, 0, 0), "Untagged", typeof(planetAttract));
		Rigidbody astronaut = Program.Make("Astronaut", new Vector3(5, 0, 0), "Untagged", typeof(Rigidbody)).GetComponent<Rigidbody>();
		Host.Frame();
		// 10 * (1 - 25 / 100) toward the near planet for one frame; the far one is 15 away.
		Assert.Equal(-7.5f * Time.deltaTime, astronaut.velocity.x, 4);
	}

	[Fact]
	public void SceneryFarBehindTheCameraJumpsAhead ()
	{
		Program.Make("Main Camera", new Vector3(0, 0, -10), "MainCamera", typeof(Camera));
		Transform behind = Program.Make("behind", new Vector3(-31, 2, 5), "Untagged", typeof(repeatWhenOutOfScreen)).transform;
		Transform near = Program.Make("near", new Vector3(-29, 2, 5), "Untagged", typeof(repeatWhenOutOfScreen)).transform;
		Host.Frame();
		// The object at x -31 is more than 30 behind the camera at x 0 and jumps 100 ahead, to 69.
		// The one at -29 stays put, and y and z are untouched.
		AssertNear(new Vector3(69, 2, 5), behind.position);
		AssertNear(new Vector3(-29, 2, 5), near.position);
	}

	[Fact]
	public void APointsPopupRisesFasterFadesAndGoesAfter100Frames ()
	{
		GameObject points = Program.Make("points", Vector3.zero, "Untagged", typeof(TextMesh), typeof(pointsScript));
		Frames(2);
		// Two frames raise the popup 3 × deltaTime in total, so its rising speed grows from frame
		// to frame. Its alpha has dropped by only 0.2 × deltaTime.
		Assert.Equal(3 * Time.deltaTime, points.transform.position.y, 4);
		Assert.Equal(1 - 0.2f * Time.deltaTime, points.GetComponent<TextMesh>().color.a, 4);
		Frames(98);
		// After 2 + 98 frames the popup still exists, and it is gone one frame later.
		Assert.NotNull(GameObject.Find("points"));
		Host.Frame();
		Assert.Null(GameObject.Find("points"));
	}

	[Fact]
	public void TheResultsShowTheLastScoreOrZero ()
	{
		TextMesh none = Program.Make("none", Vector3.zero, "Untagged", typeof(TextMesh), typeof(score)).GetComponent<TextMesh>();
		Host.Frame();
		// With no lastscore saved, the text falls back to 0 points.
		Assert.Equal("0 points", none.text);
		PlayerPrefs.SetInt("lastscore", 120);
		TextMesh saved = Program.Make("saved", Vector3.zero, "Untagged", typeof(TextMesh), typeof(score)).GetComponent<TextMesh>();
		Host.Frame();
		Assert.Equal("120 points", saved.text);
	}
}
