// Stand-in for UnityEngine.Collider and its box, sphere and capsule shapes: values kept, world bounds axis-aligned.
using System;

namespace UnityEngine {

	public class Collider : Component {

		bool isEnabled = true;

		public bool enabled {
			get { return isEnabled; }
			set { isEnabled = value; }
		}

		public bool isTrigger { get; set; }

		public Rigidbody attachedRigidbody {
			get { return gameObject != null ? GetComponentInParent<Rigidbody> () : null; }
		}

		public Vector3 ClosestPointOnBounds (Vector3 position) {
			Vector3 min, max;
			WorldBox (out min, out max);
			return new Vector3 (Math.Min (Math.Max (position.x, min.x), max.x), Math.Min (Math.Max (position.y, min.y), max.y), Math.Min (Math.Max (position.z, min.z), max.z));
		}

		// The shape in the object's own space, as a center and half extents.
		internal virtual void LocalBox (out Vector3 center, out Vector3 half) {
			center = Vector3.zero;
			half = new Vector3 (0.5f, 0.5f, 0.5f);
		}

		internal void WorldBox (out Vector3 min, out Vector3 max) {
			Vector3 center, half;
			LocalBox (out center, out half);
			Physics.WorldBox (transform, center, half, out min, out max);
		}

		internal static Vector3 CapsuleHalf (float radius, float height, int direction) {
			float r = Math.Abs (radius);
			float h = Math.Max (Math.Abs (height) * 0.5f, r);
			return new Vector3 (direction == 0 ? h : r, direction == 1 ? h : r, direction == 2 ? h : r);
		}
	}

	public class BoxCollider : Collider {

		public Vector3 center { get; set; } = Vector3.zero;
		public Vector3 size { get; set; } = Vector3.one;

		internal override void LocalBox (out Vector3 c, out Vector3 half) {
			c = center;
			half = size * 0.5f;
		}
	}

	public class SphereCollider : Collider {

		public Vector3 center { get; set; } = Vector3.zero;
		public float radius { get; set; } = 0.5f;

		internal override void LocalBox (out Vector3 c, out Vector3 half) {
			c = center;
			// WorldBox scales this radius per axis, giving an ellipsoid's box under uneven scale;
			// Unity scales a sphere collider's radius by the largest absolute lossyScale
			// component.
			half = new Vector3 (radius, radius, radius);
		}
	}

	public class CapsuleCollider : Collider {

		public Vector3 center { get; set; } = Vector3.zero;
		public float radius { get; set; } = 0.5f;
		public float height { get; set; } = 2f;
		public int direction { get; set; } = 1;

		internal override void LocalBox (out Vector3 c, out Vector3 half) {
			c = center;
			half = CapsuleHalf (radius, height, direction);
		}
	}

	public enum CollisionFlags {
		None = 0,
		Sides = 1,
		Above = 2,
		Below = 4
	}

	// Move shifts the transform by the motion as given; nothing blocks it.
	public class CharacterController : Collider {

		public Vector3 center { get; set; } = Vector3.zero;
		public float radius { get; set; } = 0.5f;
		public float height { get; set; } = 2f;
		public Vector3 velocity { get; private set; }

		public CollisionFlags Move (Vector3 motion) {
			if (!enabled || gameObject == null || !gameObject.activeInHierarchy) {
				return CollisionFlags.None;
			}
			transform.position += motion;
			velocity = Time.deltaTime > 0f ? motion / Time.deltaTime : Vector3.zero;
			return CollisionFlags.None;
		}

		internal override void LocalBox (out Vector3 c, out Vector3 half) {
			c = center;
			half = CapsuleHalf (radius, height, 1);
		}
	}
}
