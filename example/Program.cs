using System;
using System.Globalization;
using System.Linq;
using EVP;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The start: plays the engine's part. It loads the scenes and passes on the player's taps, time,
/// device input and the contacts that the physics engine would report, one command a line.
/// </summary>
public static class Program {

	public static void Main (string[] args) {
		Start (args.Length > 0 ? args[0] : "MainMenu");
		string line;
		while (!Application.quitRequested && (line = Console.ReadLine ()) != null) {
			Run (line);
		}
	}

	public static void Start (string scene) {
		Scenes.Register ();
		SceneManager.LoadScene (scene);
		Engine.Frame ();
		Engine.Frame ();
	}

	/// <summary>Runs one command, then a frame.</summary>
	public static void Run (string line) {
		var words = line.Split (' ', StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0) return;
		try {
			switch (words[0]) {
			case "tap": Tap (words[1]); break;
			case "slide":
				var slider = Find<Slider> (words[1]);
				float value = Number (words[2]);
				Invoke (() => slider.value = value);
				break;
			case "wait":
				// The command's own frame runs below.
				for (int i = (int)Math.Round (Number (words[1]) / Engine.fixedStep); i > 1; i--) Engine.Frame ();
				break;
			case "touch":
				if (!Engine.Touch (Find<Collider> (words[1]).gameObject)) Console.WriteLine ("no player car to touch " + words[1] + " with");
				break;
			case "leave":
				if (!Engine.Leave (Find<Collider> (words[1]).gameObject)) Console.WriteLine ("not touching " + words[1]);
				break;
			case "tilt": Input.acceleration = new Vector3 (Number (words[1]), 0, 0); break;
			case "axis": Input.axes[words[1]] = Number (words[2]); break;
			case "button":
				if (words[2] == "1") Input.buttons.Add (words[1]); else Input.buttons.Remove (words[1]);
				break;
			case "net":
				Application.internetReachability = words[1] == "on" ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable;
				break;
			case "show": Show (); break;
			default:
				Console.WriteLine ("unknown command: " + line);
				return;
			}
		} catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException || e is ArgumentException) {
			Console.WriteLine (e is ArgumentException ? e.Message : "bad command: " + line);
			return;
		}
		Engine.Frame ();
		// A scene loaded in that frame gets its first frame too, so that its Start has run.
		if (Time.timeSinceLevelLoad == 0) Engine.Frame ();
	}

	static float Number (string text) { return float.Parse (text, CultureInfo.InvariantCulture); }

	static T Find<T> (string name) where T : Component {
		var found = Engine.Objects ().FirstOrDefault (g => g.activeInHierarchy && g.name == name && g.GetComponent<T> () != null);
		return found != null ? found.GetComponent<T> () : throw new ArgumentException ("no active " + typeof (T).Name + " named " + name);
	}

	/// <summary>An exception in the game's handler is logged, as the engine's event system does.</summary>
	static void Invoke (Action handler) {
		try {
			handler ();
		} catch (Exception e) {
			Debug.LogException (e);
		}
	}

	static void Tap (string name) {
		var button = Find<Button> (name);
		// A button drawn over this one, as a child with its own Button (a lock), takes the tap.
		for (int i = 0; i < button.transform.childCount; i++) {
			var cover = button.transform.GetChild (i).gameObject;
			if (cover.activeInHierarchy && cover.GetComponent<Button> () != null) {
				Console.WriteLine ("the tap lands on " + cover.name);
				button = cover.GetComponent<Button> ();
			}
		}
		Invoke (button.onClick.Invoke);
	}

	static void Show () {
		var scene = SceneManager.GetActiveScene ().name;
		Console.WriteLine ($"scene {scene}, quality {QualitySettings.GetQualityLevel ()}, volume {AudioListener.volume:0.##}, timeScale {Time.timeScale}");
		if (scene == "Game") {
			Console.WriteLine ($"inputs: gaz {VehicleStandardInput.gaz} fren {VehicleStandardInput.fren} brake {VehicleStandardInput.brake} wheel {Steering.wheelAngle:0}");
		}
		foreach (var g in Engine.Objects ().Where (o => o.activeInHierarchy)) {
			var line = g.name + " " + g.transform.position;
			for (var p = g.transform.parent; p != null; p = p.parent) line = "  " + line;
			if (g.transform.localScale.y != 1) line += " scale " + g.transform.localScale;
			var text = g.GetComponent<Text> ();
			if (text != null) line += " \"" + text.text + "\"";
			var button = g.GetComponent<Button> ();
			if (button != null && button.colors.normalColor.b < 1) line += " highlighted";
			var slider = g.GetComponent<Slider> ();
			if (slider != null) line += " value " + slider.value;
			var image = g.GetComponent<Image> ();
			if (image != null && image.fillAmount < 1) line += " fill " + image.fillAmount;
			var raw = g.GetComponent<RawImage> ();
			if (raw != null && raw.texture != null) line += $" texture {raw.texture.width}x{raw.texture.height}";
			Console.WriteLine (line);
		}
	}
}
