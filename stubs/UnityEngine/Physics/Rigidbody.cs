// Stand-in for UnityEngine.Rigidbody: values are kept, nothing is integrated (no rigidbody motion).
namespace UnityEngine {

	public class Rigidbody : Component {

		public Vector3 velocity { get; set; }
		public Vector3 angularVelocity { get; set; }
		public bool isKinematic { get; set; }
		public bool useGravity { get; set; } = true;
		public bool detectCollisions { get; set; } = true;
	}
}
