// Stand-in for UnityEngine.Component and UnityEngine.Behaviour: the parts attached to a GameObject.
using System;
using System.Collections.Generic;

namespace UnityEngine {

	public class Component : Object {

		GameObject owner;

		internal virtual void Attach (GameObject go) {
			owner = go;
		}

		public GameObject gameObject {
			get { return owner; }
		}

		public Transform transform {
			get { return owner?.transform; }
		}

		public override string name {
			get { return owner != null ? owner.name : base.name; }
			set {
				if (owner != null) {
					owner.name = value;
				} else {
					base.name = value;
				}
			}
		}

		public string tag {
			get { return owner.tag; }
			set { owner.tag = value; }
		}

		public bool CompareTag (string tag) {
			return owner.CompareTag (tag);
		}

		public T GetComponent<T> () {
			return owner.GetComponent<T> ();
		}

		public Component GetComponent (Type type) {
			return owner.GetComponent (type);
		}

		public Component GetComponent (string type) {
			return owner.GetComponent (type);
		}

		public T[] GetComponents<T> () {
			return owner.GetComponents<T> ();
		}

		public void GetComponents<T> (List<T> results) {
			owner.GetComponents (results);
		}

		public Component[] GetComponents (Type type) {
			return owner.GetComponents (type);
		}

		public T GetComponentInChildren<T> () {
			return owner.GetComponentInChildren<T> ();
		}

		public T GetComponentInChildren<T> (bool includeInactive) {
			return owner.GetComponentInChildren<T> (includeInactive);
		}

		public T[] GetComponentsInChildren<T> () {
			return owner.GetComponentsInChildren<T> ();
		}

		public T[] GetComponentsInChildren<T> (bool includeInactive) {
			return owner.GetComponentsInChildren<T> (includeInactive);
		}

		public void GetComponentsInChildren<T> (bool includeInactive, List<T> results) {
			owner.GetComponentsInChildren (includeInactive, results);
		}

		public T GetComponentInParent<T> () {
			return owner.GetComponentInParent<T> ();
		}

		public T[] GetComponentsInParent<T> (bool includeInactive = false) {
			return owner.GetComponentsInParent<T> (includeInactive);
		}

		public void SendMessage (string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) {
			owner.SendMessage (methodName, value, options);
		}

		public void BroadcastMessage (string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) {
			owner.BroadcastMessage (methodName, value, options);
		}
	}

	public class Behaviour : Component {

		bool isEnabled = true;

		public bool enabled {
			get { return isEnabled; }
			set {
				if (value == isEnabled) {
					return;
				}
				isEnabled = value;
				Engine.EnabledChanged (this);
			}
		}

		public bool isActiveAndEnabled {
			get { return isEnabled && gameObject != null && gameObject.activeInHierarchy; }
		}
	}
}
