// Stand-in for UnityEngine.Object: identity, destruction, Instantiate and the find calls.
using System;
using System.Linq;

namespace UnityEngine {

	public class Object {

		static int nextId = 1;
		readonly int instanceId = nextId++;
		internal bool destroyed;
		string objectName = "";

		public virtual string name {
			get { return objectName; }
			set { objectName = value; }
		}

		static bool IsNull (Object o) {
			return ReferenceEquals (o, null) || o.destroyed;
		}

		public static implicit operator bool (Object o) {
			return !IsNull (o);
		}

		public static bool operator == (Object a, Object b) {
			bool aNull = IsNull (a), bNull = IsNull (b);
			if (aNull || bNull) {
				return aNull && bNull;
			}
			return ReferenceEquals (a, b);
		}

		public static bool operator != (Object a, Object b) {
			return !(a == b);
		}

		public override bool Equals (object other) {
			return other is Object o ? this == o : (other == null && destroyed);
		}

		public override int GetHashCode () {
			return instanceId;
		}

		public override string ToString () {
			return name + " (" + GetType ().FullName + ")";
		}

		public static void Destroy (Object obj) {
			Destroy (obj, 0f);
		}

		public static void Destroy (Object obj, float t) {
			if (IsNull (obj)) {
				return;
			}
			Engine.ScheduleDestroy (obj, t);
		}

		public static void DestroyImmediate (Object obj) {
			if (IsNull (obj)) {
				return;
			}
			Engine.DestroyNow (obj);
		}

		/// <summary>
		/// For a child this marks its root; Unity warns and ignores the call.
		/// </summary>
		public static void DontDestroyOnLoad (Object target) {
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (go) {
				go.transform.root.gameObject.dontDestroyOnLoad = true;
			}
		}

		public static T Instantiate<T> (T original) where T : Object {
			return (T)Engine.Clone (original, null, null, null, true);
		}

		public static T Instantiate<T> (T original, Vector3 position, Quaternion rotation) where T : Object {
			return (T)Engine.Clone (original, position, rotation, null, true);
		}

		public static T Instantiate<T> (T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object {
			return (T)Engine.Clone (original, position, rotation, parent, true);
		}

		public static T FindObjectOfType<T> () where T : Object {
			return (T)FindObjectOfType (typeof (T));
		}

		public static Object FindObjectOfType (Type type) {
			return Engine.FindObjects (type, false).FirstOrDefault ();
		}

		public static T[] FindObjectsOfType<T> () where T : Object {
			return Engine.FindObjects (typeof (T), false).Cast<T> ().ToArray ();
		}
	}
}
