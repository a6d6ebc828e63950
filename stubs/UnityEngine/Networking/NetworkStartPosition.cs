// Stand-in for UNet's NetworkStartPosition: registers its transform with the NetworkManager's start positions.
namespace UnityEngine.Networking {

	public class NetworkStartPosition : MonoBehaviour {

		void Awake () {
			NetworkManager.RegisterStartPosition (transform);
		}

		void OnDestroy () {
			NetworkManager.UnRegisterStartPosition (transform);
		}
	}
}
