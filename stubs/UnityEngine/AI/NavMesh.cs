// Stand-in for UnityEngine.AI's nav mesh queries and build calls: every point is on the mesh and every build finishes at once.
using System.Collections.Generic;

namespace UnityEngine.AI {

	public static class NavMesh {

		public const int AllAreas = -1;

		/// <summary>
		/// maxDistance and areaMask are ignored here, whereas Unity returns false when no mesh
		/// point of those areas lies within maxDistance.
		/// </summary>
		public static bool SamplePosition (Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask) {
			hit = new NavMeshHit { position = sourcePosition };
			return true;
		}

		// Nothing is navigated, so the added data is not kept.
		public static NavMeshDataInstance AddNavMeshData (NavMeshData navMeshData) {
			return new NavMeshDataInstance ();
		}

		public static NavMeshBuildSettings GetSettingsByID (int agentTypeID) {
			return new NavMeshBuildSettings ();
		}
	}

	public struct NavMeshHit {
		public Vector3 position { get; set; }
	}

	public sealed class NavMeshData : Object {

		public NavMeshData () {
		}
	}

	public struct NavMeshDataInstance {

		public void Remove () {
		}
	}

	public static class NavMeshBuilder {

		public static bool UpdateNavMeshData (NavMeshData data, NavMeshBuildSettings buildSettings, List<NavMeshBuildSource> sources, Bounds localBounds) {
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
	}

	public enum NavMeshBuildSourceShape { Mesh, Terrain, Box, Sphere, Capsule, ModifierBox }

	public struct NavMeshBuildSource {
		public Matrix4x4 transform { get; set; }
		public NavMeshBuildSourceShape shape { get; set; }
		public int area { get; set; }
		public Object sourceObject { get; set; }
	}
}
