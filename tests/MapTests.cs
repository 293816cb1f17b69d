/*
 * Exercises the level map: CameraPanner dragging, momentum and edge push-back, tapping level
 * markers, TouchLevelLoader, and markers showing achievement stars and best times. Touches are fed
 * before a frame, and loads are read from Application.loadedLevelName, where level1 means nothing
 * has loaded yet. The times test finds a free loopback port, writes a records file and starts
 * TimesServer as a separate dotnet process. It waits for the server's first output line, then
 * polls the scene until a marker has its times, and kills the process even when an assertion
 * fails.
 */
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;
using Xunit;

public class MapTests : SceneTest
{
	static Transform Camera (float x)
	{
		// Each map camera carries CameraPanner and sits at z -10 with the given x.
		return Program.Make("Main Camera", new Vector3(x, 0, -10), "MainCamera", typeof(Camera), typeof(CameraPanner)).transform;
	}

	[Fact]
	public void ADragMovesTheCameraKeepsTheLargestStepAsMomentumAndASwipeLoadsNothing ()
	{
		Transform camera = Camera(100);
		Program.Make("level2", new Vector3(100, 0, 0), "Untagged", typeof(Collider));
		Touch(TouchPhase.Began, 400, 240);
		Host.Frame();
		// 20 pixels left at speed 0.1: a step of 2, then momentum 2.
		Touch(TouchPhase.Moved, 400, 240, -20);
		Host.Frame();
		Assert.Equal(104, camera.position.x, 3);
		// A smaller step keeps the larger momentum, 2 / 1.05.
		Touch(TouchPhase.Moved, 400, 240, -10);
		Host.Frame();
		// Drag plus momentum gives 104 + 1 + 2 / 1.05.
		Assert.Equal(105 + 2 / 1.05f, camera.position.x, 3);
		Touch(TouchPhase.Ended, 400, 240);
		Host.Frame();
		// After release only momentum moves the camera, decayed once more by 1.05.
		Assert.Equal(105 + 2 / 1.05f + 2 / 1.05f / 1.05f, camera.position.x, 3);
		Frames(40);
		// A drag that starts on the level2 marker loads nothing.
		Assert.Equal("level1", Application.loadedLevelName);
	}

	[Fact]
	public void PastEitherEndTheCameraIsPushedBack ()
	{
		Transform left = Camera(-5);
		Host.Frame();
		// Past either end the camera is pushed back by 1 in one frame: -5 becomes -4 and 560
		// becomes 559.
		Assert.Equal(-4, left.position.x, 3);
		// The first camera is deactivated so that only the second one pans.
		left.gameObject.active = false;
		Transform right = Camera(560);
		Host.Frame();
		Assert.Equal(559, right.position.x, 3);
	}

	[Fact]
	public void ATapOnAMarkerLoadsItsLevelAfterAPauseAndEscapeLoadsIndex1 ()
	{
		Camera(100);
		Program.Make("level2", new Vector3(100, 0, 0), "Untagged", typeof(Collider));
		Touch(TouchPhase.Began, 400, 240);
		Host.Frame();
		Touch(TouchPhase.Ended, 400, 240);
		Frames(20);
		// After 20 frames nothing has loaded yet; level2 loads on the next frame.
		Assert.Equal("level1", Application.loadedLevelName);
		Host.Frame();
		Assert.Equal("level2", Application.loadedLevelName);
		Camera(100);
		Host.Press(KeyCode.Escape);
		Host.Frame();
		// Escape loads build index 1, which is menu in SceneTest's list.
		Assert.Equal(1, Application.loadedLevel);
	}

	[Fact]
	public void ATouchOnAnObjectLoadsTheLevelNamedAfterItAndATouchOnNothingNothing ()
	{
		Program.Make("Main Camera", new Vector3(0, 0, -10), "MainCamera", typeof(Camera), typeof(TouchLevelLoader));
		Program.Make("level2", Vector3.zero, "Untagged", typeof(Collider));
		Touch(TouchPhase.Began, 10, 10);
		Host.Frame();
		// A touch at (10, 10) hits nothing, while the touch at (400, 240) hits the level2 object.
		Assert.Equal("level1", Application.loadedLevelName);
		Touch(TouchPhase.Moved, 400, 240);
		Host.Frame();
		Assert.Equal("level2", Application.loadedLevelName);
	}

	[Fact]
	public void AReachedMarkerShowsItsAchievementsAndTheTimesAndAnUnreachedOneAsksNothing ()
	{
		// Binding to port 0 lets the system choose a free port, which is read and then released
		// for the server.
		TcpListener free = new TcpListener(IPAddress.Loopback, 0);
		free.Start();
		int port = ((IPEndPoint)free.LocalEndpoint).Port;
		free.Stop();
		string records = Path.GetTempFileName();
		File.WriteAllLines(records, new[] { "bestTimelevel2,ann,1500", "bestTimelevel2,bob,1234", "bestTimelevel3,cy,999" });
		// The server runs as its own program, as the README starts it.
		Process server = Process.Start(new ProcessStartInfo("dotnet", new[] { typeof(TimesServer).Assembly.Location, port.ToString(), records }) { RedirectStandardOutput = true });
		// This blocks until the server writes its first line, so the scene doesn't request times
		// before the server is running.
		server.StandardOutput.ReadLine();
		try
		{
			ShowTimes(port);
		}
		finally
		{
			// The kill sits in finally so the server process never outlives a failed assertion.
			server.Kill();
		}
	}

	void ShowTimes (int port)
	{
		Program.Make("serverScriptHolder", Vector3.zero, "Untagged", typeof(serverScript)).GetComponent<serverScript>().url = "http://127.0.0.1:" + port + "/";
		// level2 gets all four achievements, level4 only reached, and level3 none.
		foreach (string achievement in new[] { "reached", "timebonus", "nojumps", "collected" })
			UnlockManager.Unlock("level2" + achievement);
		UnlockManager.Unlock("level4reached");
		// The local best of 15.5 shows as 15.50. The server's lowest level2 time, bob's 1234,
		// shows as 12.34.
		PlayerPrefs.SetFloat("bestTimelevel2", 15.5f);
		Transform star = Host.Prefab(new GameObject("star") { tag = "star" }).transform;
		pickableLevelScript[] markers = new[] { "level2", "level3", "level4" }.Select(level => Program.Make(level, new Vector3(level == "level2" ? 10 : 30, 0, 0), "Untagged", typeof(pickableLevelScript)).GetComponent<pickableLevelScript>()).ToArray();
		foreach (pickableLevelScript marker in markers)
		{
			marker.transform.localScale = new Vector3(2, 2, 2);
			marker.smallStar = star;
		}
		// Polls for up to 500 frames, sleeping 10 ms each time, until level2's times arrive from
		// the server.
		for (int i = 0; i < 500 && markers[0].levelTimes == null; i++)
		{
			Host.Frame();
			Thread.Sleep(10);
		}
		// Ten more frames let the stars and times settle into place.
		Frames(10);

		Vector3[] stars = GameObject.FindGameObjectsWithTag("star").Select(s => s.transform.position).ToArray();
		// Three for level2, then the one of level4, which is reached too.
		Assert.Equal(4, stars.Length);
		// level2's three stars arc over the marker at x 10: left, top and right.
		AssertNear(new Vector3(8.8f, 1.2f, -3), stars[0]);
		AssertNear(new Vector3(10, 1.4f, -3), stars[1]);
		AssertNear(new Vector3(11.2f, 1.2f, -3), stars[2]);
		AssertNear(new Vector3(10, 2.6f, -3), GameObject.Find("smallDiamond").transform.position);
		// The times panel sits below the marker at z 3; its children are the local best, the
		// record holder and the server time.
		AssertNear(new Vector3(10, -2.4f, 3), markers[0].levelTimes.transform.position);
		Assert.Equal(new[] { "15.50", "bob", "12.34" }, markers[0].levelTimes.transform.Cast<Transform>().Select(t => t.GetComponent<TextMesh>().text));
		// level3 is not reached; the server holds no time for level4.
		Assert.Null(markers[1].levelTimes);
		Assert.Null(markers[2].levelTimes);
	}
}
