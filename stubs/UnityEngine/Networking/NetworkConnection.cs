// Stand-in for UNet's NetworkConnection and NetworkClient: the in-process connection between the host's server and client.
using System.Collections.Generic;

namespace UnityEngine.Networking {

	public class NetworkConnection {
		public int connectionId = -1;
		public string address;
		public bool isReady;
		public bool isConnected;
		// Every connection made by this process is the local player's own.
		internal bool isLocal;
		readonly List<PlayerController> m_PlayerControllers = new List<PlayerController> ();

		public NetworkConnection () {
		}

		internal NetworkConnection (int connectionId, string address) {
			this.connectionId = connectionId;
			this.address = address;
			isLocal = true;
			isConnected = true;
		}

		// Indexed by playerControllerId, with empty entries for unused ids, as in UNet.
		public List<PlayerController> playerControllers {
			get { return m_PlayerControllers; }
		}

		// The far end sees the disconnect: the server side and then the client side are told.
		public virtual void Disconnect () {
			if (!isConnected) {
				return;
			}
			isConnected = false;
			NetworkManager manager = NetworkManager.singleton;
			if (NetworkServer.RemoveConnection (this) && manager) {
				manager.OnServerDisconnect (this);
			}
			if (manager && manager.client != null && manager.client.connection == this) {
				manager.OnClientDisconnect (this);
			}
		}

		internal PlayerController GetPlayerController (short playerControllerId) {
			if (playerControllerId < 0 || playerControllerId >= m_PlayerControllers.Count) {
				return null;
			}
			PlayerController p = m_PlayerControllers [playerControllerId];
			return p.IsValid ? p : null;
		}

		internal void SetPlayerController (PlayerController player) {
			while (player.playerControllerId >= m_PlayerControllers.Count) {
				m_PlayerControllers.Add (new PlayerController ());
			}
			m_PlayerControllers [player.playerControllerId] = player;
		}
	}

	public class NetworkClient {
		NetworkConnection m_Connection;

		public NetworkClient () {
		}

		internal NetworkClient (NetworkConnection connection) {
			m_Connection = connection;
		}

		public NetworkConnection connection {
			get { return m_Connection; }
		}

		public bool isConnected {
			get { return m_Connection != null && m_Connection.isConnected; }
		}

		// A client that leaves on its own is not told of its own disconnect.
		public void Disconnect () {
			if (m_Connection != null) {
				m_Connection.isConnected = false;
			}
		}
	}
}
