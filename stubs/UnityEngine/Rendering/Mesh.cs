// Stand-in for UnityEngine.Mesh and UnityEngine.MeshFilter: a mesh is an object with a name.
namespace UnityEngine {

	public class Mesh : Object {
	}

	public class MeshFilter : Component {

		public Mesh sharedMesh { get; set; }
	}
}
