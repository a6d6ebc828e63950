// Stand-in for UnityEngine.GameObject: name, tag, layer, active flag, components and a Transform.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {

	public sealed class GameObject : Object {

		internal readonly List<Component> components = new List<Component> ();
		internal bool dontDestroyOnLoad;
		bool active = true;

		/// <summary>
		/// Any string can be set as a tag here, while Unity throws when given a tag that is not
		/// defined in its tag manager.
		/// </summary>
		public string tag { get; set; } = "Untagged";
		public int layer { get; set; }

		public GameObject () : this ("New Game Object") {
		}

		public GameObject (string name) {
			this.name = name;
			Transform t = new Transform ();
			t.Attach (this);
			components.Add (t);
			Engine.Register (this);
		}

		public Transform transform {
			get { return (Transform)components [0]; }
		}

		public GameObject gameObject {
			get { return this; }
		}

		public bool activeSelf {
			get { return active; }
		}

		public bool activeInHierarchy {
			get {
				if (destroyed) {
					return false;
				}
				Transform p = transform.parent;
				return active && (p == null || p.gameObject.activeInHierarchy);
			}
		}

		public void SetActive (bool value) {
			if (value == active || destroyed) {
				return;
			}
			bool wasActive = activeInHierarchy;
			active = value;
			Engine.ActiveChanged (this, wasActive, activeInHierarchy);
		}

		public bool CompareTag (string tag) {
			return this.tag == tag;
		}

		public T AddComponent<T> () where T : Component {
			return (T)AddComponent (typeof (T));
		}

		public Component AddComponent (Type componentType) {
			if (typeof (Transform).IsAssignableFrom (componentType)) {
				Transform replacement = (Transform)Activator.CreateInstance (componentType, true);
				transform.MoveTo (replacement);
				components [0] = replacement;
				return replacement;
			}
			Component c = (Component)Activator.CreateInstance (componentType, true);
			c.Attach (this);
			components.Add (c);
			Engine.ComponentAdded (c);
			return c;
		}

		public T GetComponent<T> () {
			return (T)(object)GetComponent (typeof (T));
		}

		public Component GetComponent (Type type) {
			foreach (Component c in components) {
				if (!c.destroyed && type.IsInstanceOfType (c)) {
					return c;
				}
			}
			return null;
		}

		public T[] GetComponents<T> () {
			return components.Where (c => !c.destroyed && c is T).Cast<T> ().ToArray ();
		}

		public T GetComponentInChildren<T> () {
			return GetComponentInChildren<T> (false);
		}

		public T GetComponentInChildren<T> (bool includeInactive) {
			return GetComponentsInChildren<T> (includeInactive).FirstOrDefault ();
		}

		public T[] GetComponentsInChildren<T> () {
			return GetComponentsInChildren<T> (false);
		}

		public T[] GetComponentsInChildren<T> (bool includeInactive) {
			return Hierarchy (includeInactive).SelectMany (g => g.GetComponents<T> ()).ToArray ();
		}

		public T GetComponentInParent<T> () {
			for (Transform t = transform; t != null; t = t.parent) {
				if (t.gameObject.activeInHierarchy) {
					T c = t.gameObject.GetComponent<T> ();
					if (c != null && !(c is Object o && !o)) {
						return c;
					}
				}
			}
			return default (T);
		}

		// This object and its descendants, depth first; inactive ones only when asked for.
		internal IEnumerable<GameObject> Hierarchy (bool includeInactive) {
			if (!includeInactive && !activeInHierarchy) {
				yield break;
			}
			yield return this;
			foreach (Transform child in transform.children.ToArray ()) {
				foreach (GameObject g in child.gameObject.Hierarchy (includeInactive)) {
					yield return g;
				}
			}
		}

		public static GameObject Find (string name) {
			if (name.Contains ("/")) {
				string[] parts = name.TrimStart ('/').Split ('/');
				foreach (GameObject root in Engine.Objects.Where (g => g.transform.parent == null && g.name == parts [0] && g.activeInHierarchy)) {
					Transform t = root.transform.Find (string.Join ("/", parts.Skip (1)));
					if (parts.Length == 1) {
						return root;
					}
					if (t != null && t.gameObject.activeInHierarchy) {
						return t.gameObject;
					}
				}
				return null;
			}
			return Engine.Objects.FirstOrDefault (g => g.name == name && g.activeInHierarchy);
		}

		public static GameObject FindWithTag (string tag) {
			return FindGameObjectWithTag (tag);
		}

		/// <summary>
		/// A tag that is not defined gives null in this stub, unlike Unity, which throws.
		/// </summary>
		public static GameObject FindGameObjectWithTag (string tag) {
			return Engine.Objects.FirstOrDefault (g => g.tag == tag && g.activeInHierarchy);
		}

		/// <summary>
		/// A tag that is not defined gives an empty array here, where Unity throws.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag (string tag) {
			return Engine.Objects.Where (g => g.tag == tag && g.activeInHierarchy).ToArray ();
		}
	}
}
