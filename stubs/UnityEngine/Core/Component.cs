// Stand-in for UnityEngine.Component and UnityEngine.Behaviour: the parts attached to a GameObject.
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

		public T[] GetComponents<T> () {
			return owner.GetComponents<T> ();
		}

		public T GetComponentInChildren<T> () {
			return owner.GetComponentInChildren<T> ();
		}

		public T[] GetComponentsInChildren<T> () {
			return owner.GetComponentsInChildren<T> ();
		}

		public T GetComponentInParent<T> () {
			return owner.GetComponentInParent<T> ();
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
