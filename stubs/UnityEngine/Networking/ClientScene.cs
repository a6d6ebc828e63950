// Stand-in for UNet's ClientScene: the local client's ready state, its players and the objects spawned for it.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Networking {

	public sealed class ClientScene {
		static readonly List<PlayerController> s_LocalPlayers = new List<PlayerController> ();
		static readonly HashSet<NetworkIdentity> s_Spawned = new HashSet<NetworkIdentity> (ReferenceEqualityComparer.Instance);

		ClientScene () {
		}

		public static List<PlayerController> localPlayers {
			get { return s_LocalPlayers; }
		}

		public static bool ready { get; private set; }

		public static NetworkConnection readyConnection { get; private set; }

		// The server in this process is told at once.
		public static bool Ready (NetworkConnection conn) {
			if (ready) {
				Debug.LogError ("A connection has already been set as ready. There can only be one.");
				return false;
			}
			if (conn == null) {
				Debug.LogError ("Ready() called with invalid connection object: conn=null");
				return false;
			}
			readyConnection = conn;
			ready = true;
			conn.isReady = true;
			NetworkManager manager = NetworkManager.singleton;
			if (manager) {
				manager.OnServerReady (conn);
			}
			return true;
		}

		public static bool AddPlayer (short playerControllerId) {
			return AddPlayer (null, playerControllerId);
		}

		public static bool AddPlayer (NetworkConnection readyConn, short playerControllerId) {
			if (playerControllerId < 0 || playerControllerId > 32) {
				Debug.LogError ("ClientScene::AddPlayer: playerControllerId of " + playerControllerId + " is out of range");
				return false;
			}
			if (readyConn != null) {
				ready = true;
				readyConnection = readyConn;
			}
			if (!ready) {
				Debug.LogError ("Must call AddPlayer() with a connection the first time to become ready.");
				return false;
			}
			foreach (PlayerController p in s_LocalPlayers) {
				if (p.playerControllerId == playerControllerId && p.gameObject) {
					Debug.LogError ("ClientScene::AddPlayer: playerControllerId of " + playerControllerId + " already in use.");
					return false;
				}
			}
			NetworkManager manager = NetworkManager.singleton;
			if (manager) {
				// UNet sends an AddPlayer message to the server; here the server's
				// OnServerAddPlayer runs at once, inside this call, on the ready connection.
				manager.OnServerAddPlayer (readyConnection, playerControllerId);
			}
			return true;
		}

		// Objects spawned at run time go; scene objects stay.
		public static void DestroyAllClientObjects () {
			foreach (NetworkIdentity id in s_Spawned.ToArray ()) {
				// Scene objects are left as they are here, while UNet deactivates them.
				if (id && !id.m_SceneObject) {
					Object.Destroy (id.gameObject);
				}
			}
			s_Spawned.Clear ();
		}

		internal static void AddSpawned (NetworkIdentity id) {
			s_Spawned.Add (id);
		}

		internal static void RemoveSpawned (NetworkIdentity id) {
			s_Spawned.Remove (id);
		}

		internal static void SetLocalPlayer (PlayerController player) {
			// Entries here go in the order they are set, not at the index of their
			// playerControllerId as in UNet's localPlayers.
			s_LocalPlayers.RemoveAll (p => p.playerControllerId == player.playerControllerId);
			s_LocalPlayers.Add (player);
		}

		internal static void SetNotReady () {
			ready = false;
		}

		// A new or closed connection starts with no ready state and no players.
		internal static void ClearConnection () {
			ready = false;
			readyConnection = null;
			s_LocalPlayers.Clear ();
		}

		internal static void Reset () {
			ClearConnection ();
			s_Spawned.Clear ();
		}
	}
}
