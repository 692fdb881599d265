/*
 * Shared harness for these tests. The constructor and Dispose swap process-wide state in and out
 * around each test, and Start and StartLevel launch the app. Run feeds text commands to
 * Program.Run and returns the printed output, and the lookup helpers find active scene objects by
 * name. Parallel runs are disabled because the statics, environment variables and Console are
 * shared by every test.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>
/// Each test is a new run of the app: statics as at launch, a temporary data folder, its own
/// PlayerPrefs and Random seed. It plays through the example's commands and reads the scene.
/// </summary>
public abstract class Play : IDisposable {
	/// <summary>
	/// Snapshot, taken once when the class loads, of every writable static field in the assemblies
	/// that hold GameManager, Engine and Program. Open generic types, readonly fields and constants
	/// are skipped.
	/// </summary>
	static readonly (FieldInfo field, object value)[] launch = new[] { typeof (GameManager), typeof (Engine), typeof (Program) }
		.SelectMany (t => t.Assembly.GetTypes ()).Where (t => !t.ContainsGenericParameters)
		.SelectMany (t => t.GetFields (BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
		.Where (f => !f.IsInitOnly && !f.IsLiteral).Select (f => (f, f.GetValue (null))).ToArray ();

	/// <summary>
	/// The 3.5 s wait covers the 3 s boarding.
	/// </summary>
	protected static readonly string[] PickUp = { "touch FinishArka", "touch FinishOn", "touch PassengerZone", "wait 3.5" };
	protected static readonly string[] DropOff = { "touch FinishArka", "touch FinishOn", "wait 0.1" };

	readonly TextWriter console = Console.Out;
	readonly StringWriter log = new ();

	protected Play () {
		foreach (var (field, value) in launch) field.SetValue (null, value);
		// Each test gets its own temporary folder with a "taxi" prefix. Clearing PROMO_URL keeps
		// an address set by an earlier SceneTests test out of later launches.
		Environment.SetEnvironmentVariable ("DATA_DIR", Directory.CreateTempSubdirectory ("taxi").FullName);
		Environment.SetEnvironmentVariable ("PROMO_URL", null);
		Console.SetOut (log);
	}

	public void Dispose () {
		Console.SetOut (console);
		// Deletes the data folder recursively, together with any promo files and cache written
		// there.
		Directory.Delete (Application.persistentDataPath, true);
	}

	/// <summary>Saves prefs such as "money=100 sound=0.5", then launches into the scene.</summary>
	protected void Start (string prefs, int seed = 2, string scene = "MainMenu") {
		// For example, "sound=0.5" becomes a float pref because of the dot, while "money=100"
		// becomes an int; an empty string writes nothing.
		foreach (var pair in prefs.Split (' ', StringSplitOptions.RemoveEmptyEntries).Select (p => p.Split ('='))) {
			if (pair[1].Contains ('.')) PlayerPrefs.SetFloat (pair[0], float.Parse (pair[1], CultureInfo.InvariantCulture));
			else PlayerPrefs.SetInt (pair[0], int.Parse (pair[1]));
		}
		// Seeding before launch makes the scene's random picks repeat for the same seed.
		UnityEngine.Random.InitState (seed);
		Program.Start (scene);
	}

	/// <summary>Launches and drives to the game scene at the level.</summary>
	protected void StartLevel (int level, string prefs = "", int seed = 2) {
		Start (prefs, seed);
		Run ("tap Career", "tap " + level, "wait 0.1");
	}

	/// <summary>Runs the commands; returns what the game printed meanwhile.</summary>
	protected string Run (params string[] commands) {
		var text = log.GetStringBuilder ();
		// Only text printed after this point is returned.
		int from = text.Length;
		foreach (var command in commands) Program.Run (command);
		return text.ToString (from, text.Length - from);
	}

	protected static string Scene { get { return SceneManager.GetActiveScene ().name; } }
	/// <summary>
	/// Returns the first active object with that name, or null; inactive objects count as absent.
	/// </summary>
	protected static GameObject Obj (string name) { return Engine.Objects ().FirstOrDefault (g => g.activeInHierarchy && g.name == name); }
	protected static bool Shown (string name) { return Obj (name) != null; }
	protected static T Get<T> (string name) { return Obj (name).GetComponent<T> (); }
	protected static string Text (string name) { return Get<Text> (name).text; }
	protected static float X (string name) { return Obj (name).transform.localPosition.x; }
	protected static float Y (string name) { return Obj (name).transform.localPosition.y; }
	protected static int Pref (string key) { return PlayerPrefs.GetInt (key); }

	protected static bool Has (string parent, string child) {
		var t = Obj (parent).transform;
		// Uses the child's activeSelf, so a child switched on under a hidden parent still counts.
		return Enumerable.Range (0, t.childCount).Any (i => t.GetChild (i).name == child && t.GetChild (i).gameObject.activeSelf);
	}

	protected static void Near (Vector3 expected, Vector3 actual) {
		// Vector2 arguments convert to Vector3 with z = 0.
		Assert.True ((expected - actual).magnitude < 0.01f, expected + " != " + actual);
	}

	protected static string[] Highlighted () {
		// For objects without a Button, the lifted comparison null < 1 is false. So only buttons
		// whose normal colour has a blue value below 1 are listed.
		return Engine.Objects ().Where (g => g.activeInHierarchy && g.GetComponent<Button> ()?.colors.normalColor.b < 1).Select (g => g.name).ToArray ();
	}
}
