// Stand-in for UNet's NetworkBehaviour: the network state of the object, answered as for the host's own player.
namespace UnityEngine.Networking {

	public class NetworkBehaviour : MonoBehaviour {
		NetworkIdentity identity {
			get { return GetComponent<NetworkIdentity> (); }
		}

		public bool isServer {
			// Always true in this stub, even with no NetworkIdentity, while UNet reads the
			// identity's isServer.
			get { return true; }
		}

		public bool isLocalPlayer {
			get {
				NetworkIdentity id = identity;
				return id != null && id.isLocalPlayer;
			}
		}

		public NetworkInstanceId netId {
			get {
				NetworkIdentity id = identity;
				return id != null ? id.netId : NetworkInstanceId.Zero;
			}
		}

		public NetworkConnection connectionToClient {
			get {
				NetworkIdentity id = identity;
				return id != null ? id.connectionToClient : null;
			}
		}

		public short playerControllerId {
			get {
				NetworkIdentity id = identity;
				return id != null ? id.playerControllerId : (short)-1;
			}
		}

		public virtual void OnStartServer () {
		}

		public virtual void OnStartClient () {
		}

		public virtual void OnStartAuthority () {
		}

		public virtual void OnStartLocalPlayer () {
		}

		public virtual bool OnSerialize (NetworkWriter writer, bool initialState) {
			return false;
		}

		public virtual void OnDeserialize (NetworkReader reader, bool initialState) {
		}
	}
}
