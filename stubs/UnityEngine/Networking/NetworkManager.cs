// Stand-in for UNet's NetworkManager: one process is host, server and client at once; the virtuals run in UNet's order; no sockets.
using System.Collections.Generic;
using UnityEngine.Networking.Match;
using UnityEngine.SceneManagement;

namespace UnityEngine.Networking {

	public class NetworkManager : MonoBehaviour {
		static NetworkManager s_Singleton;
		static readonly List<Transform> s_StartPositions = new List<Transform> ();
		static int s_StartPositionIndex;
		// The scene that ServerChangeScene asked for, until the engine has loaded it.
		static string s_LoadingScene;
		static NetworkManager s_LoadingManager;

		public static string networkSceneName = "";

		public string networkAddress = "localhost";
		public int networkPort = 7777;
		public int matchPort = 443;
		public bool dontDestroyOnLoad = true;
		public string offlineScene = "";
		public string onlineScene = "";
		public GameObject playerPrefab;
		public bool autoCreatePlayer = true;
		public PlayerSpawnMethod playerSpawnMethod;
		public List<GameObject> spawnPrefabs = new List<GameObject> ();

		public NetworkClient client;
		public NetworkMatch matchMaker;

		bool clientLoadedScene;
		bool clientConnectPending;

		static NetworkManager () {
			Engine.SceneLoaded += OnEngineSceneLoaded;
		}

		// The game's subclasses declare their own Awake, so the singleton is found on first use and set on every start.
		public static NetworkManager singleton {
			get {
				if (!s_Singleton) {
					s_Singleton = FindObjectOfType<NetworkManager> ();
					if (s_Singleton) {
						s_Singleton.InitializeSingleton ();
					}
				}
				return s_Singleton;
			}
			set { s_Singleton = value; }
		}

		void InitializeSingleton () {
			s_Singleton = this;
			if (dontDestroyOnLoad) {
				DontDestroyOnLoad (gameObject);
			}
		}

		// Stand-in only, for tests: clears the singleton, the server and client state, the netIds and the start positions.
		public static void Reset () {
			s_Singleton = null;
			s_StartPositions.Clear ();
			s_StartPositionIndex = 0;
			s_LoadingScene = null;
			s_LoadingManager = null;
			networkSceneName = "";
			NetworkServer.Reset ();
			ClientScene.Reset ();
		}

		// Starting

		// UNet's order: OnStartHost, OnStartServer, OnServerConnect, OnStartClient, OnClientConnect.
		public virtual NetworkClient StartHost () {
			InitializeSingleton ();
			OnStartHost ();
			if (StartServer ()) {
				NetworkConnection conn = new NetworkConnection (0, "localClient");
				ClientScene.ClearConnection ();
				client = new NetworkClient (conn);
				NetworkServer.AddLocalClient (conn);
				OnServerConnect (conn);
				OnStartClient (client);
				ClientConnected ();
				return client;
			}
			return null;
		}

		public bool StartServer () {
			InitializeSingleton ();
			Starting (true);
			OnStartServer ();
			NetworkServer.Listen ();
			string loaded = SceneManager.GetActiveScene ().name;
			if (!string.IsNullOrEmpty (onlineScene) && onlineScene != loaded && onlineScene != offlineScene) {
				ServerChangeScene (onlineScene);
			} else {
				NetworkServer.SpawnObjects ();
			}
			// Always true here, while UNet returns false when the server cannot listen.
			return true;
		}

		// The connection is made at once to the server in this process; networkAddress and networkPort are only kept.
		public NetworkClient StartClient () {
			InitializeSingleton ();
			Starting (false);
			NetworkConnection conn = new NetworkConnection (1, networkAddress);
			ClientScene.ClearConnection ();
			client = new NetworkClient (conn);
			OnStartClient (client);
			ClientConnected ();
			return client;
		}

		internal virtual void Starting (bool server) {
		}

		// While a network scene is loading, OnClientConnect waits for it, as in UNet.
		void ClientConnected () {
			clientLoadedScene = false;
			if (s_LoadingScene != null && s_LoadingManager == this) {
				clientConnectPending = true;
			} else {
				OnClientConnect (client.connection);
			}
		}

		// Stopping

		public void StopHost () {
			OnStopHost ();
			StopServer ();
			StopClient ();
		}

		public void StopServer () {
			if (!NetworkServer.active) {
				return;
			}
			OnStopServer ();
			NetworkServer.Shutdown ();
			StopMatchMaker ();
			LoadOfflineScene ();
		}

		public void StopClient () {
			OnStopClient ();
			if (client != null) {
				NetworkServer.RemoveConnection (client.connection);
				client.Disconnect ();
				client = null;
			}
			clientConnectPending = false;
			StopMatchMaker ();
			ClientScene.DestroyAllClientObjects ();
			ClientScene.ClearConnection ();
			LoadOfflineScene ();
		}

		void LoadOfflineScene () {
			if (!string.IsNullOrEmpty (offlineScene) && SceneManager.GetActiveScene ().name != offlineScene) {
				SceneManager.LoadScene (offlineScene);
			}
		}

		public void StopMatchMaker () {
			if (matchMaker != null) {
				Destroy (matchMaker);
				matchMaker = null;
			}
		}

		// Scenes

		public virtual void ServerChangeScene (string newSceneName) {
			if (string.IsNullOrEmpty (newSceneName)) {
				Debug.LogError ("ServerChangeScene empty scene name");
				return;
			}
			NetworkServer.SetAllClientsNotReady ();
			ClientScene.SetNotReady ();
			networkSceneName = newSceneName;
			if (Engine.HasScene (newSceneName)) {
				s_LoadingScene = newSceneName;
				s_LoadingManager = this;
			}
			// UNet loads the scene asynchronously and sends the clients a message to change too,
			// while here one LoadScene call serves both sides, and FinishLoadScene waits for
			// OnEngineSceneLoaded.
			SceneManager.LoadScene (newSceneName);
			s_StartPositionIndex = 0;
			s_StartPositions.Clear ();
		}

		static void OnEngineSceneLoaded (string sceneName) {
			NetworkManager manager = s_LoadingManager;
			string pending = s_LoadingScene;
			s_LoadingScene = null;
			s_LoadingManager = null;
			if (pending == sceneName && manager) {
				manager.FinishLoadScene ();
			}
		}

		void FinishLoadScene () {
			if (client != null && clientConnectPending) {
				clientConnectPending = false;
				clientLoadedScene = true;
				OnClientConnect (client.connection);
			}
			SceneLoadedForPlayers ();
			if (NetworkServer.active) {
				NetworkServer.SpawnObjects ();
				OnServerSceneChanged (networkSceneName);
			}
			if (client != null && client.isConnected) {
				OnClientSceneChanged (client.connection);
			}
		}

		// The lobby manager makes its game players here, when the players' scene has loaded.
		internal virtual void SceneLoadedForPlayers () {
		}

		// Start positions

		public static void RegisterStartPosition (Transform start) {
			s_StartPositions.Add (start);
		}

		public static void UnRegisterStartPosition (Transform start) {
			s_StartPositions.Remove (start);
		}

		public Transform GetStartPosition () {
			s_StartPositions.RemoveAll (t => t == null);
			if (s_StartPositions.Count == 0) {
				return null;
			}
			if (playerSpawnMethod == PlayerSpawnMethod.Random) {
				return s_StartPositions [Random.Range (0, s_StartPositions.Count)];
			}
			if (s_StartPositionIndex >= s_StartPositions.Count) {
				s_StartPositionIndex = 0;
			}
			return s_StartPositions [s_StartPositionIndex++];
		}

		// Server virtuals

		public virtual void OnServerConnect (NetworkConnection conn) {
		}

		public virtual void OnServerDisconnect (NetworkConnection conn) {
			NetworkServer.DestroyPlayersForConnection (conn);
		}

		public virtual void OnServerReady (NetworkConnection conn) {
			NetworkServer.SetClientReady (conn);
		}

		public virtual void OnServerAddPlayer (NetworkConnection conn, short playerControllerId) {
			// UNet also logs an error and returns when playerPrefab has no NetworkIdentity, while
			// this stub does not check.
			if (playerPrefab == null) {
				Debug.LogError ("The PlayerPrefab is empty on the NetworkManager. Please setup a PlayerPrefab object.");
				return;
			}
			PlayerController existing = conn.GetPlayerController (playerControllerId);
			if (existing != null && existing.gameObject) {
				Debug.LogError ("There is already a player at that playerControllerId for this connections.");
				return;
			}
			Transform startPos = GetStartPosition ();
			GameObject player = startPos != null
				? Instantiate (playerPrefab, startPos.position, startPos.rotation)
				: Instantiate (playerPrefab, Vector3.zero, Quaternion.identity);
			NetworkServer.AddPlayerForConnection (conn, player, playerControllerId);
		}

		public virtual void OnServerRemovePlayer (NetworkConnection conn, PlayerController player) {
			if (player.gameObject) {
				NetworkServer.Destroy (player.gameObject);
			}
		}

		public virtual void OnServerError (NetworkConnection conn, int errorCode) {
		}

		public virtual void OnServerSceneChanged (string sceneName) {
		}

		// Client virtuals

		public virtual void OnClientConnect (NetworkConnection conn) {
			if (!clientLoadedScene) {
				ClientScene.Ready (conn);
				if (autoCreatePlayer) {
					ClientScene.AddPlayer (0);
				}
			}
		}

		public virtual void OnClientDisconnect (NetworkConnection conn) {
			StopClient ();
		}

		public virtual void OnClientError (NetworkConnection conn, int errorCode) {
		}

		public virtual void OnClientSceneChanged (NetworkConnection conn) {
			ClientScene.Ready (conn);
			if (!autoCreatePlayer) {
				return;
			}
			foreach (PlayerController p in ClientScene.localPlayers) {
				if (p.gameObject) {
					return;
				}
			}
			ClientScene.AddPlayer (0);
		}

		// Start and stop virtuals

		public virtual void OnStartHost () {
		}

		public virtual void OnStartServer () {
		}

		public virtual void OnStartClient (NetworkClient client) {
		}

		public virtual void OnStopServer () {
		}

		public virtual void OnStopClient () {
		}

		public virtual void OnStopHost () {
		}

		// Matchmaker virtuals; nothing here starts the matchmaker.

		public virtual void OnMatchCreate (bool success, string extendedInfo, MatchInfo matchInfo) {
			if (success) {
				// UNet sets the match's access token, starts the host with the match info and logs
				// an error on failure, while here matchInfo is ignored and failure does nothing.
				StartHost ();
			}
		}

		public virtual void OnDestroyMatch (bool success, string extendedInfo) {
		}
	}
}
