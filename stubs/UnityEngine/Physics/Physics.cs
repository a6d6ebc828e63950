// Stand-in for UnityEngine.Physics: scene queries against the enabled colliders' axis-aligned world bounds.
using System;
using System.Collections.Generic;

namespace UnityEngine {

	public enum QueryTriggerInteraction {
		UseGlobal = 0,
		Ignore = 1,
		Collide = 2
	}

	/// <summary>
	/// Has only normal, distance and collider; Unity's RaycastHit also reports the hit point, which
	/// this stub has no member for.
	/// </summary>
	public struct RaycastHit {

		public Vector3 normal { get; set; }
		public float distance { get; set; }
		public Collider collider { get; internal set; }

		public Rigidbody rigidbody {
			get { return collider != null ? collider.attachedRigidbody : null; }
		}

		public Transform transform {
			get {
				Rigidbody body = rigidbody;
				if (body != null) {
					return body.transform;
				}
				return collider != null ? collider.transform : null;
			}
		}
	}

	public static class Physics {

		public const int IgnoreRaycastLayer = 1 << 2;
		public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;
		public const int AllLayers = ~0;

		// Faces that only touch do not count as overlapping.
		const float Skin = 1e-4f;

		public static Vector3 gravity { get; set; } = new Vector3 (0f, -9.81f, 0f);
		public static bool queriesHitTriggers { get; set; } = true;

		// Raycast

		public static bool Raycast (Vector3 origin, Vector3 direction, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal) {
			RaycastHit hit;
			return Cast (origin, direction, Vector3.zero, maxDistance, layerMask, queryTriggerInteraction, false, out hit);
		}

		public static bool Linecast (Vector3 start, Vector3 end, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal) {
			RaycastHit hit;
			return Linecast (start, end, out hit, layerMask, queryTriggerInteraction);
		}

		public static bool Linecast (Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal) {
			Vector3 d = end - start;
			return Cast (start, d, Vector3.zero, d.magnitude, layerMask, queryTriggerInteraction, false, out hitInfo);
		}

		// Sweeps: a ray against each collider box grown by the swept shape's half extents.

		public static RaycastHit[] SphereCastAll (Vector3 origin, float radius, Vector3 direction, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal) {
			// The sphere is swept as a cube of half extent radius, so near box edges and corners
			// it reports hits that Unity's sphere sweep would miss or reach later.
			return CastAll (origin, direction, new Vector3 (radius, radius, radius), maxDistance, layerMask, queryTriggerInteraction, true);
		}

		public static bool BoxCast (Vector3 center, Vector3 halfExtents, Vector3 direction, Quaternion orientation = default, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal) {
			RaycastHit hit;
			return Cast (center, direction, RotatedExtents (orientation, halfExtents), maxDistance, layerMask, queryTriggerInteraction, false, out hit);
		}

		public static RaycastHit[] BoxCastAll (Vector3 center, Vector3 halfExtents, Vector3 direction, Quaternion orientation = default, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal) {
			return CastAll (center, direction, RotatedExtents (orientation, halfExtents), maxDistance, layerMask, queryTriggerInteraction, true);
		}

		// Overlaps

		public static bool CheckBox (Vector3 center, Vector3 halfExtents, Quaternion orientation = default, int layermask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal) {
			// A turned query box is widened to its enclosing axis-aligned box, so CheckBox,
			// OverlapBox and the box casts can report colliders that Unity's oriented test would
			// not touch.
			return OverlapBoxList (center, RotatedExtents (orientation, halfExtents), layermask, queryTriggerInteraction, true).Count > 0;
		}

		public static Collider[] OverlapBox (Vector3 center, Vector3 halfExtents, Quaternion orientation = default, int layerMask = AllLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal) {
			return OverlapBoxList (center, RotatedExtents (orientation, halfExtents), layerMask, queryTriggerInteraction, false).ToArray ();
		}

		public static bool CheckSphere (Vector3 position, float radius, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal) {
			return OverlapSphereList (position, radius, layerMask, queryTriggerInteraction, true).Count > 0;
		}

		public static Collider[] OverlapSphere (Vector3 position, float radius, int layerMask = AllLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal) {
			return OverlapSphereList (position, radius, layerMask, queryTriggerInteraction, false).ToArray ();
		}

		// The colliders a query may see: enabled, on an active object, in the mask, triggers as asked.
		static List<Collider> Candidates (int layerMask, QueryTriggerInteraction qti) {
			bool triggers = qti == QueryTriggerInteraction.Collide || (qti == QueryTriggerInteraction.UseGlobal && queriesHitTriggers);
			List<Collider> list = new List<Collider> ();
			foreach (Collider c in Object.FindObjectsOfType<Collider> ()) {
				if (c == null || !c.enabled || c.gameObject == null || !c.gameObject.activeInHierarchy) {
					continue;
				}
				if ((layerMask & (1 << c.gameObject.layer)) == 0) {
					continue;
				}
				if (c.isTrigger && !triggers) {
					continue;
				}
				list.Add (c);
			}
			return list;
		}

		static List<Collider> OverlapBoxList (Vector3 center, Vector3 half, int layerMask, QueryTriggerInteraction qti, bool firstOnly) {
			List<Collider> found = new List<Collider> ();
			Vector3 qmin = center - half, qmax = center + half;
			foreach (Collider c in Candidates (layerMask, qti)) {
				Vector3 min, max;
				c.WorldBox (out min, out max);
				if (qmin.x < max.x - Skin && min.x < qmax.x - Skin &&
					qmin.y < max.y - Skin && min.y < qmax.y - Skin &&
					qmin.z < max.z - Skin && min.z < qmax.z - Skin) {
					found.Add (c);
					if (firstOnly) {
						break;
					}
				}
			}
			return found;
		}

		static List<Collider> OverlapSphereList (Vector3 position, float radius, int layerMask, QueryTriggerInteraction qti, bool firstOnly) {
			List<Collider> found = new List<Collider> ();
			foreach (Collider c in Candidates (layerMask, qti)) {
				Vector3 min, max;
				c.WorldBox (out min, out max);
				Vector3 closest = Clamp (position, min, max);
				if ((closest - position).sqrMagnitude < radius * radius) {
					found.Add (c);
					if (firstOnly) {
						break;
					}
				}
			}
			return found;
		}

		static bool Cast (Vector3 origin, Vector3 direction, Vector3 half, float maxDistance, int layerMask, QueryTriggerInteraction qti, bool includeStartInside, out RaycastHit hitInfo) {
			hitInfo = default (RaycastHit);
			bool any = false;
			foreach (RaycastHit hit in Hits (origin, direction, half, maxDistance, layerMask, qti, includeStartInside)) {
				if (!any || hit.distance < hitInfo.distance) {
					hitInfo = hit;
					any = true;
				}
			}
			return any;
		}

		static RaycastHit[] CastAll (Vector3 origin, Vector3 direction, Vector3 half, float maxDistance, int layerMask, QueryTriggerInteraction qti, bool includeStartInside) {
			List<RaycastHit> hits = Hits (origin, direction, half, maxDistance, layerMask, qti, includeStartInside);
			hits.Sort ((a, b) => a.distance.CompareTo (b.distance));
			return hits.ToArray ();
		}

		// Slab test of the ray against each collider box grown by half; a ray that starts inside a
		// box hits it only for the *CastAll sweeps (at distance 0), as in Unity.
		static List<RaycastHit> Hits (Vector3 origin, Vector3 direction, Vector3 half, float maxDistance, int layerMask, QueryTriggerInteraction qti, bool includeStartInside) {
			List<RaycastHit> hits = new List<RaycastHit> ();
			float length = direction.magnitude;
			if (length < 1e-12f || float.IsNaN (length) || maxDistance < 0f) {
				return hits;
			}
			Vector3 dir = direction / length;
			foreach (Collider c in Candidates (layerMask, qti)) {
				Vector3 min, max;
				c.WorldBox (out min, out max);
				min -= half;
				max += half;
				float tEnter = float.NegativeInfinity, tExit = float.PositiveInfinity;
				int axis = -1;
				bool miss = false;
				for (int i = 0; i < 3 && !miss; i++) {
					float o = Axis (origin, i), d = Axis (dir, i), lo = Axis (min, i), hi = Axis (max, i);
					if (Math.Abs (d) < 1e-9f) {
						miss = o < lo - Skin || o > hi + Skin;
						continue;
					}
					float t1 = (lo - o) / d, t2 = (hi - o) / d;
					if (t1 > t2) {
						float s = t1;
						t1 = t2;
						t2 = s;
					}
					if (t1 > tEnter) {
						tEnter = t1;
						axis = i;
					}
					if (t2 < tExit) {
						tExit = t2;
					}
					miss = tEnter > tExit;
				}
				if (miss || tExit < 0f) {
					continue;
				}
				RaycastHit hit = new RaycastHit ();
				hit.collider = c;
				if (tEnter < 0f || axis < 0) {
					if (!includeStartInside) {
						continue;
					}
					hit.distance = 0f;
					hit.normal = -dir;
				} else {
					if (tEnter > maxDistance) {
						continue;
					}
					hit.distance = tEnter;
					Vector3 n = Vector3.zero;
					float sign = Axis (dir, axis) > 0f ? -1f : 1f;
					if (axis == 0) {
						n.x = sign;
					} else if (axis == 1) {
						n.y = sign;
					} else {
						n.z = sign;
					}
					hit.normal = n;
				}
				hits.Add (hit);
			}
			return hits;
		}

		static float Axis (Vector3 v, int i) {
			return i == 0 ? v.x : (i == 1 ? v.y : v.z);
		}

		static Vector3 Clamp (Vector3 p, Vector3 min, Vector3 max) {
			return new Vector3 (Math.Min (Math.Max (p.x, min.x), max.x), Math.Min (Math.Max (p.y, min.y), max.y), Math.Min (Math.Max (p.z, min.z), max.z));
		}

		// Half extents of the axis-aligned box enclosing a box of the given half extents turned by
		// rotation (a zero quaternion, the default argument, counts as identity).
		internal static Vector3 RotatedExtents (Quaternion rotation, Vector3 half) {
			if (rotation.x == 0f && rotation.y == 0f && rotation.z == 0f && (rotation.w == 0f || rotation.w == 1f || rotation.w == -1f)) {
				return new Vector3 (Math.Abs (half.x), Math.Abs (half.y), Math.Abs (half.z));
			}
			Vector3 ax = rotation * new Vector3 (half.x, 0f, 0f);
			Vector3 ay = rotation * new Vector3 (0f, half.y, 0f);
			Vector3 az = rotation * new Vector3 (0f, 0f, half.z);
			return new Vector3 (
				Math.Abs (ax.x) + Math.Abs (ay.x) + Math.Abs (az.x),
				Math.Abs (ax.y) + Math.Abs (ay.y) + Math.Abs (az.y),
				Math.Abs (ax.z) + Math.Abs (ay.z) + Math.Abs (az.z));
		}

		// World axis-aligned box of a local box (center, half extents) on a transform: the center
		// through TransformPoint, the extents scaled by lossyScale and turned by the rotation.
		internal static void WorldBox (Transform t, Vector3 center, Vector3 half, out Vector3 min, out Vector3 max) {
			Vector3 scale = t.lossyScale;
			Vector3 scaled = new Vector3 (Math.Abs (half.x * scale.x), Math.Abs (half.y * scale.y), Math.Abs (half.z * scale.z));
			Vector3 c = t.TransformPoint (center);
			Vector3 e = RotatedExtents (t.rotation, scaled);
			min = c - e;
			max = c + e;
		}
	}
}
