/*
 * Holds a Steam lobby ID on a GameObject for other components.
 */
using UnityEngine;
using UnityEngine.Networking;
using Steamworks;

public class LobbyId : MonoBehaviour {

    public CSteamID lobbyId;    

    //========================

}
