// Stand-in for UNet's NetworkIdentity: the netId and player state of a spawned object, answered as for the host.
namespace UnityEngine.Networking {

	public sealed class NetworkIdentity : MonoBehaviour {
		// Set by NetworkServer when the object is spawned or becomes a player; a clone of a spawned object is not spawned.
		internal NetworkInstanceId m_NetId;
		internal bool m_IsLocalPlayer;
		internal bool m_SceneObject;
		internal short m_PlayerId = -1;
		internal NetworkConnection m_ConnectionToClient;

		bool spawned {
			get { return NetworkServer.IsSpawned (this); }
		}

		public NetworkInstanceId netId {
			get { return spawned ? m_NetId : NetworkInstanceId.Zero; }
		}

		public bool isLocalPlayer {
			get { return spawned && m_IsLocalPlayer; }
		}

		public short playerControllerId {
			get { return spawned ? m_PlayerId : (short)-1; }
		}

		public NetworkConnection connectionToClient {
			get { return spawned ? m_ConnectionToClient : null; }
		}

		void OnDestroy () {
			NetworkServer.Forget (this);
			ClientScene.RemoveSpawned (this);
		}
	}
}
