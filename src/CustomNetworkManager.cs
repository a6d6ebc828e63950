/*
 * Extends Unity's UNET NetworkManager so that it registers itself as the singleton and links
 * connection events to the menu and lobby code. A server error or a client disconnect calls
 * LeaveLobby on the NetworkMenuGUI that sits on NetworkControl's object. A client error calls
 * LeaveLobby on CustomLobbyManager instead, and both error handlers log the error code. A client
 * connect only logs in debug mode, and in debug mode without Steam initialised it also hides all
 * menus on this object. Server disconnect and player removal only log, and server ready does
 * nothing.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Networking;
using Steamworks;

public class CustomNetworkManager : NetworkManager {

    //=======================

    public CustomNetworkManager() {

    }

    //=======================

    void Awake() {

        // Takes the singleton slot even when another manager already holds it, so the instance
        // that awakens last wins.
        if (!NetworkManager.singleton || NetworkManager.singleton != this) {
            NetworkManager.singleton = this;
        }

    }

    //========================

    void Start() {

    }

    //========================

    void Update() {

    }

    //========================

    //Called from the server when a client is disconnected
    public override void OnServerDisconnect(NetworkConnection conn) {

        Debug.LogError("CREATE CODE TO UPDATE STEAM AND UNITY WHEN PLAYER DISCONNECTS");
    }

    //========================

    public override void OnServerReady(NetworkConnection conn) {
    }

    //=====

    public virtual void OnServerRemovePlayer(NetworkConnection conn, short playerControllerId) {

        Debug.LogError("DO I NEED THIS");
    }

    //========================

    public override void OnServerError(NetworkConnection conn, int errorCode) {

        NetworkControl.instance.GetComponent<NetworkMenuGUI>().LeaveLobby();

        Debug.LogError("Error code: " + errorCode);
        Debug.LogError("Check if this works properly");
    }

    //========================

    public override void OnClientConnect(NetworkConnection conn) {

        if (!NetworkControl.instance.isHost && GameData.debugMode) Debug.Log("Connection successful");

        if (GameData.debugMode) {
            if (!SteamManager.Initialized) {
                GetComponent<NetworkMenuGUI>().TurnOffAllMenus();
            }
        }

    }

    //========================

    public override void OnClientDisconnect(NetworkConnection conn) {

        NetworkControl.instance.GetComponent<NetworkMenuGUI>().LeaveLobby();

    }

    //========================

    public override void OnClientError(NetworkConnection conn, int errorCode) {

        CustomLobbyManager.instance.LeaveLobby();

        Debug.LogError("Error code: " + errorCode);
        Debug.LogError("Check if this works properly");
    }

}
