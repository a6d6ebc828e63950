// Stand-in for UnityEngine.AI.NavMeshAgent and NavMeshObstacle: keep what is set on them and answer plainly; they move nothing.
namespace UnityEngine.AI {

	public class NavMeshAgent : Behaviour {

		Vector3 target;
		NavMeshPath currentPath = new NavMeshPath ();

		public float speed { get; set; } = 3.5f;
		public float angularSpeed { get; set; } = 120f;
		public float acceleration { get; set; } = 8f;
		public float stoppingDistance { get; set; }
		public bool autoBraking { get; set; } = true;
		public bool updatePosition { get; set; } = true;
		public bool updateRotation { get; set; } = true;
		public int areaMask { get; set; } = NavMesh.AllAreas;
		public Vector3 velocity { get; set; }
		public bool isStopped { get; set; }
		public bool hasPath { get; private set; }

		public bool pathPending {
			get { return false; }
		}

		public bool isOnNavMesh {
			get { return isActiveAndEnabled; }
		}

		public Vector3 destination {
			get { return hasPath ? target : transform.position; }
			set { SetDestination (value); }
		}

		public float remainingDistance {
			get { return hasPath ? Vector3.Distance (transform.position, target) : 0f; }
		}

		public NavMeshPath path {
			get { return currentPath; }
			set { currentPath = value ?? new NavMeshPath (); }
		}

		public bool SetDestination (Vector3 target) {
			if (!isOnNavMesh) {
				return false;
			}
			this.target = target;
			hasPath = true;
			currentPath.corners = new[] { transform.position, target };
			currentPath.status = NavMeshPathStatus.PathComplete;
			return true;
		}

		public void ResetPath () {
			hasPath = false;
			currentPath.ClearCorners ();
		}

		public void Stop () {
			isStopped = true;
		}

		public void Resume () {
			isStopped = false;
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
