// Stand-in for UNet's NetworkLobbyManager: lobby players for the connections, the ready check and the game players after the scene change.
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine.Networking {

	public class NetworkLobbyManager : NetworkManager {
		public int maxPlayers = 4;
		public int maxPlayersPerConnection = 1;
		public int minPlayers;
		public NetworkLobbyPlayer lobbyPlayerPrefab;
		public GameObject gamePlayerPrefab;
		public string lobbyScene = "";
		public string playScene = "";
		public NetworkLobbyPlayer[] lobbySlots = new NetworkLobbyPlayer[0];

		// With no lobbyScene set, every scene but the playScene counts as the lobby.
		bool IsLobbyScene (string sceneName) {
			return string.IsNullOrEmpty (lobbyScene) ? sceneName != playScene : sceneName == lobbyScene;
		}

		bool InLobbyScene {
			get { return IsLobbyScene (SceneManager.GetActiveScene ().name); }
		}

		internal override void Starting (bool server) {
			// Slots are remade empty on every server start, and on a client start with no server
			// in this process, while UNet makes them only when the array is empty.
			if (server || !NetworkServer.active) {
				lobbySlots = new NetworkLobbyPlayer[maxPlayers];
			}
		}

		int FindSlot () {
			for (int i = 0; i < lobbySlots.Length; i++) {
				if (lobbySlots [i] == null) {
					return i;
				}
			}
			return -1;
		}

		void CallOnClientEnterLobby () {
			OnLobbyClientEnter ();
			foreach (NetworkLobbyPlayer player in lobbySlots) {
				if (player != null) {
					player.readyToBegin = false;
					player.OnClientEnterLobby ();
				}
			}
		}

		void CallOnClientExitLobby () {
			OnLobbyClientExit ();
			foreach (NetworkLobbyPlayer player in lobbySlots) {
				if (player != null) {
					player.OnClientExitLobby ();
				}
			}
		}

		// Called when a lobby player's ready state changes: all players ready (and at least minPlayers) starts the game.
		public void CheckReadyToBegin () {
			if (!InLobbyScene) {
				return;
			}
			int readyCount = 0;
			int playerCount = 0;
			foreach (NetworkLobbyPlayer player in lobbySlots) {
				if (player != null) {
					playerCount++;
					if (player.readyToBegin) {
						readyCount++;
					}
				}
			}
			if (minPlayers > 0 && readyCount < minPlayers) {
				return;
			}
			if (readyCount < playerCount) {
				return;
			}
			OnLobbyServerPlayersReady ();
		}

		public void TryToAddPlayer () {
			if (client == null || !client.isConnected) {
				Debug.LogWarning ("NetworkLobbyManager NetworkClient not active!");
				return;
			}
			short controllerId = -1;
			var controllers = client.connection.playerControllers;
			if (controllers.Count < maxPlayers) {
				controllerId = (short)controllers.Count;
			} else {
				for (short i = 0; i < maxPlayers; i++) {
					if (!controllers [i].IsValid) {
						controllerId = i;
						break;
					}
				}
			}
			if (controllerId == -1) {
				Debug.Log ("NetworkLobbyManager No Space!");
				return;
			}
			ClientScene.AddPlayer (controllerId);
		}

		public void ServerReturnToLobby () {
			if (!NetworkServer.active) {
				Debug.Log ("ServerReturnToLobby called on client");
				return;
			}
			ServerChangeScene (lobbyScene);
		}

		// Back to the lobby, each game player goes and its lobby player is the connection's player again.
		public override void ServerChangeScene (string sceneName) {
			if (!string.IsNullOrEmpty (sceneName) && sceneName == lobbyScene) {
				foreach (NetworkLobbyPlayer lobbyPlayer in lobbySlots) {
					if (lobbyPlayer == null) {
						continue;
					}
					NetworkConnection conn = lobbyPlayer.connectionToClient;
					short controllerId = lobbyPlayer.playerControllerId;
					PlayerController current = conn?.GetPlayerController (controllerId);
					if (current != null && current.gameObject && current.gameObject != lobbyPlayer.gameObject) {
						NetworkServer.Destroy (current.gameObject);
					}
					if (NetworkServer.active && conn != null) {
						lobbyPlayer.readyToBegin = false;
						NetworkServer.ReplacePlayerForConnection (conn, lobbyPlayer.gameObject, controllerId);
					}
				}
			}
			base.ServerChangeScene (sceneName);
		}

		internal override void SceneLoadedForPlayers () {
			if (InLobbyScene) {
				return;
			}
			foreach (NetworkLobbyPlayer lobbyPlayer in lobbySlots.ToArray ()) {
				if (lobbyPlayer == null) {
					continue;
				}
				NetworkConnection conn = lobbyPlayer.connectionToClient;
				PlayerController current = conn?.GetPlayerController (lobbyPlayer.playerControllerId);
				if (current != null && current.gameObject == lobbyPlayer.gameObject) {
					SceneLoadedForPlayer (conn, lobbyPlayer);
				}
			}
		}

		void SceneLoadedForPlayer (NetworkConnection conn, NetworkLobbyPlayer lobbyPlayer) {
			short controllerId = lobbyPlayer.playerControllerId;
			GameObject gamePlayer = OnLobbyServerCreateGamePlayer (conn, controllerId);
			if (gamePlayer == null) {
				if (gamePlayerPrefab == null) {
					Debug.LogError ("NetworkLobbyManager gamePlayerPrefab is empty");
					return;
				}
				Transform startPos = GetStartPosition ();
				gamePlayer = startPos != null
					? Instantiate (gamePlayerPrefab, startPos.position, startPos.rotation)
					: Instantiate (gamePlayerPrefab, Vector3.zero, Quaternion.identity);
			}
			if (!OnLobbyServerSceneLoadedForPlayer (lobbyPlayer.gameObject, gamePlayer)) {
				return;
			}
			NetworkServer.ReplacePlayerForConnection (conn, gamePlayer, controllerId);
		}

		// NetworkManager virtuals

		public override void OnStartHost () {
			OnLobbyStartHost ();
		}

		public override void OnStopHost () {
			OnLobbyStopHost ();
		}

		public override void OnStartServer () {
			// UNet's OnStartServer logs an error and returns before OnLobbyStartServer when
			// lobbyScene or playScene is empty, while this stub goes on.
			OnLobbyStartServer ();
		}

		public override void OnServerConnect (NetworkConnection conn) {
			base.OnServerConnect (conn);
			OnLobbyServerConnect (conn);
		}

		public override void OnServerDisconnect (NetworkConnection conn) {
			base.OnServerDisconnect (conn);
			for (int i = 0; i < lobbySlots.Length; i++) {
				NetworkLobbyPlayer player = lobbySlots [i];
				if (player != null && player.connectionToClient == conn) {
					lobbySlots [i] = null;
					NetworkServer.Destroy (player.gameObject);
				}
			}
			OnLobbyServerDisconnect (conn);
		}

		// The lobby player comes from OnLobbyServerCreateLobbyPlayer, or else from lobbyPlayerPrefab, and lives across scene loads.
		public override void OnServerAddPlayer (NetworkConnection conn, short playerControllerId) {
			if (!InLobbyScene) {
				return;
			}
			int count = conn.playerControllers.Count (p => p.IsValid && p.gameObject);
			if (count >= maxPlayersPerConnection) {
				Debug.LogWarning ("NetworkLobbyManager no more players for this connection.");
				// UNet sends the client a message that runs OnLobbyClientAddPlayerFailed there,
				// while here the server's manager runs it at once.
				OnLobbyClientAddPlayerFailed ();
				return;
			}
			int slot = FindSlot ();
			if (slot < 0) {
				Debug.LogWarning ("NetworkLobbyManager no space for more players");
				OnLobbyClientAddPlayerFailed ();
				return;
			}
			GameObject lobbyObject = OnLobbyServerCreateLobbyPlayer (conn, playerControllerId);
			if (lobbyObject == null) {
				if (lobbyPlayerPrefab == null) {
					Debug.LogError ("NetworkLobbyManager lobbyPlayerPrefab is empty");
					return;
				}
				lobbyObject = Instantiate (lobbyPlayerPrefab.gameObject, Vector3.zero, Quaternion.identity);
			}
			NetworkLobbyPlayer lobbyPlayer = lobbyObject.GetComponent<NetworkLobbyPlayer> ();
			if (lobbyPlayer == null) {
				Debug.LogError ("NetworkLobbyManager the lobby player has no NetworkLobbyPlayer");
				return;
			}
			lobbyPlayer.slot = (byte)slot;
			lobbySlots [slot] = lobbyPlayer;
			DontDestroyOnLoad (lobbyObject);
			NetworkServer.AddPlayerForConnection (conn, lobbyObject, playerControllerId);
		}

		public override void OnServerRemovePlayer (NetworkConnection conn, PlayerController player) {
			short controllerId = player.playerControllerId;
			NetworkLobbyPlayer lobbyPlayer = player.gameObject ? player.gameObject.GetComponent<NetworkLobbyPlayer> () : null;
			if (lobbyPlayer != null && lobbyPlayer.slot < lobbySlots.Length) {
				lobbySlots [lobbyPlayer.slot] = null;
			}
			base.OnServerRemovePlayer (conn, player);
			foreach (NetworkLobbyPlayer other in lobbySlots) {
				if (other != null) {
					// UNet also sends each remaining player a not-ready message, so
					// OnClientReady(false) runs on the clients, while here only the field changes.
					other.readyToBegin = false;
				}
			}
			OnLobbyServerPlayerRemoved (conn, controllerId);
		}

		public override void OnServerSceneChanged (string sceneName) {
			OnLobbyServerSceneChanged (sceneName);
		}

		public override void OnStartClient (NetworkClient lobbyClient) {
			OnLobbyStartClient (lobbyClient);
		}

		public override void OnStopClient () {
			OnLobbyStopClient ();
			CallOnClientExitLobby ();
		}

		public override void OnClientConnect (NetworkConnection conn) {
			OnLobbyClientConnect (conn);
			CallOnClientEnterLobby ();
			base.OnClientConnect (conn);
		}

		public override void OnClientDisconnect (NetworkConnection conn) {
			OnLobbyClientDisconnect (conn);
			base.OnClientDisconnect (conn);
		}

		public override void OnClientSceneChanged (NetworkConnection conn) {
			if (InLobbyScene) {
				if (client != null && client.isConnected) {
					CallOnClientEnterLobby ();
				}
			} else {
				CallOnClientExitLobby ();
			}
			base.OnClientSceneChanged (conn);
			OnLobbyClientSceneChanged (conn);
		}

		// Lobby virtuals

		public virtual void OnLobbyStartHost () {
		}

		public virtual void OnLobbyStopHost () {
		}

		public virtual void OnLobbyStartServer () {
		}

		public virtual void OnLobbyServerConnect (NetworkConnection conn) {
		}

		public virtual void OnLobbyServerDisconnect (NetworkConnection conn) {
		}

		public virtual void OnLobbyServerSceneChanged (string sceneName) {
		}

		public virtual GameObject OnLobbyServerCreateLobbyPlayer (NetworkConnection conn, short playerControllerId) {
			return null;
		}

		public virtual GameObject OnLobbyServerCreateGamePlayer (NetworkConnection conn, short playerControllerId) {
			return null;
		}

		public virtual void OnLobbyServerPlayerRemoved (NetworkConnection conn, short playerControllerId) {
		}

		public virtual bool OnLobbyServerSceneLoadedForPlayer (GameObject lobbyPlayer, GameObject gamePlayer) {
			return true;
		}

		public virtual void OnLobbyServerPlayersReady () {
			ServerChangeScene (playScene);
		}

		public virtual void OnLobbyClientEnter () {
		}

		public virtual void OnLobbyClientExit () {
		}

		public virtual void OnLobbyClientConnect (NetworkConnection conn) {
		}

		public virtual void OnLobbyClientDisconnect (NetworkConnection conn) {
		}

		public virtual void OnLobbyStartClient (NetworkClient lobbyClient) {
		}

		public virtual void OnLobbyStopClient () {
		}

		public virtual void OnLobbyClientSceneChanged (NetworkConnection conn) {
		}

		public virtual void OnLobbyClientAddPlayerFailed () {
		}
	}
}
