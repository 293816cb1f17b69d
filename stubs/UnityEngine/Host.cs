// Stand-in for the Unity engine (not the engine): the frame loop, coroutines, level loading,
// time and touch input. Host is the stand-in's own surface: the program that plays the engine's
// part opens a level, builds its scene in code, feeds touches and keys, and steps frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public static class Host
	{
		// The build's scene names in order, so that a level's index and name map to each other.
		public static string[] levels = new string[0];
		internal static List<GameObject> destroyed = new List<GameObject>();
		static List<(MonoBehaviour owner, IEnumerator body, int frame, double until)> routines = new List<(MonoBehaviour, IEnumerator, int, double)>();
		static int frames;
		static double now;

		// Destroys the scene's objects and makes the level, a name or a build index, the loaded one.
		public static void Open (object level)
		{
			Application.loadedLevel = level is int ? (int)level : Array.IndexOf(levels, level);
			Application.loadedLevelName = level as string ?? (Application.loadedLevel < levels.Length ? levels[Application.loadedLevel] : "");
			Application.pending = null;
			GameObject.scene.Clear();
			routines.Clear();
			Physics.touching.Clear();
		}

		// Takes an object out of the scene, as an asset that Instantiate copies into it.
		public static GameObject Prefab (GameObject gameObject)
		{
			GameObject.scene.Remove(gameObject);
			foreach (Transform child in gameObject.transform)
				Prefab(child.gameObject);
			return gameObject;
		}

		// Touches and keys fed now are the input of the next frame.
		public static void Feed (Touch touch)
		{
			Input.fed.Add(touch);
		}

		public static void Press (KeyCode key)
		{
			Input.fedKeys.Add(key);
		}

		public static void Frame ()
		{
			frames++;
			now += Time.deltaTime;
			Input.touches = Input.fed;
			Input.fed = new List<Touch>();
			Input.keys = Input.fedKeys;
			Input.fedKeys = new List<KeyCode>();
			foreach (MonoBehaviour behaviour in Running().Where(b => !b.started))
			{
				behaviour.started = true;
				Call(behaviour, "Main");
				Call(behaviour, "Start");
			}
			foreach (MonoBehaviour behaviour in Running())
				Call(behaviour, "FixedUpdate");
			Physics.Step();
			foreach (MonoBehaviour behaviour in Running())
				Call(behaviour, "Update");
			routines.RemoveAll(r => !GameObject.scene.Contains(r.owner.gameObject));
			foreach (var routine in routines.ToArray())
			{
				WWW www = routine.body.Current as WWW;
				if (routine.frame < frames && routine.until <= now + 0.0001f && (www == null || www.isDone))
				{
					routines.Remove(routine);
					Run(routine.owner, routine.body);
				}
			}
			foreach (GameObject gameObject in destroyed)
				Prefab(gameObject);
			destroyed.Clear();
			if (Application.pending != null)
				Open(Application.pending);
		}

		// Runs a coroutine to its next yield: null waits a frame, WaitForSeconds that long in
		// stepped time, WWW until its answer is in.
		internal static void Run (MonoBehaviour owner, IEnumerator body)
		{
			if (body.MoveNext())
			{
				WaitForSeconds wait = body.Current as WaitForSeconds;
				routines.Add((owner, body, frames, now + (wait == null ? 0 : wait.seconds)));
			}
		}

		static MonoBehaviour[] Running ()
		{
			return GameObject.scene.Where(o => o.active).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToArray();
		}

		static void Call (MonoBehaviour behaviour, string methodName)
		{
			if (behaviour.gameObject.active)
				behaviour.Call(methodName, null);
		}
	}

	public static class Application
	{
		public static int loadedLevel;
		public static string loadedLevelName = "";
		internal static object pending;

		// The level loads at the end of the frame.
		public static void LoadLevel (int index)
		{
			pending = index;
		}

		public static void LoadLevel (string name)
		{
			pending = name;
		}
	}

	public static class Time
	{
		public static float deltaTime = 0.02f;
	}

	public sealed class WaitForSeconds
	{
		internal float seconds;

		public WaitForSeconds (float seconds)
		{
			this.seconds = seconds;
		}
	}

	public enum TouchPhase { Began, Moved, Ended }

	public enum KeyCode { Escape }

	public struct Touch
	{
		public TouchPhase phase;
		public Vector2 position;
		public Vector2 deltaPosition;
	}

	public static class Input
	{
		internal static List<Touch> touches = new List<Touch>(), fed = new List<Touch>();
		internal static List<KeyCode> keys = new List<KeyCode>(), fedKeys = new List<KeyCode>();

		public static int touchCount { get { return touches.Count; } }

		public static Touch GetTouch (int index)
		{
			return touches[index];
		}

		public static bool GetKeyDown (KeyCode key)
		{
			return keys.Contains(key);
		}
	}
}
