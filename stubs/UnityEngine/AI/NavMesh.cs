// Stand-in for UnityEngine.AI's nav mesh queries and build calls: every point is on the mesh and every build finishes at once.
using System.Collections.Generic;

namespace UnityEngine.AI {

	public static class NavMesh {

		public const int AllAreas = -1;

		internal static readonly HashSet<int> instances = new HashSet<int> ();
		static int nextInstance = 1;

		public static bool SamplePosition (Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask) {
			hit = new NavMeshHit { position = sourcePosition, hit = true, distance = 0f, mask = 1 };
			return true;
		}

		public static bool CalculatePath (Vector3 sourcePosition, Vector3 targetPosition, int areaMask, NavMeshPath path) {
			path.corners = new[] { sourcePosition, targetPosition };
			path.status = NavMeshPathStatus.PathComplete;
			return true;
		}

		public static NavMeshDataInstance AddNavMeshData (NavMeshData navMeshData) {
			return AddNavMeshData (navMeshData, Vector3.zero, Quaternion.identity);
		}

		public static NavMeshDataInstance AddNavMeshData (NavMeshData navMeshData, Vector3 position, Quaternion rotation) {
			if (navMeshData == null) {
				return new NavMeshDataInstance ();
			}
			lock (instances) {
				int id = nextInstance++;
				instances.Add (id);
				return new NavMeshDataInstance (id);
			}
		}

		public static void RemoveNavMeshData (NavMeshDataInstance handle) {
			lock (instances) {
				instances.Remove (handle.id);
			}
		}

		public static void RemoveAllNavMeshData () {
			lock (instances) {
				instances.Clear ();
			}
		}

		public static NavMeshBuildSettings GetSettingsByID (int agentTypeID) {
			return new NavMeshBuildSettings { agentTypeID = agentTypeID, agentRadius = 0.5f, agentHeight = 2f, agentSlope = 45f, agentClimb = 0.75f };
		}
	}

	public struct NavMeshHit {
		public Vector3 position { get; set; }
		public Vector3 normal { get; set; }
		public float distance { get; set; }
		public int mask { get; set; }
		public bool hit { get; set; }
	}

	public enum NavMeshPathStatus { PathComplete, PathPartial, PathInvalid }

	public sealed class NavMeshPath {

		public Vector3[] corners { get; internal set; } = new Vector3[0];

		public NavMeshPathStatus status { get; internal set; } = NavMeshPathStatus.PathInvalid;

		public void ClearCorners () {
			corners = new Vector3[0];
			status = NavMeshPathStatus.PathInvalid;
		}
	}

	public sealed class NavMeshData : Object {

		public NavMeshData () {
		}

		public NavMeshData (int agentTypeID) {
		}

		public Bounds sourceBounds { get; internal set; }
		public Vector3 position { get; set; }
		public Quaternion rotation { get; set; } = Quaternion.identity;
	}

	public struct NavMeshDataInstance {

		internal readonly int id;

		internal NavMeshDataInstance (int id) {
			this.id = id;
		}

		public bool valid {
			get { lock (NavMesh.instances) { return id != 0 && NavMesh.instances.Contains (id); } }
		}

		public void Remove () {
			NavMesh.RemoveNavMeshData (this);
		}
	}

	public static class NavMeshBuilder {

		public static void CollectSources (Bounds includedWorldBounds, int includedLayerMask, NavMeshCollectGeometry geometry, int defaultArea, List<NavMeshBuildMarkup> markups, List<NavMeshBuildSource> results) {
			results.Clear ();
		}

		public static void CollectSources (Transform root, int includedLayerMask, NavMeshCollectGeometry geometry, int defaultArea, List<NavMeshBuildMarkup> markups, List<NavMeshBuildSource> results) {
			results.Clear ();
		}

		public static NavMeshData BuildNavMeshData (NavMeshBuildSettings buildSettings, List<NavMeshBuildSource> sources, Bounds localBounds, Vector3 position, Quaternion rotation) {
			return new NavMeshData (buildSettings.agentTypeID) { sourceBounds = localBounds, position = position, rotation = rotation };
		}

		public static bool UpdateNavMeshData (NavMeshData data, NavMeshBuildSettings buildSettings, List<NavMeshBuildSource> sources, Bounds localBounds) {
			data.sourceBounds = localBounds;
			return true;
		}

		public static AsyncOperation UpdateNavMeshDataAsync (NavMeshData data, NavMeshBuildSettings buildSettings, List<NavMeshBuildSource> sources, Bounds localBounds) {
			UpdateNavMeshData (data, buildSettings, sources, localBounds);
			AsyncOperation op = new AsyncOperation ();
			op.Complete ();
			return op;
		}
	}

	public struct NavMeshBuildSettings {
		public int agentTypeID { get; set; }
		public float agentRadius { get; set; }
		public float agentHeight { get; set; }
		public float agentSlope { get; set; }
		public float agentClimb { get; set; }
	}

	public enum NavMeshBuildSourceShape { Mesh, Terrain, Box, Sphere, Capsule, ModifierBox }

	public enum NavMeshCollectGeometry { RenderMeshes, PhysicsColliders }

	public struct NavMeshBuildSource {
		public Matrix4x4 transform { get; set; }
		public Vector3 size { get; set; }
		public NavMeshBuildSourceShape shape { get; set; }
		public int area { get; set; }
		public Object sourceObject { get; set; }
		public Component component { get; set; }
	}

	public struct NavMeshBuildMarkup {
		public bool overrideArea { get; set; }
		public int area { get; set; }
		public bool ignoreFromBuild { get; set; }
		public Transform root { get; set; }
	}
}
