// Stand-in for UnityEngine.Light: nothing is lit.
namespace UnityEngine {

	public class Light : Behaviour {
	}
}
