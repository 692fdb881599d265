// Stand-in for Unity's UI and events (UnityEngine.UI, UnityEngine.Events): the widgets' state and
// their events; the host invokes a button's onClick for a tap.
using System.Collections.Generic;

namespace UnityEngine.Events {
	public delegate void UnityAction ();
	public delegate void UnityAction<T0> (T0 arg0);
	public delegate void UnityAction<T0, T1> (T0 arg0, T1 arg1);

	public class UnityEvent {
		readonly List<UnityAction> calls = new ();
		public void AddListener (UnityAction call) { calls.Add (call); }
		public void Invoke () { foreach (var call in calls.ToArray ()) call (); }
	}

	public class UnityEvent<T0> {
		readonly List<UnityAction<T0>> calls = new ();
		public void AddListener (UnityAction<T0> call) { calls.Add (call); }
		public void Invoke (T0 arg0) { foreach (var call in calls.ToArray ()) call (arg0); }
	}

	public class UnityEvent<T0, T1> {
		readonly List<UnityAction<T0, T1>> calls = new ();
		public void AddListener (UnityAction<T0, T1> call) { calls.Add (call); }
		public void Invoke (T0 arg0, T1 arg1) { foreach (var call in calls.ToArray ()) call (arg0, arg1); }
	}
}

namespace UnityEngine.UI {
	using UnityEngine.Events;

	public class Text : Component {
		public string text = "";
	}

	public class Image : Component {
		public Sprite sprite;
		public Color color = Color.white;
		public float fillAmount = 1;
	}

	public class RawImage : Component {
		public Texture texture;
	}

	public class Slider : Component {
		float current;
		public UnityEvent<float> onValueChanged = new ();
		public float value {
			get { return current; }
			// No range is applied. Unity clamps the value to the slider's minValue and maxValue, 0
			// to 1 by default.
			set {
				if (current == value) return;
				current = value;
				onValueChanged.Invoke (value);
			}
		}
	}

	public struct ColorBlock {
		public Color normalColor, highlightedColor;
	}

	public class Button : Component {
		public ColorBlock colors = new ColorBlock { normalColor = Color.white, highlightedColor = Color.white };
		public UnityEvent onClick = new ();
	}
}
