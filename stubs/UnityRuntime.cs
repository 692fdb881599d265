// Stand-in for Unity's runtime services (UnityEngine): time, input the host sets, application,
// console log, PlayerPrefs kept in a file, quality and audio settings, WWW fetching its URL,
// JsonUtility, and plain physics and rendering parts (no physics engine and no renderer).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Text.Json;

namespace UnityEngine {
	public static class Time {
		public static float timeScale = 1, deltaTime;
		internal static int frameCount;
		internal static double now, sinceLoad;
		public static float time { get { return (float)now; } }
		public static float timeSinceLevelLoad { get { return (float)sinceLoad; } }
	}

	/// <summary>Device input, as the host sets it.</summary>
	public static class Input {
		public static Vector3 acceleration;
		public static readonly Dictionary<string, float> axes = new ();
		public static readonly HashSet<string> buttons = new ();
		public static float GetAxis (string axisName) { return axes.GetValueOrDefault (axisName); }
		public static bool GetButton (string buttonName) { return buttons.Contains (buttonName); }
	}

	public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork }

	public static class Application {
		public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		public static bool isPlaying = true, quitRequested;

		/// <summary>The DATA_DIR environment variable moves it.</summary>
		public static string persistentDataPath {
			get {
				var dir = Environment.GetEnvironmentVariable ("DATA_DIR");
				return string.IsNullOrEmpty (dir) ? Path.Combine (Environment.GetFolderPath (Environment.SpecialFolder.LocalApplicationData), "taxi-game") : dir;
			}
		}

		/// <summary>
		/// Only a console line is printed. Unity opens the URL in the device's browser.
		/// </summary>
		public static void OpenURL (string url) { Console.WriteLine ("OpenURL " + url); }
		/// <summary>
		/// Only a flag is set for the host. Unity ends the player here.
		/// </summary>
		public static void Quit () { quitRequested = true; }
	}

	public static class Debug {
		public static void Log (object message) { Console.WriteLine (message); }
		public static void LogWarning (object message) { Console.WriteLine ("Warning: " + message); }
		public static void LogError (object message) { Console.WriteLine ("Error: " + message); }
		public static void LogException (Exception e) {
			Console.WriteLine (e.GetType ().Name + ": " + e.Message + "\n  " + e.StackTrace?.Split ('\n')[0].Trim ());
		}
	}

	public static class PlayerPrefs {
		class Store {
			public Dictionary<string, int> Ints { get; set; } = new ();
			public Dictionary<string, float> Floats { get; set; } = new ();
		}
		static Store store;
		static string path;

		static Store Data {
			get {
				var file = Path.Combine (Application.persistentDataPath, "PlayerPrefs.json");
				if (file != path) {
					path = file;
					store = File.Exists (file) ? JsonSerializer.Deserialize<Store> (File.ReadAllText (file)) : new Store ();
				}
				return store;
			}
		}

		static void Save () {
			Directory.CreateDirectory (Path.GetDirectoryName (path));
			File.WriteAllText (path, JsonSerializer.Serialize (store));
		}

		public static int GetInt (string key, int defaultValue = 0) { return Data.Ints.GetValueOrDefault (key, defaultValue); }
		public static float GetFloat (string key, float defaultValue = 0) { return Data.Floats.GetValueOrDefault (key, defaultValue); }
		public static bool HasKey (string key) { return Data.Ints.ContainsKey (key) || Data.Floats.ContainsKey (key); }

		/// <summary>
		/// Each SetInt, SetFloat and DeleteAll writes the whole file at once. Unity keeps changes
		/// in memory until PlayerPrefs.Save or quitting.
		/// </summary>
		public static void SetInt (string key, int value) {
			var data = Data;
			data.Floats.Remove (key);
			data.Ints[key] = value;
			Save ();
		}
		public static void SetFloat (string key, float value) {
			var data = Data;
			data.Ints.Remove (key);
			data.Floats[key] = value;
			Save ();
		}
		public static void DeleteAll () {
			var data = Data;
			data.Ints.Clear ();
			data.Floats.Clear ();
			Save ();
		}
	}

	public static class QualitySettings {
		static int level;
		/// <summary>
		/// The level is stored as given, and applyExpensiveChanges is ignored. Unity clamps the
		/// index to the defined quality levels.
		/// </summary>
		public static void SetQualityLevel (int index, bool applyExpensiveChanges) { level = index; }
		public static int GetQualityLevel () { return level; }
	}

	public static class AudioListener {
		public static float volume = 1;
		public static bool pause;
	}

	public static class Gizmos {
		public static Color color;
		/// <summary>
		/// Nothing is drawn, as in a Unity player build, where gizmos show only in the editor.
		/// </summary>
		public static void DrawWireCube (Vector3 center, Vector3 size) { }
	}

	/// <summary>Fetches its URL (http, https or file) when made, so it is done at once.</summary>
	public class WWW {
		static readonly HttpClient client = new () { Timeout = TimeSpan.FromSeconds (10) };
		readonly byte[] bytes;
		public readonly string error;

		public WWW (string url) {
			try {
				var uri = new Uri (url);
				bytes = uri.IsFile ? File.ReadAllBytes (uri.LocalPath) : client.GetByteArrayAsync (uri).GetAwaiter ().GetResult ();
			} catch (Exception e) {
				error = e.Message;
			}
		}

		public bool isDone { get { return true; } }
		public string text { get { return bytes == null ? "" : Encoding.UTF8.GetString (bytes); } }
		public Texture2D texture {
			get {
				var t = new Texture2D (8, 8);
				t.LoadImage (bytes);
				return t;
			}
		}
	}

	public static class JsonUtility {
		public static T FromJson<T> (string json) { return JsonSerializer.Deserialize<T> (json, new JsonSerializerOptions { IncludeFields = true }); }
	}

	public class AsyncOperation {
		internal int index;
		public float progress;
		public bool isDone;
	}

	public class Collider : Component {
		public bool isTrigger;
		public Vector3 size = Vector3.one;
		public Bounds bounds { get { return new Bounds (transform.position, size); } }
	}

	public class Collision {
		public GameObject gameObject;
	}

	public class Rigidbody : Component {
		public Vector3 velocity;
		public bool isKinematic;
	}

	[Flags]
	public enum CollisionFlags { None = 0, CollidedBelow = 4 }

	public class CharacterController : Collider {
		/// <summary>Moves by motion; a move that ends inside a solid collider's top stands on it.</summary>
		public CollisionFlags Move (Vector3 motion) {
			Vector3 from = transform.position, to = from + motion;
			foreach (var c in FindObjectsOfType<Collider> ()) {
				if (c is CharacterController || c.isTrigger) continue;
				Vector3 lo = c.bounds.min, hi = c.bounds.max;
				if (to.x < lo.x || to.x > hi.x || to.z < lo.z || to.z > hi.z || to.y > hi.y || from.y < hi.y - 0.01f) continue;
				to.y = hi.y;
				transform.position = to;
				return CollisionFlags.CollidedBelow;
			}
			transform.position = to;
			return CollisionFlags.None;
		}

		/// <summary>Moves at speed along the ground, ignoring its y, with gravity pulling down.</summary>
		public bool SimpleMove (Vector3 speed) {
			return Move (new Vector3 (speed.x, -9.81f, speed.z) * Time.deltaTime) == CollisionFlags.CollidedBelow;
		}
	}

	public class Camera : Component {
		public bool orthographic, enabled = true;
		public float orthographicSize;
		public RenderTexture targetTexture;
		/// <summary>
		/// Nothing is drawn, so a targetTexture keeps whatever it held. In Unity, Render draws the
		/// camera's view into it.
		/// </summary>
		public void Render () { }
	}

	public class Texture : Object {
		public int width, height;
	}

	public class RenderTexture : Texture {
		public static RenderTexture active;
		public RenderTexture (int width, int height, int depth) { this.width = width; this.height = height; }
		public void Release () { }
	}

	public class Texture2D : Texture {
		byte[] image;
		public Texture2D (int width, int height) { this.width = width; this.height = height; }
		/// <summary>
		/// The bytes are kept as given and nothing is decoded. Width and height stay at the
		/// constructor's values, and only null fails. Unity decodes PNG or JPG data, resizes the
		/// texture to the image and returns false for data it can't read. EncodeToJPG here returns
		/// the same stored bytes.
		/// </summary>
		public bool LoadImage (byte[] data) {
			image = data;
			return data != null;
		}
		public byte[] EncodeToJPG () { return image; }
	}

	public class Sprite : Object { }

	public class Renderer : Component {
		public Bounds bounds;
	}
}
