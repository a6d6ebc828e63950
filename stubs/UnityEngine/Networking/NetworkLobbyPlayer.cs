// Stand-in for UNet's NetworkLobbyPlayer: a player's slot and ready state in the lobby.
namespace UnityEngine.Networking {

	public class NetworkLobbyPlayer : NetworkBehaviour {
		public byte slot;
		public bool readyToBegin;

		public override void OnStartClient () {
			NetworkLobbyManager lobby = NetworkManager.singleton as NetworkLobbyManager;
			if (lobby) {
				if (slot < lobby.lobbySlots.Length) {
					lobby.lobbySlots [slot] = this;
				}
				readyToBegin = false;
				OnClientEnterLobby ();
			} else {
				Debug.LogError ("LobbyPlayer could not find a NetworkLobbyManager. The LobbyPlayer requires a NetworkLobbyManager object to function. Make sure that there is one in the scene.");
			}
		}

		public void SendReadyToBeginMessage () {
			SendReadyState (true);
		}

		// The server in this process takes the message at once: it sets the state, tells the player and checks the lobby.
		void SendReadyState (bool readyState) {
			readyToBegin = readyState;
			OnClientReady (readyState);
			NetworkLobbyManager lobby = NetworkManager.singleton as NetworkLobbyManager;
			if (lobby) {
				lobby.CheckReadyToBegin ();
			}
		}

		public virtual void OnClientEnterLobby () {
		}

		public virtual void OnClientExitLobby () {
		}

		public virtual void OnClientReady (bool readyState) {
		}
	}
}
