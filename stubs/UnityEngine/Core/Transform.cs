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
			// Enumerates a copy of the children taken when the loop starts, so children added,
			// removed or reordered inside a foreach are not seen. Unity's enumerator instead reads
			// the live child list by index on each step.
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

		public Vector3 position {
			get { return parentTransform == null ? localPosition : parentTransform.TransformPoint (localPosition); }
			set { localPosition = parentTransform == null ? value : parentTransform.InverseTransformPoint (value); }
		}

		public Quaternion rotation {
			get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
			set { localRotation = parentTransform == null ? value : Quaternion.Inverse (parentTransform.rotation) * value; }
		}

		/// <summary>
		/// The scales up the chain are multiplied axis by axis, ignoring rotation. Unity takes
		/// lossyScale from the world matrix, so the two differ under a rotated, unevenly scaled
		/// parent. TransformPoint, InverseTransformPoint, localToWorldMatrix and the scale kept by
		/// SetParent differ with it.
		/// </summary>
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

		public Vector3 TransformPoint (Vector3 p) {
			return position + rotation * Vector3.Scale (lossyScale, p);
		}

		public Vector3 InverseTransformPoint (Vector3 p) {
			Vector3 s = lossyScale;
			Vector3 v = Quaternion.Inverse (rotation) * (p - position);
			return new Vector3 (Div (v.x, s.x), Div (v.y, s.y), Div (v.z, s.z));
		}

		public Vector3 TransformDirection (Vector3 d) {
			return rotation * d;
		}

		public void Translate (Vector3 translation) {
			Translate (translation, Space.Self);
		}

		public void Translate (Vector3 translation, Space relativeTo) {
			position += relativeTo == Space.Self ? TransformDirection (translation) : translation;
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
	}

	public enum Space {
		World = 0,
		Self = 1
	}
}
