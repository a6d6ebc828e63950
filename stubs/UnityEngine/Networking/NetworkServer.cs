// Stand-in for UNet's NetworkServer: the in-process server's connections and spawned objects; no sockets.
using System.Collections.Generic;

namespace UnityEngine.Networking {

	public sealed class NetworkServer {
		static readonly List<NetworkConnection> s_Connections = new List<NetworkConnection> ();
		static readonly Dictionary<NetworkInstanceId, NetworkIdentity> s_Objects = new Dictionary<NetworkInstanceId, NetworkIdentity> ();
		static uint s_NextNetworkId = 1;

		NetworkServer () {
		}

		public static bool active { get; private set; }

		public static bool localClientActive { get; private set; }

		/// <summary>
		/// Only sets active: no port is bound and nothing can connect, unlike UNet's public Listen,
		/// which takes a port and returns whether its socket opened.
		/// </summary>
		internal static void Listen () {
			active = true;
		}

		internal static void AddLocalClient (NetworkConnection conn) {
			s_Connections.Add (conn);
			localClientActive = true;
		}

		internal static bool RemoveConnection (NetworkConnection conn) {
			if (conn.isLocal) {
				localClientActive = false;
			}
			return s_Connections.Remove (conn);
		}

		internal static bool IsSpawned (NetworkIdentity id) {
			return !id.m_NetId.IsEmpty () && s_Objects.TryGetValue (id.m_NetId, out NetworkIdentity found) && ReferenceEquals (found, id);
		}

		internal static void Forget (NetworkIdentity id) {
			if (IsSpawned (id)) {
				s_Objects.Remove (id.m_NetId);
			}
		}

		static NetworkIdentity IdentityOf (GameObject obj) {
			NetworkIdentity id = obj.GetComponent<NetworkIdentity> ();
			return id != null ? id : obj.AddComponent<NetworkIdentity> ();
		}

		// Gives the object a new netId (as UNet does on every spawn) and calls its start virtuals: the host is server and client.
		static void SpawnIdentity (NetworkIdentity id, NetworkConnection owner, short playerControllerId, bool sceneObject) {
			Forget (id);
			id.m_NetId = new NetworkInstanceId (s_NextNetworkId++);
			id.m_IsLocalPlayer = false;
			id.m_SceneObject = sceneObject;
			id.m_PlayerId = playerControllerId;
			id.m_ConnectionToClient = owner;
			s_Objects [id.m_NetId] = id;
			ClientScene.AddSpawned (id);
			NetworkBehaviour[] comps = id.GetComponents<NetworkBehaviour> ();
			foreach (NetworkBehaviour c in comps) {
				c.OnStartServer ();
			}
			foreach (NetworkBehaviour c in comps) {
				c.OnStartClient ();
			}
			foreach (NetworkBehaviour c in comps) {
				c.OnStartAuthority ();
			}
		}

		/// <summary>
		/// Unlike UNet, neither an inactive server nor a missing NetworkIdentity stops the spawn
		/// here: a NetworkIdentity is added when absent and the object is spawned with no owner.
		/// </summary>
		public static void Spawn (GameObject obj) {
			if (!obj) {
				Debug.LogError ("SpawnObject for go=null");
				return;
			}
			if (!obj.activeSelf) {
				obj.SetActive (true);
			}
			SpawnIdentity (IdentityOf (obj), null, -1, false);
		}

		/// <summary>
		/// Drops the object from the spawned table and destroys it locally only; UNet's Destroy
		/// also tells clients to destroy their copy.
		/// </summary>
		public static void Destroy (GameObject obj) {
			if (!obj) {
				return;
			}
			NetworkIdentity id = obj.GetComponent<NetworkIdentity> ();
			if (id != null) {
				Forget (id);
			}
			Object.Destroy (obj);
		}

		// Spawns the scene's active networked objects that are not spawned yet.
		public static bool SpawnObjects () {
			if (!active) {
				return true;
			}
			foreach (NetworkIdentity id in Object.FindObjectsOfType<NetworkIdentity> ()) {
				if (!IsSpawned (id)) {
					SpawnIdentity (id, null, -1, true);
				}
			}
			return true;
		}

		public static bool AddPlayerForConnection (NetworkConnection conn, GameObject player, short playerControllerId) {
			if (conn == null || !player) {
				return false;
			}
			PlayerController existing = conn.GetPlayerController (playerControllerId);
			if (existing != null && existing.gameObject) {
				Debug.LogError ("AddPlayer: player object already exists for playerControllerId of " + playerControllerId);
				return false;
			}
			SetupPlayer (conn, player, playerControllerId);
			return true;
		}

		public static bool ReplacePlayerForConnection (NetworkConnection conn, GameObject player, short playerControllerId) {
			if (conn == null || !player) {
				return false;
			}
			PlayerController old = conn.GetPlayerController (playerControllerId);
			if (old != null && old.unetView) {
				old.unetView.m_IsLocalPlayer = false;
			}
			SetupPlayer (conn, player, playerControllerId);
			return true;
		}

		// UNet's order for the host's player: OnStartServer, OnStartClient, OnStartAuthority, then OnStartLocalPlayer.
		static void SetupPlayer (NetworkConnection conn, GameObject player, short playerControllerId) {
			NetworkIdentity id = IdentityOf (player);
			PlayerController pc = new PlayerController (player, playerControllerId, id);
			conn.SetPlayerController (pc);
			SetClientReady (conn);
			if (IsSpawned (id)) {
				id.m_PlayerId = playerControllerId;
				id.m_ConnectionToClient = conn;
			} else {
				SpawnIdentity (id, conn, playerControllerId, false);
			}
			if (conn.isLocal) {
				id.m_IsLocalPlayer = true;
				ClientScene.SetLocalPlayer (pc);
				foreach (NetworkBehaviour c in id.GetComponents<NetworkBehaviour> ()) {
					c.OnStartLocalPlayer ();
				}
			}
		}

		public static void SetClientReady (NetworkConnection conn) {
			if (conn != null) {
				conn.isReady = true;
			}
		}

		public static void SetAllClientsNotReady () {
			foreach (NetworkConnection conn in s_Connections) {
				conn.isReady = false;
			}
		}

		public static void DestroyPlayersForConnection (NetworkConnection conn) {
			foreach (PlayerController p in conn.playerControllers) {
				if (p.IsValid && p.gameObject) {
					Destroy (p.gameObject);
				}
			}
			conn.playerControllers.Clear ();
		}

		public static void Shutdown () {
			active = false;
			localClientActive = false;
			s_Connections.Clear ();
			s_Objects.Clear ();
		}

		// Clears all server state, netIds included.
		public static void Reset () {
			Shutdown ();
			s_NextNetworkId = 1;
		}
	}
}
