// Stand-in for UnityEngine.Transform: the position, rotation, scale and hierarchy of a GameObject.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {

	public class Transform : Component, IEnumerable {

		internal readonly List<Transform> children = new List<Transform> ();
		Transform parentTransform;

		public Vector3 localPosition { get; set; }
		public Quaternion localRotation { get; set; } = Quaternion.identity;
		public Vector3 localScale { get; set; } = Vector3.one;
		public bool hasChanged { get; set; }

		internal void MoveTo (Transform replacement) {
			replacement.Attach (gameObject);
			replacement.localPosition = localPosition;
			replacement.localRotation = localRotation;
			replacement.localScale = localScale;
			replacement.parentTransform = parentTransform;
			if (parentTransform != null) {
				parentTransform.children [parentTransform.children.IndexOf (this)] = replacement;
			}
			foreach (Transform child in children) {
				child.parentTransform = replacement;
				replacement.children.Add (child);
			}
			children.Clear ();
			destroyed = true;
		}

		public Transform parent {
			get { return parentTransform; }
			set { SetParent (value, true); }
		}

		public Transform root {
			get { return parentTransform == null ? this : parentTransform.root; }
		}

		public int childCount {
			get { return children.Count; }
		}

		public Transform GetChild (int index) {
			return children [index];
		}

		public IEnumerator GetEnumerator () {
			return children.ToArray ().GetEnumerator ();
		}

		public void SetParent (Transform p) {
			SetParent (p, true);
		}

		public void SetParent (Transform p, bool worldPositionStays) {
			if (p == parentTransform) {
				return;
			}
			Vector3 pos = position;
			Quaternion rot = rotation;
			Vector3 scale = lossyScale;
			bool wasActive = gameObject.activeInHierarchy;
			parentTransform?.children.Remove (this);
			parentTransform = p;
			p?.children.Add (this);
			if (worldPositionStays) {
				position = pos;
				rotation = rot;
				Vector3 ps = p == null ? Vector3.one : p.lossyScale;
				localScale = new Vector3 (Div (scale.x, ps.x), Div (scale.y, ps.y), Div (scale.z, ps.z));
			}
			Engine.ActiveChanged (gameObject, wasActive, gameObject.activeInHierarchy);
		}

		static float Div (float a, float b) {
			return b == 0f ? a : a / b;
		}

		// Parents without moving and without activation messages (used while cloning).
		internal void SetParentSilently (Transform p) {
			parentTransform?.children.Remove (this);
			parentTransform = p;
			p?.children.Add (this);
		}

		public void DetachChildren () {
			foreach (Transform child in children.ToArray ()) {
				child.SetParent (null);
			}
		}

		public int GetSiblingIndex () {
			return parentTransform == null ? 0 : parentTransform.children.IndexOf (this);
		}

		public void SetSiblingIndex (int index) {
			if (parentTransform != null) {
				parentTransform.children.Remove (this);
				parentTransform.children.Insert (Mathf.Clamp (index, 0, parentTransform.children.Count), this);
			}
		}

		public void SetAsFirstSibling () {
			SetSiblingIndex (0);
		}

		public void SetAsLastSibling () {
			SetSiblingIndex (int.MaxValue);
		}

		public bool IsChildOf (Transform p) {
			for (Transform t = this; t != null; t = t.parentTransform) {
				if (t == p) {
					return true;
				}
			}
			return false;
		}

		public Transform Find (string n) {
			Transform t = this;
			foreach (string part in n.Split ('/')) {
				Transform next = null;
				foreach (Transform child in t.children) {
					if (child.name == part) {
						next = child;
						break;
					}
				}
				if (next == null) {
					return null;
				}
				t = next;
			}
			return t;
		}

		public Transform FindChild (string n) {
			return Find (n);
		}

		public Vector3 position {
			get { return parentTransform == null ? localPosition : parentTransform.TransformPoint (localPosition); }
			set { localPosition = parentTransform == null ? value : parentTransform.InverseTransformPoint (value); }
		}

		public Quaternion rotation {
			get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
			set { localRotation = parentTransform == null ? value : Quaternion.Inverse (parentTransform.rotation) * value; }
		}

		public Vector3 lossyScale {
			get { return parentTransform == null ? localScale : Vector3.Scale (parentTransform.lossyScale, localScale); }
		}

		public Vector3 eulerAngles {
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler (value); }
		}

		public Vector3 localEulerAngles {
			get { return localRotation.eulerAngles; }
			set { localRotation = Quaternion.Euler (value); }
		}

		public Vector3 forward {
			get { return rotation * Vector3.forward; }
			set { rotation = Quaternion.LookRotation (value); }
		}

		public Vector3 right {
			get { return rotation * Vector3.right; }
			set { rotation = Quaternion.FromToRotation (Vector3.right, value); }
		}

		public Vector3 up {
			get { return rotation * Vector3.up; }
			set { rotation = Quaternion.FromToRotation (Vector3.up, value); }
		}

		public Matrix4x4 localToWorldMatrix {
			get { return Matrix4x4.TRS (position, rotation, lossyScale); }
		}

		public Matrix4x4 worldToLocalMatrix {
			get { return localToWorldMatrix.inverse; }
		}

		public Vector3 TransformPoint (Vector3 p) {
			return position + rotation * Vector3.Scale (lossyScale, p);
		}

		public Vector3 TransformPoint (float x, float y, float z) {
			return TransformPoint (new Vector3 (x, y, z));
		}

		public Vector3 InverseTransformPoint (Vector3 p) {
			Vector3 s = lossyScale;
			Vector3 v = Quaternion.Inverse (rotation) * (p - position);
			return new Vector3 (Div (v.x, s.x), Div (v.y, s.y), Div (v.z, s.z));
		}

		public Vector3 TransformDirection (Vector3 d) {
			return rotation * d;
		}

		public Vector3 TransformDirection (float x, float y, float z) {
			return TransformDirection (new Vector3 (x, y, z));
		}

		public Vector3 InverseTransformDirection (Vector3 d) {
			return Quaternion.Inverse (rotation) * d;
		}

		public Vector3 TransformVector (Vector3 v) {
			return rotation * Vector3.Scale (lossyScale, v);
		}

		public void SetPositionAndRotation (Vector3 p, Quaternion r) {
			position = p;
			rotation = r;
		}

		public void Translate (Vector3 translation) {
			Translate (translation, Space.Self);
		}

		public void Translate (Vector3 translation, Space relativeTo) {
			position += relativeTo == Space.Self ? TransformDirection (translation) : translation;
		}

		public void Translate (float x, float y, float z) {
			Translate (new Vector3 (x, y, z), Space.Self);
		}

		public void Translate (float x, float y, float z, Space relativeTo) {
			Translate (new Vector3 (x, y, z), relativeTo);
		}

		public void Translate (Vector3 translation, Transform relativeTo) {
			position += relativeTo == null ? translation : relativeTo.TransformDirection (translation);
		}

		public void Rotate (Vector3 eulers) {
			Rotate (eulers, Space.Self);
		}

		public void Rotate (Vector3 eulers, Space relativeTo) {
			Quaternion q = Quaternion.Euler (eulers);
			if (relativeTo == Space.Self) {
				localRotation = localRotation * q;
			} else {
				rotation = q * rotation;
			}
		}

		public void Rotate (float x, float y, float z) {
			Rotate (new Vector3 (x, y, z), Space.Self);
		}

		public void Rotate (float x, float y, float z, Space relativeTo) {
			Rotate (new Vector3 (x, y, z), relativeTo);
		}

		public void Rotate (Vector3 axis, float angle) {
			Rotate (axis, angle, Space.Self);
		}

		public void Rotate (Vector3 axis, float angle, Space relativeTo) {
			Quaternion q = Quaternion.AngleAxis (angle, axis);
			if (relativeTo == Space.Self) {
				localRotation = localRotation * q;
			} else {
				rotation = q * rotation;
			}
		}

		public void RotateAround (Vector3 point, Vector3 axis, float angle) {
			Quaternion q = Quaternion.AngleAxis (angle, axis);
			position = point + q * (position - point);
			rotation = q * rotation;
		}

		public void LookAt (Transform target) {
			LookAt (target.position, Vector3.up);
		}

		public void LookAt (Transform target, Vector3 worldUp) {
			LookAt (target.position, worldUp);
		}

		public void LookAt (Vector3 worldPosition) {
			LookAt (worldPosition, Vector3.up);
		}

		public void LookAt (Vector3 worldPosition, Vector3 worldUp) {
			Vector3 dir = worldPosition - position;
			if (dir != Vector3.zero) {
				rotation = Quaternion.LookRotation (dir, worldUp);
			}
		}
	}

	public enum Space {
		World = 0,
		Self = 1
	}
}
