/*
 * Connects Steam matchmaking lobbies to Unity's networking lobby so players can host, find and
 * join matches. A host creates a Steam lobby, publishes its address, port and match settings as
 * lobby data, then starts a network host. A joining player enters the lobby, reads that address
 * and port back and starts a network client. Steam answers arrive later through call results and
 * callbacks, which switch screens through the menu GUI and refresh the four player slots. Settings
 * live in the static GameData and NetworkControl.instance: host buttons change them and republish
 * them, and clients copy them back into GameData and their labels whenever lobby data changes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Steamworks;
using UnityEngine.Networking.Match;
using InControl;
using System.IO;
using UnityEngine.EventSystems;

/// <summary>
/// Steam lobby membership and settings are handled here, while the inherited lobby manager runs the
/// actual host or client connection.
/// </summary>
public class CustomLobbyManager : NetworkLobbyManager {
	[Header("References")]
	public static CustomLobbyManager instance;
	[SerializeField]
	NetworkMenuGUI guiComp;

	// Steam
	protected Callback<LobbyDataUpdate_t> lobbyDataUpdated;
	protected Callback<LobbyChatUpdate_t> lobbyChatUpdated;
	/// <summary>
	/// Each call result is bound to the handle of one asynchronous Steam request by Set, which
	/// routes the answer to its handler method.
	/// </summary>
	CallResult<LobbyMatchList_t> m_numberOfLobbies = new CallResult<LobbyMatchList_t>();
	CallResult<LobbyCreated_t> m_lobbyCreated = new CallResult<LobbyCreated_t>();
	CallResult<LobbyEnter_t> m_lobbyEnter = new CallResult<LobbyEnter_t>();

	[Header("GUI")]
	public Text lobbyTypeText;
	[Header("Host GUI")]
	public GameObject hostMenu;
	public GameObject hostStartButton;
	public Text hostColorText;
	public Text hostLevelText;
	public Text hostMatchTypeText;
	public Text hostMatchLimitText;
	public Text hostTeamModeText;
	public Text hostFriendlyFireText;
	public Text hostStartingBulletTypeText;
	[Header("Client GUI")]
	public GameObject playerMenu;
	public GameObject playerReadyButton;
	public Text playerColorText;
	public Text playerLevelText;
	public Text playerMatchTypeText;
	public Text playerMatchLimitText;
	public Text playerTeamModeText;
	public Text playerFriendlyFireText;
	public Text playerStartingBulletTypeText;
	/// <summary>
	/// Set true in Start; Update applies it to the mouse cursor only on mouse platforms.
	/// </summary>
	bool showCursor;

	[HideInInspector]
	public int _playerNumber = 0;   
	[HideInInspector]
	public bool _isMatchmaking = false; 
	/// <summary>
	/// Checked in OnDestroyMatch, which stops the matchmaker and host only when this is true.
	/// </summary>
	protected bool _disconnectServer = false; 

	/// <summary>
	/// Set from the network id of a created match in OnMatchCreate.
	/// </summary>
	protected ulong _currentMatchID;

	/// <summary>
	/// Optional hook; when it is null, OnLobbyServerSceneLoadedForPlayer skips it and still returns
	/// true.
	/// </summary>
	protected LobbyHook _lobbyHooks;

	[Tooltip("Time in second between all players ready & match start")]
	public float prematchCountdown = 3.0f;
	
	/// <summary>
	/// Keeps one live manager: a second copy logs an error, destroys its own GameObject and returns
	/// before it can overwrite instance.
	/// </summary>
	void Awake()
	{
		if (instance)
		{
			Debug.LogError("Network Lobby Manager already exists");
			Destroy(gameObject); //this new one shouldn't exist, new gameObject
			return;
		}
		instance = this;
	}
	
	/// <summary>
	/// Resets the shared network settings to defaults each time this object starts, so a fresh
	/// lobby screen never keeps a previous session's host flag or ready state.
	/// </summary>
	void Start()
	{
		showCursor = true;
		
		NetworkControl.instance.isHost = false;

		NetworkControl.instance.lobbyType = ELobbyType.k_ELobbyTypePublic;
		NetworkControl.instance.networkLevel = "Network_Level_Finale";
		// The host later publishes this address as lobbyIp, and joining clients connect to it.
		NetworkControl.instance.playerIpAddress = Network.player.ipAddress;
		NetworkControl.instance.lobbyIpAddress = "localhost";
		// The host uses this port for both matchPort and networkPort; clients take networkPort
		// from the lobby data instead.
		NetworkControl.instance.lobbyPort = 17778;

		if (SteamManager.Initialized)
		{
			NetworkControl.instance.playerName = SteamFriends.GetFriendPersonaName(SteamUser.GetSteamID());
		}
		else
		{
			// Without Steam the name falls back to a fixed label, and the Steam-only actions below
			// return early.
			NetworkControl.instance.playerName = "GHOST";
		}
		NetworkControl.instance.playerColor = 0;
		NetworkControl.instance.playerReady = false;

		if (SteamManager.Initialized)
		{
			lobbyDataUpdated = Callback<LobbyDataUpdate_t>.Create(OnLobbyDataUpdated);
			lobbyChatUpdated = Callback<LobbyChatUpdate_t>.Create(OnLobbyChatUpdated);
		}

		guiComp.LoadNetworkMainMenu();

		guiComp.UpdateConnectionText();

		// Invoke calls FadeIn by name on the fade controller after half a second.
		FadeControl.instance.Invoke("FadeIn", 0.5f);
		NetworkControl.instance.FadeMusicIn();
	}

	/// <summary>
	/// Writes Cursor.visible only when it differs from showCursor, so the property is not
	/// reassigned every frame.
	/// </summary>
	void Update()
	{
		if (GameData.mousePlatform)
		{
			if (showCursor)
			{
				if(Cursor.visible == false)
				{
					Cursor.visible = true;
				}
			}else{
				if(Cursor.visible == true)
				{
					Cursor.visible = false;
				}
			}
		}
	}

	/// <summary>
	/// The lobby list arrives later in OnNumberOfLobbiesFoundResult; the loading screen covers the
	/// wait.
	/// </summary>
	public void SearchIfAnyLobbiesAvailable()
	{
		if (!SteamManager.Initialized) { return; }

		SteamAPICall_t hSteamApiCall = SteamMatchmaking.RequestLobbyList();
		m_numberOfLobbies.Set(hSteamApiCall, OnNumberOfLobbiesFoundResult);

		guiComp.LoadLoadingScreen();
	}

	public void CreateLobby()
	{
		if (!SteamManager.Initialized) { return; }

		// The member limit of 4 matches the four fixed slots that UpdateLobbyPlayers fills.
		SteamAPICall_t hSteamApiCall = SteamMatchmaking.CreateLobby(NetworkControl.instance.lobbyType, 4);
		m_lobbyCreated.Set(hSteamApiCall, OnCreateLobbyResult);

		guiComp.LoadLoadingScreen();
	}

	/// <summary>
	/// The host sees editable settings that it pushes to Steam, while a client sees read-only
	/// settings pulled from Steam; the first selected button lets controller navigation start on
	/// the right menu.
	/// </summary>
	public void ShowCorrectLobbyMenu()
	{
		if (NetworkControl.instance.isHost)
		{
			playerMenu.SetActive(false);
			hostMenu.SetActive(true);
			EventSystem.current.firstSelectedGameObject = hostStartButton;
			SetHostMenuText();
		}
		else
		{
			hostMenu.SetActive(false);
			playerMenu.SetActive(true);
			EventSystem.current.firstSelectedGameObject = playerReadyButton;
			SetPlayerMenuText();
		}
	}

	/// <summary>
	/// Fills the four slots from Steam's member list; each slot's children 0 to 3 hold number,
	/// name, color and ready. With two members, slots 0 and 1 show "1" and "2" with their data, and
	/// slots 2 and 3 are blanked.
	/// </summary>
	public void UpdateLobbyPlayers()
	{
		for (int i = 0; i < 4; i++)
		{
			if (i < SteamMatchmaking.GetNumLobbyMembers(NetworkControl.instance.lobbyID))
			{
				CSteamID id = SteamMatchmaking.GetLobbyMemberByIndex(NetworkControl.instance.lobbyID, i);

				guiComp.lobbyCharacters[i].transform.GetChild(0).GetComponent<Text>().text = (i + 1).ToString();
				guiComp.lobbyCharacters[i].transform.GetChild(1).GetComponent<Text>().text = SteamFriends.GetFriendPersonaName(id);
				guiComp.lobbyCharacters[i].transform.GetChild(2).GetComponent<Text>().text = SteamMatchmaking.GetLobbyMemberData(NetworkControl.instance.lobbyID, id, "color");
				guiComp.lobbyCharacters[i].transform.GetChild(3).GetComponent<Text>().text = SteamMatchmaking.GetLobbyMemberData(NetworkControl.instance.lobbyID, id, "ready");
			}else{
				guiComp.lobbyCharacters[i].transform.GetChild(0).GetComponent<Text>().text = string.Empty;
				guiComp.lobbyCharacters[i].transform.GetChild(1).GetComponent<Text>().text = string.Empty;
				guiComp.lobbyCharacters[i].transform.GetChild(2).GetComponent<Text>().text = string.Empty;
				guiComp.lobbyCharacters[i].transform.GetChild(3).GetComponent<Text>().text = string.Empty;
			}
		}
		UpdatePlayerColorText();
	}

	/// <summary>
	/// The outcome arrives later in OnLobbyEnterResult, which starts the network client on success.
	/// </summary>
	public void JoinLobby(CSteamID newLobby)
	{
		if (!SteamManager.Initialized) { return; }

		SteamAPICall_t hSteamApiCall = SteamMatchmaking.JoinLobby(newLobby);
		m_lobbyEnter.Set(hSteamApiCall, OnLobbyEnterResult);

		guiComp.LoadLoadingScreen();
	}

	/// <summary>
	/// A host stops its network host and marks the lobby CLOSED before leaving, so the other
	/// members' lobby callbacks see CLOSED and return to the main menu.
	/// </summary>
	public void LeaveLobby()
	{
		if (NetworkControl.instance.isHost)
		{
			NetworkManager.singleton.StopHost();
			if (SteamManager.Initialized)
			{
				SteamMatchmaking.SetLobbyData(NetworkControl.instance.lobbyID, "matchProgress", "CLOSED");
			}
		}

		if (SteamManager.Initialized)
		{
			SteamMatchmaking.LeaveLobby(NetworkControl.instance.lobbyID);
		}
		// Runs for host and client alike, after the Steam lobby has been left.
		NetworkManager.singleton.StopClient();
	}

	/// <summary>
	/// Client side: copies every setting from the Steam lobby data into GameData and the client
	/// labels.
	/// </summary>
	void SetPlayerMenuText()
	{
		UpdatePlayerLevelText();
		UpdatePlayerMatchTypeText();
		UpdatePlayerMatchLimitText();
		UpdatePlayerTeamModeText();
		UpdatePlayerFriendlyFireText();
		UpdatePlayerStartingBulletTypeText();
	}

	void UpdatePlayerLevelText()
	{
		// The lobby value is stored even when unrecognized; an empty or unknown level logs an
		// error and leaves the label unchanged.
		NetworkControl.instance.networkLevel = SteamMatchmaking.GetLobbyData(NetworkControl.instance.lobbyID, "level");

		switch (NetworkControl.instance.networkLevel)
		{
            case "Network_Level_Finale":
                playerLevelText.text = "FINALE";
                break;
			default:
				Debug.LogError("This code should not be reached");
				break;
		}
	}

	void UpdatePlayerMatchTypeText()
	{
		// Reads the local GameData match type rather than lobby data, so only the score type is
		// ever shown.
		switch (GameData.multiplayerMatchType)
		{
			case GameData.MatchType.score:
				playerMatchTypeText.text = "SCORE";
				break;
			default:
				Debug.LogError("This code should not be reached");
				break;
		}
	}

	void UpdatePlayerMatchLimitText()
	{
		switch (SteamMatchmaking.GetLobbyData(NetworkControl.instance.lobbyID, "matchLimit"))
		{
			case "1":
				GameData.multiplayerMatchLimit = 1;
				break;
			case "2":
				GameData.multiplayerMatchLimit = 2;
				break;
			case "3":
				GameData.multiplayerMatchLimit = 3;
				break;
			case "4":
				GameData.multiplayerMatchLimit = 4;
				break;
			case "5":
				GameData.multiplayerMatchLimit = 5;
				break;
			case "6":
				GameData.multiplayerMatchLimit = 6;
				break;
			case "7":
				GameData.multiplayerMatchLimit = 7;
				break;
			case "8":
				GameData.multiplayerMatchLimit = 8;
				break;
			case "9":
				GameData.multiplayerMatchLimit = 9;
				break;
			case "10":
				GameData.multiplayerMatchLimit = 10;
				break;
			case "11":
				GameData.multiplayerMatchLimit = 11;
				break;
			case "12":
				GameData.multiplayerMatchLimit = 12;
				break;
			case "13":
				GameData.multiplayerMatchLimit = 13;
				break;
			case "14":
				GameData.multiplayerMatchLimit = 14;
				break;
			case "15":
				GameData.multiplayerMatchLimit = 15;
				break;
			case "16":
				GameData.multiplayerMatchLimit = 16;
				break;
			case "17":
				GameData.multiplayerMatchLimit = 17;
				break;
			case "18":
				GameData.multiplayerMatchLimit = 18;
				break;
			case "19":
				GameData.multiplayerMatchLimit = 19;
				break;
			case "20":
				GameData.multiplayerMatchLimit = 20;
				break;
			default:
				Debug.LogError("This code should not be reached");
				break;
		}
		playerMatchLimitText.text = GameData.multiplayerMatchLimit.ToString() + " KILLS";
	}

	void UpdatePlayerTeamModeText()
	{
		// The host writes bool.ToString(), which gives "True" or "False"; any other value,
		// including a missing key, reads as off.
		if (SteamMatchmaking.GetLobbyData(NetworkControl.instance.lobbyID, "teamMode") == "True")
		{
			GameData.teamMode = true;
			playerTeamModeText.text = "ON";
		}else{
			GameData.teamMode = false;
			playerTeamModeText.text = "OFF";
		}
	}

	void UpdatePlayerFriendlyFireText()
	{
		if (SteamMatchmaking.GetLobbyData(NetworkControl.instance.lobbyID, "friendlyFire") == "True")
		{
			GameData.friendlyFire = true;
			playerFriendlyFireText.text = "ON";
		}else{
			GameData.friendlyFire = false;
			playerFriendlyFireText.text = "OFF";
		}
	}

	void UpdatePlayerStartingBulletTypeText()
	{
		// Only "PISTOL" is recognized; any other value logs an error and leaves both the label and
		// GameData unchanged.
		switch (SteamMatchmaking.GetLobbyData(NetworkControl.instance.lobbyID, "startingBullet"))
		{
			case "PISTOL":
				playerStartingBulletTypeText.text = "PISTOL";
				GameData.multiplayerStartingBullet = GameData.BulletType.pistol;
				break;
			default:
				Debug.LogError("This code should not be reached");
				break;
		}
	}

	/// <summary>
	/// Each host update method also writes its setting to the lobby data, so this call republishes
	/// every setting as well as refreshing the labels.
	/// </summary>
	void SetHostMenuText()
	{
		UpdateLevelText();
		UpdateMatchTypeText();
		UpdateMatchLimitText();
		UpdateTeamModeText();
		UpdateFriendlyFireText();
		UpdateStartingBulletTypeText();
	}

	/// <summary>
	/// Cycles Public, then Friends Only, then Private, then back to Public; a type outside these
	/// three is left unchanged. The chosen type only takes effect when CreateLobby passes it to
	/// Steam.
	/// </summary>
	public void IncreaseLobbyType()
	{
		if (NetworkControl.instance.lobbyType == ELobbyType.k_ELobbyTypePublic)
		{
			NetworkControl.instance.lobbyType = ELobbyType.k_ELobbyTypeFriendsOnly;
		}else if (NetworkControl.instance.lobbyType == ELobbyType.k_ELobbyTypeFriendsOnly)
        {
			NetworkControl.instance.lobbyType = ELobbyType.k_ELobbyTypePrivate;
		}else if (NetworkControl.instance.lobbyType == ELobbyType.k_ELobbyTypePrivate)
		{
			NetworkControl.instance.lobbyType = ELobbyType.k_ELobbyTypePublic;
		}
		UpdateLobbyTypeText();
	}

	/// <summary>
	/// Runs the same cycle in reverse: Public goes to Private, Friends Only to Public, Private to
	/// Friends Only.
	/// </summary>
	public void DecreaseLobbyType()
	{
		if (NetworkControl.instance.lobbyType == ELobbyType.k_ELobbyTypePublic)
		{
			NetworkControl.instance.lobbyType = ELobbyType.k_ELobbyTypePrivate;
		}else if (NetworkControl.instance.lobbyType == ELobbyType.k_ELobbyTypeFriendsOnly)
        {
			NetworkControl.instance.lobbyType = ELobbyType.k_ELobbyTypePublic;
		}else if (NetworkControl.instance.lobbyType == ELobbyType.k_ELobbyTypePrivate)
		{
			NetworkControl.instance.lobbyType = ELobbyType.k_ELobbyTypeFriendsOnly;
		}
		UpdateLobbyTypeText();
	}

	/// <summary>
	/// Only one level exists, so both buttons keep or restore the finale and then republish it.
	/// </summary>
	public void IncreaseLevel()
	{
		switch (NetworkControl.instance.networkLevel)
		{
            case "Network_Level_Finale":
				break;
			default:
				NetworkControl.instance.networkLevel = "Network_Level_Finale";
				break;
		}
		UpdateLevelText();
	}

	public void DecreaseLevel()
	{
		switch (NetworkControl.instance.networkLevel)
		{
            case "Network_Level_Finale":
				break;
			default:
				NetworkControl.instance.networkLevel = "Network_Level_Finale";
				break;
		}
		UpdateLevelText();
	}

	/// <summary>
	/// Score is the only match type, so both buttons keep or restore it before republishing.
	/// </summary>
	public void IncreaseMatchType()
	{
		switch (GameData.multiplayerMatchType)
        {
			case GameData.MatchType.score:
				break;
			default:
				GameData.multiplayerMatchType = GameData.MatchType.score;
				break;
        }
		UpdateMatchTypeText();
	}

	public void DecreaseMatchType()
	{
		switch (GameData.multiplayerMatchType)
		{
			case GameData.MatchType.score:
				break;
			default:
				GameData.multiplayerMatchType = GameData.MatchType.score;
				break;
		}
		UpdateMatchTypeText();
	}

	/// <summary>
	/// Clamps the limit at 20; at 20 the value stays 20 but is still republished. This upper bound
	/// matches the client's parse range.
	/// </summary>
	public void IncreaseMatchLimit()
	{
		if (GameData.multiplayerMatchLimit < 20)
		{
			GameData.multiplayerMatchLimit++;
		}
		UpdateMatchLimitText();
	}

	/// <summary>
	/// Clamps the limit at 1, so 1 stays 1 and is still republished.
	/// </summary>
	public void DecreaseMatchLimit()
	{
		if (GameData.multiplayerMatchLimit > 1)
		{
			GameData.multiplayerMatchLimit--;
		}
		UpdateMatchLimitText();
	}

	/// <summary>
	/// Toggles the flag, then publishes it as "True" or "False" through UpdateTeamModeText.
	/// </summary>
	public void UpdateTeamMode()
	{
		GameData.teamMode = !GameData.teamMode;
		UpdateTeamModeText();
	}

	public void UpdateFriendlyFire()
	{
		GameData.friendlyFire = !GameData.friendlyFire;
		UpdateFriendlyFireText();
	}

	public void IncreaseStartingBulletType()
	{
		switch (GameData.multiplayerStartingBullet)
		{
			case GameData.BulletType.pistol:
			break;
			default:
				GameData.multiplayerStartingBullet = GameData.BulletType.pistol;
				break;
		}
		UpdateStartingBulletTypeText();
	}

	public void DecreaseStartingBulletType()
	{
		switch (GameData.multiplayerStartingBullet)
		{
			case GameData.BulletType.pistol:
			break;
			default:
				GameData.multiplayerStartingBullet = GameData.BulletType.pistol;
				break;
		}
		UpdateStartingBulletTypeText();
	}

	/// <summary>
	/// Has no default branch, so any other lobby type leaves the label showing its previous text.
	/// </summary>
	public void UpdateLobbyTypeText()
	{
		switch (NetworkControl.instance.lobbyType)
		{
			case ELobbyType.k_ELobbyTypePublic:
				lobbyTypeText.text = "PUBLIC";
				break;
			case ELobbyType.k_ELobbyTypeFriendsOnly:
				lobbyTypeText.text = "FRIENDS ONLY";
				break;
			case ELobbyType.k_ELobbyTypePrivate:
				lobbyTypeText.text = "PRIVATE";
				break;
		}
	}
	
	/// <summary>
	/// Host side: restores any unknown level to the finale, updates the label and publishes
	/// "level", which clients read in UpdatePlayerLevelText.
	/// </summary>
	void UpdateLevelText()
	{
		switch (NetworkControl.instance.networkLevel)
		{
            case "Network_Level_Finale":
				hostLevelText.text = "FINALE";
				break;
			default:
				NetworkControl.instance.networkLevel = "Network_Level_Finale";
				hostLevelText.text = "FINALE";
				break;
		}

		SteamMatchmaking.SetLobbyData(NetworkControl.instance.lobbyID, "level", NetworkControl.instance.networkLevel);
	}

	void UpdateMatchTypeText()
	{
		switch (GameData.multiplayerMatchType)
		{
			case GameData.MatchType.score:
				hostMatchTypeText.text = "SCORE";
				break;
			default:
				GameData.multiplayerMatchType = GameData.MatchType.score;
				hostMatchTypeText.text = "SCORE";
				break;
		}
		SteamMatchmaking.SetLobbyData(NetworkControl.instance.lobbyID, "matchType", NetworkControl.instance.GetMatchType());
	}


	void UpdateMatchLimitText()
	{
		// Branches on the match type, not the limit; the default case also resets the match type
		// and its label before showing the limit.
		switch (GameData.multiplayerMatchType)
		{
			case GameData.MatchType.score:
				hostMatchLimitText.text = GameData.multiplayerMatchLimit.ToString() + " KILLS";
				break;
			default:
				GameData.multiplayerMatchType = GameData.MatchType.score;
				hostMatchTypeText.text = "SCORE";
				hostMatchLimitText.text = GameData.multiplayerMatchLimit.ToString() + " KILLS";
				break;
		}

		// Published as a plain decimal string, for example "5", which is the form the client's
		// switch expects.
		SteamMatchmaking.SetLobbyData(NetworkControl.instance.lobbyID, "matchLimit", GameData.multiplayerMatchLimit.ToString());
	}

	void UpdateTeamModeText()
	{
		if (GameData.teamMode)
		{
			hostTeamModeText.text = "ON";
		}else{
			hostTeamModeText.text = "OFF";
		}
		// bool.ToString() yields "True" or "False", matching the client's comparison with "True".
		SteamMatchmaking.SetLobbyData(NetworkControl.instance.lobbyID, "teamMode", GameData.teamMode.ToString());
	}

	void UpdateFriendlyFireText()
	{
		if (GameData.friendlyFire)
		{
			hostFriendlyFireText.text = "ON";
		}else{
			hostFriendlyFireText.text = "OFF";
		}
		SteamMatchmaking.SetLobbyData(NetworkControl.instance.lobbyID, "friendlyFire", GameData.friendlyFire.ToString());
	}

	void UpdateStartingBulletTypeText()
	{
		switch (GameData.multiplayerStartingBullet)
		{
			case GameData.BulletType.pistol:
				hostStartingBulletTypeText.text = "PISTOL";
				break;
			default:
				GameData.multiplayerStartingBullet = GameData.BulletType.pistol;
				hostStartingBulletTypeText.text = "PISTOL";
				break;
		}
		SteamMatchmaking.SetLobbyData(NetworkControl.instance.lobbyID, "startingBullet", NetworkControl.instance.GetBulletType());
	}

	/// <summary>
	/// Run after creating or joining a lobby: it clears the ready flag and publishes this member's
	/// color and ready state. The ready state is written in upper case, for example "FALSE", and
	/// each slot shows it as written.
	/// </summary>
	void CreatePlayerData()
	{
		NetworkControl.instance.playerReady = false;
		SteamMatchmaking.SetLobbyMemberData(NetworkControl.instance.lobbyID, "color", GameData.GetColorName(NetworkControl.instance.playerColor));
		SteamMatchmaking.SetLobbyMemberData(NetworkControl.instance.lobbyID, "ready", NetworkControl.instance.playerReady.ToString().ToUpper());
	}

	/// <summary>
	/// Wraps past the last color: with four colors, index 3 becomes 0. The new color name is
	/// published as member data so the other members' slots can show it.
	/// </summary>
	public void IncreasePlayerColor()
	{
		NetworkControl.instance.playerColor++;
		if (NetworkControl.instance.playerColor > (GameData.numberOfCharacterColors - 1))
		{
			NetworkControl.instance.playerColor = 0;
		}
		SteamMatchmaking.SetLobbyMemberData(NetworkControl.instance.lobbyID, "color", GameData.GetColorName(NetworkControl.instance.playerColor));
		UpdatePlayerColorText();
	}

	/// <summary>
	/// Wraps below zero: with four colors, index 0 becomes 3.
	/// </summary>
	public void DecreasePlayerColor()
	{
		NetworkControl.instance.playerColor--;
		if (NetworkControl.instance.playerColor < 0)
		{
			NetworkControl.instance.playerColor = GameData.numberOfCharacterColors - 1;
		}
		SteamMatchmaking.SetLobbyMemberData(NetworkControl.instance.lobbyID, "color", GameData.GetColorName(NetworkControl.instance.playerColor));
		UpdatePlayerColorText();
	}

	/// <summary>
	/// Writes both the host and client color labels, whichever menu is visible.
	/// </summary>
	void UpdatePlayerColorText()
	{
		hostColorText.text = GameData.GetColorName(NetworkControl.instance.playerColor);
		playerColorText.text = GameData.GetColorName(NetworkControl.instance.playerColor);
	}

	/// <summary>
	/// Publishes whatever playerReady currently holds, in upper case, for the other members' slots.
	/// </summary>
	public void UpdatePlayerReady()
	{
		SteamMatchmaking.SetLobbyMemberData(NetworkControl.instance.lobbyID, "ready", NetworkControl.instance.playerReady.ToString().ToUpper());
		UpdatePlayerColorText();
	}

	void UpdatePlayerReadyText()
	{
	}

	/// <summary>
	/// On failure the error screen replaces the loading screen; on success this player is marked as
	/// not hosting and the list menu receives the number of matching lobbies.
	/// </summary>
	void OnNumberOfLobbiesFoundResult(LobbyMatchList_t pCallback, bool failure)
	{
		if (failure)
		{
			guiComp.LoadErrorScreen("ERROR WHILE SEARCHING FOR MATCHES");
			return;
		}

		NetworkControl.instance.isHost = false;
		guiComp.LoadLobbyListMenu();
		guiComp.UpdateLobbyList((int)pCallback.m_nLobbiesMatching);
	}
	
	void OnCreateLobbyResult(LobbyCreated_t pCallback, bool failure)
	{
		// A refused creation answers with a result other than OK.
		if (failure || pCallback.m_eResult != EResult.k_EResultOK)
		{
			guiComp.LoadErrorScreen("ERROR ON CREATING MATCH - CONTACT DEVELOPER");
			return;
		}
		// The lobby ID must be stored first, because every SetLobbyData call below and every later
		// lobby call reads it from NetworkControl.
		NetworkControl.instance.lobbyID.m_SteamID = pCallback.m_ulSteamIDLobby;
		NetworkControl.instance.isHost = true;
		// These keys are what joining players read: lobbyIp and lobbyPort to connect, and the
		// setting keys for the client menu. matchProgress stays "IN LOBBY" until LeaveLobby writes
		// CLOSED.
		SteamMatchmaking.SetLobbyData(NetworkControl.instance.lobbyID, "lobbyIp", NetworkControl.instance.playerIpAddress);
		SteamMatchmaking.SetLobbyData(NetworkControl.instance.lobbyID, "lobbyPort", NetworkControl.instance.lobbyPort.ToString());
		SteamMatchmaking.SetLobbyData(NetworkControl.instance.lobbyID, "lobbyHost", SteamFriends.GetFriendPersonaName(SteamUser.GetSteamID()));
		SteamMatchmaking.SetLobbyData(NetworkControl.instance.lobbyID, "matchProgress", "IN LOBBY");
		SteamMatchmaking.SetLobbyData(NetworkControl.instance.lobbyID, "level", NetworkControl.instance.networkLevel);
		SteamMatchmaking.SetLobbyData(NetworkControl.instance.lobbyID, "matchTypeName", NetworkControl.instance.GetMatchTypeName());
		SteamMatchmaking.SetLobbyData(NetworkControl.instance.lobbyID, "matchType", NetworkControl.instance.GetMatchType());
		SteamMatchmaking.SetLobbyData(NetworkControl.instance.lobbyID, "matchLimit", GameData.multiplayerMatchLimit.ToString());
		SteamMatchmaking.SetLobbyData(NetworkControl.instance.lobbyID, "teamMode", GameData.teamMode.ToString());
		SteamMatchmaking.SetLobbyData(NetworkControl.instance.lobbyID, "friendlyFire", GameData.friendlyFire.ToString());
		SteamMatchmaking.SetLobbyData(NetworkControl.instance.lobbyID, "startingBullet", NetworkControl.instance.GetBulletType());
		CreatePlayerData();

		// The host listens on its own address and the configured port before the lobby screen
		// opens.
		instance.networkAddress = NetworkControl.instance.playerIpAddress;
		instance.matchPort = NetworkControl.instance.lobbyPort;
		instance.networkPort = NetworkControl.instance.lobbyPort;
		instance.StartHost();
		guiComp.EnterLobby();
	}

	void OnLobbyEnterResult(LobbyEnter_t pCallback, bool failure)
	{
		// A closed, full or refused lobby answers with a response other than Success.
		if (failure || pCallback.m_EChatRoomEnterResponse != (uint)EChatRoomEnterResponse.k_EChatRoomEnterResponseSuccess)
		{
			guiComp.LoadErrorScreen("UNABLE TO JOIN MATCH");
			return;
		}
		// The lobby ID must be stored before CreatePlayerData and the GetLobbyData calls below,
		// which all address the lobby through it.
		NetworkControl.instance.lobbyID.m_SteamID = pCallback.m_ulSteamIDLobby;
		NetworkControl.instance.isHost = false;
		CreatePlayerData();
		NetworkControl.instance.lobbyIpAddress = SteamMatchmaking.GetLobbyData(NetworkControl.instance.lobbyID, "lobbyIp");

		instance.networkAddress = NetworkControl.instance.lobbyIpAddress;
		instance.matchPort = NetworkControl.instance.lobbyPort;
		// The port is parsed from the decimal string the host published; a missing or non-numeric
		// value makes int.Parse throw before StartClient runs.
		instance.networkPort = int.Parse(SteamMatchmaking.GetLobbyData(NetworkControl.instance.lobbyID, "lobbyPort"));
		instance.StartClient();
		guiComp.EnterLobby();
	}

	/// <summary>
	/// Checks for CLOSED first so that clients leave as soon as the host closes the lobby.
	/// Otherwise the slots are refreshed, and only clients re-read the settings, because the host's
	/// settings are already its own.
	/// </summary>
	void OnLobbyDataUpdated(LobbyDataUpdate_t pCallback)
	{
		// If Host closed the lobby, bring all clients back to main menu
		if (SteamMatchmaking.GetLobbyData(NetworkControl.instance.lobbyID, "matchProgress") == "CLOSED")
		{
			guiComp.LeaveLobby();
			return;
		}
		
		// Otherwise
		UpdateLobbyPlayers();
		if (NetworkControl.instance.isHost)
		{
			return;
		}else{
			SetPlayerMenuText();
		}
	}
	
	/// <summary>
	/// Refreshes the slots when membership changes, after the same CLOSED check as
	/// OnLobbyDataUpdated.
	/// </summary>
	void OnLobbyChatUpdated(LobbyChatUpdate_t pCallback)
	{
		if (SteamMatchmaking.GetLobbyData(NetworkControl.instance.lobbyID, "matchProgress") == "CLOSED")
		{
			guiComp.LeaveLobby();
			return;
		}
		
		UpdateLobbyPlayers();
	}

	/// <summary>
	/// Cancels pending Invoke calls and coroutines, including a running match countdown.
	/// </summary>
	void OnDisable()
	{
		CancelInvoke();
		StopAllCoroutines();
	}

	void OnDestroy()
	{
		CancelInvoke();
		StopAllCoroutines();

		// Clears instance only when it points at this object, so a duplicate destroyed in Awake
		// does not clear the live manager.
		if (instance == this)
		{
			instance = null;
		}
	}

	public override void OnLobbyClientSceneChanged(NetworkConnection conn)
	{
		Debug.Log("CLIENT SCENE HAS CHANGED");
	}

    public void AddLocalPlayer()
    {
        TryToAddPlayer();
    }
	
	public void RemovePlayer()
	{
		Debug.LogError("THIS FUNCTION HAS BEEN CALLED AND NOT SURE WHAT IT DOES");
	}

	public void StopClientClbk()
	{
		StopClient();
		
		if (_isMatchmaking)
		{
			StopMatchMaker();
		}

		Debug.Log("STOP CLIENT CALLBACK");
	}

	public void StopServerClbk()
	{
		StopServer();

		Debug.Log("STOP SERVER CALLBACK");
	}
	
	public void KickedMessageHandler(NetworkMessage netMsg)
	{
		Debug.LogError("Kicked by Server");
		netMsg.conn.Disconnect();
	}

	//Server Functions

	public override void OnStartHost()
	{
		base.OnStartHost();

		Debug.Log("START HOSTING mOTHERFUCKER");
	}

	public override void OnMatchCreate(bool success, string extendedInfo, MatchInfo matchInfo)
	{
		base.OnMatchCreate(success, extendedInfo, matchInfo);
		// Stores the created match's network id as an unsigned 64-bit value.
		_currentMatchID = (System.UInt64)matchInfo.networkId;

	}

	public override void OnDestroyMatch(bool success, string extendedInfo)
	{
		base.OnDestroyMatch(success, extendedInfo);
		// The match is torn down only when _disconnectServer has been set.
		if (_disconnectServer)
		{
			StopMatchMaker();
			StopHost();
		}
	}

	public void OnPlayersNumberModified(int count)
	{
		_playerNumber += count;
		Debug.LogError("THIS FUNCTION HAS BEEN CALLED AND NOT SURE WHAT IT DOES");
	}

	public override GameObject OnLobbyServerCreateLobbyPlayer(NetworkConnection conn, short playerControllerId)
	{
		GameObject obj = Instantiate(lobbyPlayerPrefab.gameObject) as GameObject;
		Debug.LogError("THIS FUNCTION HAS BEEN CALLED AND NOT SURE WHAT IT DOES");
		return obj;
	}

	public override void OnLobbyServerPlayerRemoved(NetworkConnection conn, short playerControllerId)
	{
		Debug.LogError("THIS FUNCTION HAS BEEN CALLED AND NOT SURE WHAT IT DOES");
	}

	public override void OnLobbyServerDisconnect(NetworkConnection conn)
	{
		Debug.LogError("THIS FUNCTION HAS BEEN CALLED AND NOT SURE WHAT IT DOES");
	}
	public override bool OnLobbyServerSceneLoadedForPlayer(GameObject lobbyPlayer, GameObject gamePlayer)
	{
		if (_lobbyHooks)
		{
			_lobbyHooks.OnLobbyServerSceneLoadedForPlayer(this, lobbyPlayer, gamePlayer);
		}

		return true;
	}

	/// <summary>
	/// Empty slots are skipped, and &amp;= keeps the result false once any filled slot is not
	/// ready. For example, slots ready, empty, ready give true and start the countdown.
	/// </summary>
	public override void OnLobbyServerPlayersReady()
	{
		bool allready = true;
		for (int i = 0; i < lobbySlots.Length; ++i)
		{
			if (lobbySlots[i] != null)
				allready &= lobbySlots[i].readyToBegin;
		}

		if (allready)
			StartCoroutine(ServerCountdownCoroutine());
	}

	/// <summary>
	/// Counts down by each frame's deltaTime until the remaining time reaches zero or below, then
	/// switches every player to playScene. With 3 seconds at 60 frames per second, this takes about
	/// 180 frames. floorTime tracks whole seconds but is only stored.
	/// </summary>
	public IEnumerator ServerCountdownCoroutine()
	{
		float remainingTime = prematchCountdown;
		int floorTime = Mathf.FloorToInt(remainingTime);

		while (remainingTime > 0)
		{
			yield return null;

			remainingTime -= Time.deltaTime;
			int newFloorTime = Mathf.FloorToInt(remainingTime);

			if (newFloorTime != floorTime)
			{
				floorTime = newFloorTime;
			}
		}

		Debug.LogError("THIS FUNCTION HAS BEEN CALLED AND NOT SURE WHAT IT DOES");

		ServerChangeScene(playScene);
	}
	
	public override void OnClientConnect(NetworkConnection conn)
	{
		base.OnClientConnect(conn);
		Debug.Log("CLIENT CONNECTED YO!!!!");
	}
	
	public override void OnClientDisconnect(NetworkConnection conn)
	{
		Debug.LogError("CLIENT DISCONNECTED YO!!!!");
	}

	public override void OnClientError(NetworkConnection conn, int errorCode)
	{
		// Error code 6 is logged as a timeout; any other code is logged as its number.
		Debug.LogError("Cient error : " + (errorCode == 6 ? "timeout" : errorCode.ToString()));
	}
}
