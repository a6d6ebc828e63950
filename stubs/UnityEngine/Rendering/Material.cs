// Stand-in for UnityEngine.Material and UnityEngine.Shader: nothing is drawn; a material is an object with a name.
namespace UnityEngine {

	public class Shader : Object {
	}

	public class Material : Object {

		public Material (Shader shader) {
		}
	}
}
