using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Steamworks;

/// <summary>
/// Cycles through the GUIs in the network main scene. Only one menu is shown at a time, and the
/// first button of the shown menu is selected.
/// </summary>
public class NetworkMenuGUI : MonoBehaviour {
	
	#region Network Menus
	[Header("Network Menus")]
	public GameObject networkMainMenu;
	public GameObject manualConnectionMenu;
	public GameObject loadingScreen;
	public GameObject errorScreen;
	public GameObject lobbyListMenu;
	public GameObject lobbyMenu;
	#endregion
	#region First Buttons
	[Header("First Buttons")]
	public GameObject networkMainMenuButton;
	public GameObject manualConnectionMenuButton;
	public GameObject errorScreenButton;
	public GameObject lobbyListMenuButton;
	#endregion
	#region Texts
	[Header("Texts")]
	public Text connectionText;
	public Text errorText;
	public Text lobbyListText;
	#endregion
	#region Lobby List
	/// <summary>
	/// One entry for each lobby that can be shown. Each needs a Button, a LobbyId, and host name,
	/// match type and match progress texts as children 0 to 2.
	/// </summary>
	[Header("Lobby List")]
	public GameObject[] lobbyListEntries;
	#endregion
	#region Lobby
	/// <summary>
	/// Four rows filled by CustomLobbyManager.UpdateLobbyPlayers, each with number, name, colour and
	/// ready texts as children 0 to 3.
	/// </summary>
	[Header("Lobby")]
	public GameObject[] lobbyCharacters;
	#endregion
	
	// Set while leaving, so a disconnect reported during the leave does not leave again.
	bool leavingLobby;
	
	#region Menus
	public void TurnOffAllMenus() {
		networkMainMenu.SetActive(false);
		manualConnectionMenu.SetActive(false);
		loadingScreen.SetActive(false);
		errorScreen.SetActive(false);
		lobbyListMenu.SetActive(false);
		lobbyMenu.SetActive(false);
	}
	
	public void LoadNetworkMainMenu() {
		TurnOffAllMenus();
		networkMainMenu.SetActive(true);
		SelectButton(networkMainMenuButton);
	}
	
	/// <summary>
	/// NetworkManualConnection hides this menu again once it starts the client.
	/// </summary>
	public void LoadManualConnectionMenu() {
		TurnOffAllMenus();
		manualConnectionMenu.SetActive(true);
		SelectButton(manualConnectionMenuButton);
	}
	
	/// <summary>
	/// Shown while a Steam call is pending. The call result replaces it with the next menu or the
	/// error screen.
	/// </summary>
	public void LoadLoadingScreen() {
		TurnOffAllMenus();
		loadingScreen.SetActive(true);
	}
	
	public void LoadErrorScreen(string errorMessage) {
		TurnOffAllMenus();
		errorScreen.SetActive(true);
		errorText.text = errorMessage;
		SelectButton(errorScreenButton);
	}
	
	public void LoadLobbyListMenu() {
		TurnOffAllMenus();
		lobbyListMenu.SetActive(true);
		SelectButton(lobbyListMenuButton);
	}
	#endregion
	
	#region Texts
	/// <summary>
	/// Shows the address and port this player hosts on, which others need for a manual
	/// connection.
	/// </summary>
	public void UpdateConnectionText() {
		connectionText.text = "IP: " + NetworkControl.instance.playerIpAddress + "   PORT: " + NetworkControl.instance.lobbyPort.ToString();
	}
	#endregion
	
	#region Lobby List
	/// <summary>
	/// Fills the entries from the Steam lobby list that was just received. Lobbies past the number
	/// of entries are left out, and unused entries are hidden. Pressing an entry joins its lobby.
	/// </summary>
	public void UpdateLobbyList(int numberOfLobbies) {
		for (int i = 0; i < lobbyListEntries.Length; i++) {
			if (i < numberOfLobbies) {
				CSteamID lobby = SteamMatchmaking.GetLobbyByIndex(i);
				
				lobbyListEntries[i].SetActive(true);
				LobbyId entryLobbyId = lobbyListEntries[i].GetComponent<LobbyId>();
				entryLobbyId.lobbyId = lobby;
				
				lobbyListEntries[i].transform.GetChild(0).GetComponent<Text>().text = SteamMatchmaking.GetLobbyData(lobby, "lobbyHost");
				lobbyListEntries[i].transform.GetChild(1).GetComponent<Text>().text = SteamMatchmaking.GetLobbyData(lobby, "matchTypeName");
				lobbyListEntries[i].transform.GetChild(2).GetComponent<Text>().text = SteamMatchmaking.GetLobbyData(lobby, "matchProgress");
				
				// The id is read from the entry when pressed, so a refreshed list joins the lobby
				// shown.
				Button entryButton = lobbyListEntries[i].GetComponent<Button>();
				entryButton.onClick.RemoveAllListeners();
				entryButton.onClick.AddListener(() => CustomLobbyManager.instance.JoinLobby(entryLobbyId.lobbyId));
			} else {
				lobbyListEntries[i].SetActive(false);
			}
		}
		
		if (numberOfLobbies == 0) {
			lobbyListText.text = "NO MATCHES FOUND";
		} else if (numberOfLobbies == 1) {
			lobbyListText.text = "1 MATCH FOUND";
		} else {
			lobbyListText.text = numberOfLobbies.ToString() + " MATCHES FOUND";
		}
		
		// With any lobby listed, the first entry is selected instead of the menu's button.
		if (numberOfLobbies > 0 && lobbyListEntries.Length > 0) {
			SelectButton(lobbyListEntries[0]);
		}
	}
	#endregion
	
	#region Lobby
	/// <summary>
	/// Called once the Steam lobby is created or joined. CustomLobbyManager shows the host or the
	/// guest menu and picks its first button.
	/// </summary>
	public void EnterLobby() {
		TurnOffAllMenus();
		lobbyMenu.SetActive(true);
		
		CustomLobbyManager.instance.ShowCorrectLobbyMenu();
		CustomLobbyManager.instance.UpdateLobbyPlayers();
		
		if (EventSystem.current != null) {
			SelectButton(EventSystem.current.firstSelectedGameObject);
		}
	}
	
	/// <summary>
	/// Stops the host or client, leaves the Steam lobby and goes back to the network main menu.
	/// </summary>
	public void LeaveLobby() {
		if (leavingLobby) {
			return;
		}
		leavingLobby = true;
		
		CustomLobbyManager.instance.LeaveLobby();
		LoadNetworkMainMenu();
		
		leavingLobby = false;
	}
	#endregion
	
	#region Selection
	void SelectButton(GameObject button) {
		if (EventSystem.current != null) {
			EventSystem.current.firstSelectedGameObject = button;
			EventSystem.current.SetSelectedGameObject(button);
		}
	}
	#endregion
}
