// Stand-in for the Unity engine (not the engine): sound, text, materials, particles, saved
// preferences (in memory), resources and web requests (a real HTTP GET).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text.Json;
using System.Threading.Tasks;

namespace UnityEngine
{
	public sealed class AudioClip : Object
	{
	}

	public sealed class AudioSource : Component
	{
		public AudioClip clip;
		public float volume = 1;
		// Stand-in only: what PlayOneShot played, so that a run can see it.
		public List<(AudioClip clip, float volume)> played = new List<(AudioClip, float)>();

		// Plays clip; nothing is heard here.
		public void Play ()
		{
		}

		public void PlayOneShot (AudioClip clip, float volumeScale)
		{
			played.Add((clip, volumeScale));
		}
	}

	public sealed class TextMesh : Component
	{
		public string text = "";
		public Color color = new Color(1, 1, 1);
	}

	public sealed class Material
	{
		public Color color = new Color(1, 1, 1);

		// "_Color" is the main colour, the only one the scripts set.
		public void SetColor (string propertyName, Color value)
		{
			color = value;
		}
	}

	public sealed class Renderer : Component
	{
		public Material material = new Material();

		internal override Component CopyTo (GameObject owner)
		{
			Renderer copy = (Renderer)base.CopyTo(owner);
			copy.material = new Material { color = material.color };
			return copy;
		}
	}

	public sealed class ParticleSystem : Component
	{
		public float emissionRate;
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, object> prefs = new Dictionary<string, object>();

		public static int GetInt (string key) { return Get<int>(key); }
		public static void SetInt (string key, int value) { prefs[key] = value; }
		public static float GetFloat (string key) { return Get<float>(key); }
		public static void SetFloat (string key, float value) { prefs[key] = value; }
		public static void DeleteAll () { prefs.Clear(); }

		static T Get<T> (string key)
		{
			object value;
			return prefs.TryGetValue(key, out value) ? (T)value : default(T);
		}
	}

	public static class Resources
	{
		// Builds Resources/<path>.json beside the program outside the scene: a name, the names of
		// engine components, and children of the same form.
		public static Object Load (string path)
		{
			return Host.Prefab(Build(JsonDocument.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json"))).RootElement));
		}

		static GameObject Build (JsonElement description)
		{
			JsonElement list;
			GameObject gameObject = new GameObject(description.GetProperty("name").GetString(), description.TryGetProperty("components", out list) ? list.EnumerateArray().Select(c => typeof(Resources).Assembly.GetType("UnityEngine." + c.GetString(), true)).ToArray() : new Type[0]);
			if (description.TryGetProperty("children", out list))
				foreach (JsonElement child in list.EnumerateArray())
					Build(child).transform.parent = gameObject.transform;
			return gameObject;
		}
	}

	public sealed class WWW
	{
		static HttpClient client = new HttpClient();
		Task<HttpResponseMessage> response;

		public WWW (string url)
		{
			response = client.GetAsync(url);
		}

		public bool isDone { get { return response.IsCompleted; } }

		public string text { get { return response.Result.Content.ReadAsStringAsync().Result; } }

		// Null when the server answered 2xx.
		public string error
		{
			get
			{
				try
				{
					return response.Result.IsSuccessStatusCode ? null : (int)response.Result.StatusCode + " " + response.Result.ReasonPhrase;
				}
				catch (AggregateException e)
				{
					return e.GetBaseException().Message;
				}
			}
		}

		public static string EscapeURL (string s)
		{
			return Uri.EscapeDataString(s);
		}
	}
}
