/*
 * Drives the three ball behaviours, playerScriptArcade, playerScriptSpecial and PlanetHopper,
 * through built scenes frame by frame. It checks landing, launching, boosting, scoring, and the
 * scene loads that end or restart a run. Shared helpers build a camera, a planet and an Astronaut
 * carrying the behaviour under test. They step frames until the ball is parented to a planet, and
 * spawn a tagged collider on the ball to set off an end, a death or a reload. Several tests reopen
 * a scene with Host.Open partway through and build again, then run a second check on the new ball.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class BallTests : SceneTest
{
	static void Land (Transform ball)
	{
		// Landing is read as the ball gaining a parent. The loop stops there or after 200 frames,
		// so a ball that never lands fails the next assertion instead of hanging the test.
		for (int i = 0; i < 200 && ball.parent == null; i++)
			Host.Frame();
	}

	// Lands the ball, lets the planet carry it, and taps: it leaves along the planet's spin, 90
	// degrees a second at a radius of 2.
	static void LandAndLaunch (Component ball, string planetName)
	{
		Transform planet = GameObject.Find(planetName).transform;
		Land(ball.transform);
		Frames(60);
		Program.Tap();
		Host.Frame();
		// The expected velocity is ω × r, with ω as 90 degrees a second in radians on z and r as
		// the unit offset from the planet scaled to 2. A ball straight above the planet, offset
		// (0, 2, 0), should leave at (-π, 0, 0).
		AssertNear(Vector3.Cross(new Vector3(0, 0, 90 * Mathf.Deg2Rad), (ball.transform.position - planet.position).normalized * 2), ball.rigidbody.velocity);
	}

	// A ball that lands while it moves right turns the planet clockwise and is carried on to the right.
	static void AssertLandingMovingRightSpinsClockwise (Component ball, string planetName)
	{
		Rotate planet = GameObject.Find(planetName).GetComponent<Rotate>();
		ball.rigidbody.velocity = new Vector3(1, 0, 0);
		Land(ball.transform);
		// A z rotation of -90 stands for the clockwise spin a rightward landing must give.
		Assert.Equal(-90, planet.rotationVector.z);
	}

	// A level scene: a planet at the origin and the ball above it.
	static T Ball<T> (Vector3 position) where T : MonoBehaviour
	{
		Program.Make("Main Camera", new Vector3(0, 0, -30), "MainCamera", typeof(Camera));
		Program.Planet("planet", Vector3.zero);
		// The ball is always named Astronaut, which AssertReloaded looks up, and it carries
		// tapScript beside the behaviour T.
		return Program.Make("Astronaut", position, "Untagged", typeof(Rigidbody), typeof(Collider), typeof(tapScript), typeof(T)).GetComponent<T>();
	}

	// One frame in a trigger tagged so.
	static void Meet (Component ball, string tag)
	{
		// The trigger is made at the ball's own position, with the tag as both its name and its
		// tag, so one frame puts the ball in contact.
		Program.Make(tag, ball.transform.position, tag, typeof(Collider));
		Host.Frame();
	}

	static void AssertReloaded ()
	{
		Assert.Null(GameObject.Find("Astronaut"));
		// Index 2 is level1 in the list SceneTest sets, so a reload means level1 is opened again
		// with no Astronaut left.
		Assert.Equal(2, Application.loadedLevel);
	}

	[Fact]
	public void TheArcadeBallLandsScoresAndRidesThePlanetToTheLevelsMusic ()
	{
		Host.Open("arcade");
		playerScriptArcade ball = Program.BuildArcade();
		GameObject planet = GameObject.Find("planet0");
		Land(ball.transform);
		Assert.Equal("arcade", GameObject.Find("Music").audio.clip.name);
		Assert.True(ball.rigidbody.isKinematic);
		Assert.True(planet.GetComponent<Rotate>().spinning);
		// The first landing of a streak: (1 + 1) * 10.
		Assert.Equal(20, ball.score);
		Assert.Equal("20", GameObject.Find("points").GetComponent<TextMesh>().text);
		Vector3 landed = ball.transform.position;
		// After 10 frames the ball must still be 2.5 from the planet's centre and at least 0.5
		// further left, carried round by the spin.
		Frames(10);
		Assert.Equal(2.5f, (ball.transform.position - planet.transform.position).magnitude, 3);
		Assert.True(ball.transform.position.x < landed.x - 0.5f);
		// Riding the planet adds no points to the score text.
		Assert.Equal("20", ball.scoreDisplay.GetComponent<TextMesh>().text);

		Host.Open("arcade");
		AssertLandingMovingRightSpinsClockwise(Program.BuildArcade(), "planet0");
	}

	[Fact]
	public void TheArcadeTapDoesNothingBeforeContactThenLaunchesAlongTheSpinAndBoostsOncePerFlight ()
	{
		Host.Open("arcade");
		playerScriptArcade ball = Program.BuildArcade();
		Program.Tap();
		Host.Frame();
		// Before any contact a tap adds nothing: after one frame the velocity is only one step of
		// gravity.
		AssertNear(Physics.gravity * Time.deltaTime, ball.rigidbody.velocity);
		GameObject planet = GameObject.Find("planet0");
		LandAndLaunch(ball, "planet0");
		// Leaving a planet is expected to deactivate it and unparent the ball.
		Assert.False(planet.active);
		Assert.Null(ball.transform.parent);
		Program.Tap();
		Host.Frame();
		// The first tap in flight gives this fixed velocity, independent of the launch velocity.
		AssertNear(new Vector3(10.6f, 16.96f, 0), ball.rigidbody.velocity);
		Program.Tap();
		Host.Frame();
		// A second tap in the same flight changes nothing beyond gravity, so the boost works once
		// per flight.
		AssertNear(new Vector3(10.6f, 16.96f, 0) + Physics.gravity * Time.deltaTime, ball.rigidbody.velocity);
		Frames(50);
		Assert.True(Camera.main.transform.position.x > 1);
	}

	[Fact]
	public void TheArcadeRunEndsBelowDieHeightWithTheScoreSavedOrAtTheEndInScene7 ()
	{
		Host.Open("arcade");
		playerScriptArcade ball = Program.BuildArcade();
		Land(ball.transform);
		Program.Tap();
		// 300 frames give the launched ball time to fall below the die height.
		Frames(300);
		Assert.Equal("beloningarcade", Application.loadedLevelName);
		// With nothing saved before, the run's 20 points become both the last score and the best
		// score.
		Assert.Equal(20, PlayerPrefs.GetInt("lastscore"));
		Assert.Equal(20, PlayerPrefs.GetInt("bestScore"));

		ball = Program.BuildArcade();
		// This is built again in the results scene; touching an end trigger must load build index
		// 7.
		Meet(ball, "end");
		Assert.Equal(7, Application.loadedLevel);
	}

	[Fact]
	public void TheLevelBallLandsLaunchesAndBoostsAlongItsUpEachTapWhileTheCameraScrolls ()
	{
		playerScriptSpecial ball = Ball<playerScriptSpecial>(new Vector3(0, 3, 0));
		// One effect prefab serves all three effects, so any effect spawned is found under the
		// name effect.
		ball.boomPrefab = ball.boostPrefab = ball.burnPrefab = Program.Effect();
		Host.Frame();
		// In the first frame the camera moves right by exactly one frame's time.
		Assert.Equal(Time.deltaTime, Camera.main.transform.position.x, 4);
		LandAndLaunch(ball, "planet");
		Assert.NotNull(GameObject.Find("effect"));
		for (int boost = 0; boost < 2; boost++)
		{
			Vector3 before = ball.rigidbody.velocity;
			Program.Tap();
			Host.Frame();
			Vector3 up = ball.transform.up;
			up.z = 0;
			// Each tap adds 10 along the ball's up, with z dropped and renormalised, on top of the
			// current velocity and one frame of gravity. Both taps boost, unlike the arcade ball's
			// single boost per flight.
			AssertNear(before + Physics.gravity * Time.deltaTime + 10 * up.normalized, ball.rigidbody.velocity);
		}

		Host.Open("level1");
		ball = Ball<playerScriptSpecial>(new Vector3(0, 3, 0));
		ball.boomPrefab = Program.Effect();
		AssertLandingMovingRightSpinsClockwise(ball, "planet");
	}

	[Fact]
	public void TheLevelBallReloadsOutsideItsBandAndTheEndLoadsTheNextLevel ()
	{
		// At x 20 the ball is away from the planet. Both heights lie outside the allowed band, and
		// each one reloads level1 after a single frame.
		foreach (float height in new[] { 25f, -25f })
		{
			Ball<playerScriptSpecial>(new Vector3(20, height, 0)).burnPrefab = Program.Effect();
			Host.Frame();
			AssertReloaded();
		}
		playerScriptSpecial ball = Ball<playerScriptSpecial>(new Vector3(20, 0, 0));
		Meet(ball, "end");
		// An end in level1, index 2, loads index 3, the next level.
		Assert.Equal(3, Application.loadedLevel);
	}

	[Fact]
	public void TheSingleLevelBallUnlocksItsLevelLandsLaunchesAndBoosts ()
	{
		PlanetHopper ball = Ball<PlanetHopper>(new Vector3(0, 3, 0));
		ball.boostPrefab = Program.Effect();
		Host.Frame();
		// The first frame unlocks level1, the scene that is open.
		Assert.True(UnlockManager.CheckUnlocked("level1"));
		LandAndLaunch(ball, "planet");
		Vector3 before = ball.rigidbody.velocity;
		Program.Tap();
		Host.Frame();
		// The boost is 20 along the fixed direction (0.5, 0.8) normalised, added to the current
		// velocity and a frame of gravity.
		AssertNear(before + Physics.gravity * Time.deltaTime + 20 * new Vector3(0.5f, 0.8f, 0).normalized, ball.rigidbody.velocity);

		Host.Open("level1");
		AssertLandingMovingRightSpinsClockwise(Ball<PlanetHopper>(new Vector3(0, 3, 0)), "planet");
	}

	[Fact]
	public void TheSingleLevelBallBurnsThenReloadsBelowDieHeightOrOnDeathAndTheEndOpensTheResults ()
	{
		PlanetHopper ball = Ball<PlanetHopper>(new Vector3(20, -15, 0));
		ball.burnPrefab = Program.Effect();
		Host.Frame();
		// At y -15 the ball burns, and the effect becomes its only child.
		Assert.Equal("effect", Assert.Single(ball.transform.Cast<Transform>()).gameObject.name);
		// Moving the ball to -25 takes it below the die height.
		ball.transform.position = new Vector3(20, -25, 0);
		Host.Frame();
		AssertReloaded();

		ball = Ball<PlanetHopper>(new Vector3(20, 0, 0));
		Meet(ball, "Death");
		AssertReloaded();

		ball = Ball<PlanetHopper>(new Vector3(20, 0, 0));
		Meet(ball, "end");
		Assert.Equal("beloningsingle", Application.loadedLevelName);
		// LastLevel records 2, the build index of the level1 run just finished.
		Assert.Equal(2, LevelManager.LastLevel);
	}
}
