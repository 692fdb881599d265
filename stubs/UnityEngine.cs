// Stand-in for the Unity engine's object model (UnityEngine): objects, game objects and their
// hierarchy, components, transforms, Instantiate, and the MonoBehaviour life cycle that the host
// (Engine) drives frame by frame, calling the scripts' methods by reflection as Unity does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		public virtual string name { get; set; }
		internal bool destroyed;

		// A destroyed object equals null, as in Unity.
		public static bool operator == (Object a, Object b) {
			bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
			return aNull || bNull ? aNull && bNull : ReferenceEquals (a, b);
		}
		public static bool operator != (Object a, Object b) { return !(a == b); }
		public static implicit operator bool (Object o) { return o != null; }

		/// <summary>
		/// Destroy acts at once in this stub: the object equals null and drops out of the hierarchy
		/// straight away. In Unity the object stays until the end of the current frame's update
		/// loop.
		/// </summary>
		public static void Destroy (Object obj) {
			if (obj is GameObject g) g.Remove ();
			else if (obj is Component c) c.gameObject.Remove (c);
			else if (obj is not null) obj.destroyed = true;
		}
		public static void DestroyImmediate (Object obj) { Destroy (obj); }

		public static T FindObjectOfType<T> () where T : Component { return Engine.Live<T> ().FirstOrDefault (); }
		public static T[] FindObjectsOfType<T> () where T : Component { return Engine.Live<T> ().ToArray (); }

		/// <summary>
		/// Clones the hierarchy with its components and their field values; references that pointed
		/// inside the original point inside the clone.
		/// </summary>
		public static GameObject Instantiate (GameObject original, Vector3 position, Quaternion rotation) {
			var map = new Dictionary<Object, Object> ();
			var copy = Copy (original, null, map);
			foreach (var pair in map) {
				if (pair.Key is not Component from) continue;
				// Every instance field is copied here, private ones included. Unity's Instantiate
				// copies only serialized fields, so a private field that isn't serialized would
				// start at its default in Unity but keep its value here.
				for (var t = from.GetType (); t != typeof (Component) && t != typeof (MonoBehaviour); t = t.BaseType)
					foreach (var f in t.GetFields (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						f.SetValue (pair.Value, Map (f.GetValue (from), map));
			}
			copy.name = original.name + "(Clone)";
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			if (copy.activeInHierarchy) Engine.Activate (copy, true);
			return copy;
		}

		static GameObject Copy (GameObject g, GameObject parent, Dictionary<Object, Object> map) {
			var c = new GameObject (g.name) { tag = g.tag, layer = g.layer, active = g.active };
			if (parent != null) c.Reparent (parent);
			if (g.transform is RectTransform) c.AddComponent<RectTransform> ();
			map[g] = c;
			map[g.transform] = c.transform;
			foreach (var comp in g.components.Skip (1)) {
				var n = (Component)Activator.CreateInstance (comp.GetType ());
				n.gameObject = c;
				c.components.Add (n);
				map[comp] = n;
			}
			foreach (var child in g.children) Copy (child, c, map);
			return c;
		}

		static object Map (object value, Dictionary<Object, Object> map) {
			if (value is Object o && map.TryGetValue (o, out var mapped)) return mapped;
			// Only a single Object and an Object[] are remapped into the clone. A List of objects
			// keeps pointing at the original's members here, while Unity also remaps references
			// held in serialized lists.
			if (value is not Object[] array) return value;
			var copy = (Object[])array.Clone ();
			for (int i = 0; i < copy.Length; i++)
				if (copy[i] is not null && map.TryGetValue (copy[i], out var item)) copy[i] = item;
			return copy;
		}
	}

	public sealed class GameObject : Object {
		public string tag = "Untagged";
		public int layer;
		internal bool active = true, prefab;
		internal GameObject up;
		internal readonly List<GameObject> children = new ();
		internal readonly List<Component> components = new ();

		public GameObject (string name = "New Game Object") {
			this.name = name;
			components.Add (new Transform { gameObject = this });
			Engine.roots.Add (this);
		}

		public Transform transform { get { return (Transform)components[0]; } }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && !destroyed && !prefab && (up == null || up.activeInHierarchy); } }

		public void SetActive (bool value) {
			bool was = activeInHierarchy;
			active = value;
			if (was != activeInHierarchy) Engine.Activate (this, !was);
		}

		public T GetComponent<T> () { return components.OfType<T> ().FirstOrDefault (); }
		public T AddComponent<T> () where T : Component { return (T)AddComponent (typeof (T)); }

		public Component AddComponent (Type type) {
			foreach (RequireComponent r in type.GetCustomAttributes (typeof (RequireComponent), true))
				if (!components.Any (r.type.IsInstanceOfType)) AddComponent (r.type);
			var c = (Component)Activator.CreateInstance (type);
			c.gameObject = this;
			if (c is RectTransform rect) {
				// A RectTransform takes the place of the plain Transform.
				rect.localPosition = transform.localPosition;
				rect.localRotation = transform.localRotation;
				rect.localScale = transform.localScale;
				components[0] = rect;
				return rect;
			}
			components.Add (c);
			if (activeInHierarchy && !Engine.loading) Engine.Enable (c);
			return c;
		}

		/// <summary>
		/// A tag that no object carries gives null here. Unity throws when the tag is not defined
		/// in the tag manager.
		/// </summary>
		public static GameObject FindGameObjectWithTag (string tag) {
			return Engine.Objects ().FirstOrDefault (g => g.activeInHierarchy && g.tag == tag);
		}

		internal void Reparent (GameObject parent) {
			if (up != null) up.children.Remove (this); else Engine.roots.Remove (this);
			up = parent;
			if (parent != null) parent.children.Add (this); else Engine.roots.Add (this);
		}

		internal void Remove () {
			if (destroyed) return;
			if (activeInHierarchy) Engine.Activate (this, false);
			if (up != null) up.children.Remove (this); else Engine.roots.Remove (this);
			MarkDestroyed (this);
		}

		static void MarkDestroyed (GameObject g) {
			g.destroyed = true;
			g.components.ForEach (c => c.destroyed = true);
			g.children.ForEach (MarkDestroyed);
		}

		internal void Remove (Component c) {
			if (activeInHierarchy) Engine.Call (c, "OnDisable");
			c.destroyed = true;
			components.Remove (c);
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public T GetComponent<T> () { return gameObject.GetComponent<T> (); }
	}

	public class Transform : Component {
		public Vector3 localPosition, localScale = Vector3.one;
		public Quaternion localRotation = Quaternion.identity;

		public Transform parent { get { return gameObject.up?.transform; } }
		public Transform root { get { return parent == null ? this : parent.root; } }
		public int childCount { get { return gameObject.children.Count; } }
		public Transform GetChild (int index) { return gameObject.children[index].transform; }

		// Scale is left out of the world position: nothing here scales a parent of a placed object.
		public Vector3 position {
			get { return parent == null ? localPosition : parent.position + parent.rotation * localPosition; }
			set { localPosition = parent == null ? value : Quaternion.Inverse (parent.rotation) * (value - parent.position); }
		}
		public Quaternion rotation {
			get { return parent == null ? localRotation : parent.rotation * localRotation; }
			set { localRotation = parent == null ? value : Quaternion.Inverse (parent.rotation) * value; }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler (value); } }

		public void Rotate (Vector3 eulers) { localRotation = localRotation * Quaternion.Euler (eulers); }
		public Vector3 TransformDirection (Vector3 direction) { return rotation * direction; }

		public void SetParent (Transform parent, bool worldPositionStays = true) {
			Vector3 p = position;
			Quaternion r = rotation;
			gameObject.Reparent (parent?.gameObject);
			if (worldPositionStays) {
				position = p;
				rotation = r;
			}
		}
	}

	public class RectTransform : Transform {
		public Vector2 sizeDelta;
		public Vector2 anchoredPosition {
			get { return localPosition; }
			set { localPosition = new Vector3 (value.x, value.y, localPosition.z); }
		}
	}

	public class MonoBehaviour : Component {
		internal bool awoken, started;
		/// <summary>
		/// Unity's StartCoroutine returns a Coroutine that StopCoroutine can take. This stub
		/// returns nothing, so a started routine here ends only when it finishes or its owner is
		/// destroyed or deactivated.
		/// </summary>
		public void StartCoroutine (IEnumerator routine) { Engine.StartCoroutine (this, routine); }
		public static void print (object message) { Debug.Log (message); }
	}

	public class WaitForSeconds {
		internal readonly float seconds;
		public WaitForSeconds (float seconds) { this.seconds = seconds; }
	}
	public class WaitForEndOfFrame { }

	[AttributeUsage (AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute {
		public readonly Type type;
		/// <summary>
		/// Unity's attribute takes up to three types per use. This stub takes a single one, so each
		/// required type needs its own attribute.
		/// </summary>
		public RequireComponent (Type type) { this.type = type; }
	}
	public class HeaderAttribute : Attribute { public HeaderAttribute (string header) { } }
	public class SpaceAttribute : Attribute { public SpaceAttribute (float height) { } }
	public class HideInInspector : Attribute { }
	public class ContextMenu : Attribute { public ContextMenu (string itemName) { } }

	/// <summary>
	/// The host's side of the engine: the loaded scene's objects, the life cycle, coroutines,
	/// contacts reported by the host, and the frame loop.
	/// </summary>
	public static class Engine {
		public static float fixedStep = 0.02f;
		internal static readonly List<GameObject> roots = new ();
		internal static bool loading;
		static readonly List<Routine> routines = new ();
		static readonly List<Contact> contacts = new ();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new ();

		class Routine { public MonoBehaviour owner; public IEnumerator body; public double until; public int frame; }
		class Contact { public GameObject other; public Vector3 at; }

		/// <summary>The loaded scene's objects in hierarchy order.</summary>
		public static IEnumerable<GameObject> Objects () { return roots.ToArray ().SelectMany (Tree); }
		static IEnumerable<GameObject> Tree (GameObject g) { return g.children.ToArray ().SelectMany (Tree).Prepend (g); }
		internal static IEnumerable<T> Live<T> () { return Objects ().Where (g => g.activeInHierarchy).SelectMany (g => g.components.OfType<T> ()); }

		/// <summary>Takes a built object out of the scene, as a prefab asset that Instantiate copies.</summary>
		public static void Prefab (GameObject g) {
			roots.Remove (g);
			g.prefab = true;
		}

		internal static void Call (Component c, string name, params object[] args) {
			if (c is not MonoBehaviour || c.destroyed) return;
			var key = (c.GetType (), name);
			if (!methods.TryGetValue (key, out var m))
				methods[key] = m = key.Item1.GetMethod (name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			try {
				m?.Invoke (c, m.GetParameters ().Length == 0 ? null : args);
			} catch (TargetInvocationException e) {
				Debug.LogException (e.InnerException);
			}
		}

		internal static void Enable (Component c) {
			if (c is MonoBehaviour b && !b.awoken) {
				b.awoken = true;
				Call (c, "Awake");
			}
			if (c.gameObject.activeInHierarchy) Call (c, "OnEnable");
		}

		/// <summary>Awake (once) and OnEnable, or OnDisable, for the components g's activation turns on or off.</summary>
		internal static void Activate (GameObject g, bool on) {
			if (loading) return;
			foreach (var c in g.components.ToArray ()) {
				if (on) Enable (c); else Call (c, "OnDisable");
			}
			foreach (var child in g.children.ToArray ())
				if (child.active) Activate (child, on);
		}

		internal static void StartCoroutine (MonoBehaviour owner, IEnumerator body) {
			var r = new Routine { owner = owner, body = body };
			if (Step (r)) routines.Add (r);
		}

		static bool Step (Routine r) {
			try {
				if (!r.body.MoveNext ()) return false;
			} catch (Exception e) {
				Debug.LogException (e);
				return false;
			}
			r.frame = Time.frameCount;
			if (r.body.Current is WaitForSeconds w) r.until = Time.now + w.seconds;
			return true;
		}

		static bool Ready (Routine r) {
			if (r.frame == Time.frameCount) return false;
			if (r.body.Current is WaitForSeconds) return Time.now >= r.until - 1e-5;
			if (r.body.Current is AsyncOperation op) return op.isDone;
			// A WaitForEndOfFrame, like any other yielded value, resumes on the next frame here.
			// In Unity it resumes at the end of the same frame.
			return true;
		}

		static bool Alive (MonoBehaviour b) { return !b.destroyed && b.gameObject.activeInHierarchy; }

		/// <summary>Runs one frame of fixed length: Start, FixedUpdate, trigger stays, Update, coroutines, tweens.</summary>
		public static void Frame () {
			Time.frameCount++;
			Time.deltaTime = fixedStep * Time.timeScale;
			Time.now += Time.deltaTime;
			Time.sinceLoad += Time.deltaTime;
			var live = Live<MonoBehaviour> ().ToArray ();
			foreach (var b in live) {
				if (b.started || !Alive (b)) continue;
				b.started = true;
				Call (b, "Start");
			}
			foreach (var b in live) if (Alive (b)) Call (b, "FixedUpdate");
			foreach (var c in contacts.ToArray ()) {
				if (!c.other.activeInHierarchy) contacts.Remove (c);
				// A trigger that the game moves away from the car is left.
				else if ((c.other.transform.position - c.at).magnitude > 0.01f) Leave (c.other);
				else foreach (var x in c.other.components.ToArray ()) Call (x, "OnTriggerStay", PlayerCollider ());
			}
			foreach (var b in live) if (Alive (b)) Call (b, "Update");
			foreach (var r in routines.ToArray ()) {
				if (!Alive (r.owner)) routines.Remove (r);
				else if (Ready (r) && !Step (r)) routines.Remove (r);
			}
			LeanTween.Update ();
			SceneManagement.SceneManager.EndFrame ();
		}

		static Collider PlayerCollider () { return GameObject.FindGameObjectWithTag ("Player")?.GetComponent<Collider> (); }

		/// <summary>
		/// The player's car meets other: a trigger gets OnTriggerEnter and then OnTriggerStay each
		/// frame; a solid collider gives OnCollisionEnter to both sides. False when either has no collider.
		/// </summary>
		public static bool Touch (GameObject other) {
			var player = PlayerCollider ();
			var col = other.GetComponent<Collider> ();
			if (player == null || col == null) return false;
			if (col.isTrigger) {
				if (contacts.Exists (c => c.other == other)) return true;
				contacts.Add (new Contact { other = other, at = other.transform.position });
				foreach (var c in other.components.ToArray ()) Call (c, "OnTriggerEnter", player);
				return true;
			}
			foreach (var c in other.components.ToArray ()) Call (c, "OnCollisionEnter", new Collision { gameObject = player.gameObject });
			foreach (var c in player.gameObject.components.ToArray ()) Call (c, "OnCollisionEnter", new Collision { gameObject = other });
			return true;
		}

		public static bool Leave (GameObject other) {
			var contact = contacts.Find (c => c.other == other);
			if (contact == null) return false;
			contacts.Remove (contact);
			foreach (var c in other.components.ToArray ()) Call (c, "OnTriggerExit", PlayerCollider ());
			return true;
		}

		internal static void Load (Action build) {
			foreach (var g in roots.ToArray ()) g.Remove ();
			routines.Clear ();
			contacts.Clear ();
			loading = true;
			build ();
			loading = false;
			Time.sinceLoad = 0;
			foreach (var g in roots.ToArray ()) if (g.active) Activate (g, true);
		}
	}
}
