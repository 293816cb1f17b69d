using UnityEngine;
using Xunit;

// The engine stand-in keeps one scene, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test opens "level1" (build index 2) with nothing saved, builds its scene and steps frames.
public abstract class SceneTest
{
	protected SceneTest ()
	{
		PlayerPrefs.DeleteAll();
		Host.levels = new[] { "levelmap", "menu", "level1", "level2" };
		Host.Open("level1");
	}

	protected static void Frames (int count)
	{
		for (int i = 0; i < count; i++)
			Host.Frame();
	}

	protected static void Touch (TouchPhase phase, float x, float y, float deltaX = 0)
	{
		Host.Feed(new Touch { phase = phase, position = new Vector2(x, y), deltaPosition = new Vector2(deltaX, 0) });
	}

	protected static void AssertNear (Vector3 expected, Vector3 actual)
	{
		Assert.Equal(expected.x, actual.x, 3);
		Assert.Equal(expected.y, actual.y, 3);
		Assert.Equal(expected.z, actual.z, 3);
	}
}
