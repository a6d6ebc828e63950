// Stand-in for UnityEngine.Mesh and UnityEngine.MeshFilter: a mesh is its name and local bounds.
namespace UnityEngine {

	public class Mesh : Object {

		public Bounds bounds { get; set; }
	}

	public class MeshFilter : Component {

		public Mesh sharedMesh { get; set; }

		public Mesh mesh {
			get { return sharedMesh; }
			set { sharedMesh = value; }
		}
	}
}
