// Stand-in for UnityEngine.AI.NavMeshAgent and NavMeshObstacle: keep what is set on them and answer plainly; they move nothing.
namespace UnityEngine.AI {

	public class NavMeshAgent : Behaviour {

		Vector3 target;

		public float speed { get; set; } = 3.5f;
		public Vector3 velocity { get; set; }
		public bool hasPath { get; private set; }

		/// <summary>
		/// Any active, enabled agent counts as on the mesh here, wherever it stands.
		/// </summary>
		public bool isOnNavMesh {
			get { return isActiveAndEnabled; }
		}

		public Vector3 destination {
			get { return hasPath ? target : transform.position; }
			set { SetDestination (value); }
		}

		public bool SetDestination (Vector3 target) {
			if (!isOnNavMesh) {
				return false;
			}
			this.target = target;
			hasPath = true;
			return true;
		}

		public void ResetPath () {
			hasPath = false;
		}

		public bool Warp (Vector3 newPosition) {
			transform.position = newPosition;
			ResetPath ();
			return true;
		}

		void OnDisable () {
			ResetPath ();
			velocity = Vector3.zero;
		}
	}

	public class NavMeshObstacle : Behaviour {
	}
}
