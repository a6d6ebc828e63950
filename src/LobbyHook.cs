using UnityEngine;
using UnityEngine.Networking;

// Allows for subclassed behaviour on the server when loading a game from the lobby.
public abstract class LobbyHook : MonoBehaviour
{
    /// <summary>
    /// Empty by default; subclasses override it to copy lobby-player data onto the spawned game
    /// player on the server.
    /// </summary>
    public virtual void OnLobbyServerSceneLoadedForPlayer(NetworkManager manager, GameObject lobbyPlayer, GameObject gamePlayer)
    {
    }
}
