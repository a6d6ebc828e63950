// Online: the network menu reached from the main menu, a Steam lobby hosted or joined, its settings,
// ready, the network match and leaving, with UNet's host, server and client in this process.
using System;
using System.Collections.Generic;
using System.Linq;
using Rewired;
using Steamworks;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using Xunit;

public class OnlineTests : GameTest, IDisposable {

	/// <summary>
	/// Every message that is not an exception, errors included, goes to logs. One test looks there
	/// for "You are the winner".
	/// </summary>
	readonly List<string> logs = new List<string> ();
	readonly List<string> exceptions = new List<string> ();
	readonly Action<LogType, string> onLog;

	public OnlineTests () {
		onLog = (t, m) => (t == LogType.Exception ? exceptions : logs).Add (m);
		Engine.Logged += onLog;
		// Exceptions that reach the local Steam's handler join the same list, so
		// Assert.Empty(exceptions) covers them too.
		SteamLocal.exceptionHandler = e => exceptions.Add (e.ToString ());
	}

	/// <summary>
	/// Re-implementing IDisposable routes the interface call here. This hides GameTest's Dispose,
	/// removes the log handler and then calls the base.
	/// </summary>
	public new void Dispose () {
		Engine.Logged -= onLog;
		base.Dispose ();
	}

	static CustomLobbyManager Lobby { get { return CustomLobbyManager.instance; } }
	static NetworkMenuGUI Gui { get { return NetworkControl.instance.guiComp; } }
	static CSteamID LobbyId { get { return NetworkControl.instance.lobbyID; } }
	static Player Input { get { return ReInput.players.GetPlayer (0); } }

	/// <summary>
	/// Text of one cell in a row. For a lobby character row, cells 0 to 3 are number, name, colour
	/// and ready, for example "1", "Player", "BLUE", "FALSE".
	/// </summary>
	static string Row (GameObject row, int child) {
		return row.transform.GetChild (child).GetComponent<Text> ().text;
	}

	// The main menu's online button, then "Load" takes the game to "Network_Main".
	void ToNetworkMain () {
		StartToMainMenu ();
		MainMenuControl.instance.GetComponent<MainMenuGUI> ().LoadOnlineMenu ();
		// Waits up to 10 seconds for the network scene and its lobby manager, then one more step.
		Assert.True (Engine.RunUntil (() => SceneName == "Network_Main" && Lobby != null, 10f));
		Engine.Step ();
	}

	void HostLobby () {
		ToNetworkMain ();
		CreateLobby ();
	}

	/// <summary>
	/// The Steam lobby results are queued rather than returned, so the loading screen shows first.
	/// The lobby menu appears once they arrive, within a second.
	/// </summary>
	void CreateLobby () {
		Lobby.CreateLobby ();
		Assert.True (Gui.loadingScreen.activeSelf);
		Assert.True (Engine.RunUntil (() => Gui.lobbyMenu.activeSelf, 1f));
	}

	// The host's start button: it publishes the "ready" member data and sends the lobby player's
	// ready message, which the countdown waits for.
	void Ready () {
		Lobby.hostStartButton.GetComponent<Button> ().onClick.Invoke ();
	}

	NetworkPlayerController ToMatch () {
		Ready ();
		// After ready, the countdown has up to 4 seconds to load the match scene. The local player
		// is the one returned.
		Assert.True (Engine.RunUntil (() => SceneName == "Network_Level_Finale", 4f));
		Engine.Run (0.2f);
		return UnityEngine.Object.FindObjectsOfType<NetworkPlayerController> ().Single (p => p.isLocalPlayer);
	}

	CSteamID FriendsLobby () {
		// A public four-place lobby owned by "Friend", filled as key and value pairs with the data
		// a host writes.
		return SteamLocal.AddLobby ("Friend", ELobbyType.k_ELobbyTypePublic, 4, "lobbyIp", "10.0.0.2", "lobbyPort", "17778",
			"lobbyHost", "Friend", "matchProgress", "IN LOBBY", "matchTypeName", "TEAM SCORE", "level", "Network_Level_Finale",
			"matchType", "SCORE", "matchLimit", "7", "teamMode", "True", "friendlyFire", "False", "startingBullet", "PISTOL");
	}

	[Fact]
	public void TheHostCreatesTheLobbyWritesItsDataAndStartsTheHost () {
		ToNetworkMain ();
		Assert.True (Gui.networkMainMenu.activeSelf);
		// Before any lobby exists, the menu shows the default local address and port.
		Assert.Equal ("IP: 127.0.0.1   PORT: 17778", Gui.connectionText.text);

		CreateLobby ();

		Assert.True (Lobby.hostMenu.activeSelf && !Lobby.playerMenu.activeSelf);
		string[] keys = { "lobbyIp", "lobbyPort", "lobbyHost", "matchProgress", "level", "matchTypeName", "matchType", "matchLimit", "teamMode", "friendlyFire", "startingBullet" };
		// The host writes its own persona name and the default settings: a score match to 10, no
		// teams, no friendly fire and pistols.
		Assert.Equal (new [] { "127.0.0.1", "17778", "Player", "IN LOBBY", "Network_Level_Finale", "SCORE", "SCORE", "10", "False", "False", "PISTOL" },
			keys.Select (k => SteamMatchmaking.GetLobbyData (LobbyId, k)));
		Assert.True (NetworkServer.active);
		Assert.Equal (17778, NetworkManager.singleton.networkPort);
		// Row 0 is the host: number 1, its name, BLUE and not ready. Row 1 has no name, since
		// nobody else has joined.
		Assert.Equal (new [] { "1", "Player", "BLUE", "FALSE" }, Enumerable.Range (0, 4).Select (i => Row (Gui.lobbyCharacters [0], i)));
		Assert.Equal ("", Row (Gui.lobbyCharacters [1], 1));
		Assert.Empty (exceptions);
	}

	// Score and pistol are the only match type and bullet online: any other is set back to them.
	[Theory]
	[InlineData ("IncreaseMatchLimit", 10, "matchLimit", "11")]
	[InlineData ("IncreaseMatchLimit", 20, "matchLimit", "20")]
	[InlineData ("DecreaseMatchLimit", 1, "matchLimit", "1")]
	[InlineData ("UpdateTeamMode", 10, "teamMode", "True")]
	[InlineData ("UpdateFriendlyFire", 10, "friendlyFire", "True")]
	[InlineData ("IncreaseMatchType", 10, "matchType", "SCORE")]
	[InlineData ("DecreaseStartingBulletType", 10, "startingBullet", "PISTOL")]
	public void EachHostSettingIsWrittenToTheLobby (string setting, int limit, string key, string value) {
		HostLobby ();
		// The key is blanked, and GameData is set to a survival match with rockets, so the assert
		// sees only what the named call writes.
		SteamMatchmaking.SetLobbyData (LobbyId, key, "");
		GameData.multiplayerMatchLimit = limit;
		GameData.multiplayerMatchType = GameData.MatchType.survival;
		GameData.multiplayerStartingBullet = GameData.BulletType.rocket;

		// Each call is made by name through reflection. For example, IncreaseMatchLimit turns 10
		// into 11 but leaves 20 at 20, and DecreaseMatchLimit leaves 1 at 1.
		typeof (CustomLobbyManager).GetMethod (setting).Invoke (Lobby, null);

		Assert.Equal (value, SteamMatchmaking.GetLobbyData (LobbyId, key));
		if (key == "matchType") {
			Assert.Equal (GameData.MatchType.score, GameData.multiplayerMatchType);
		} else if (key == "startingBullet") {
			Assert.Equal (GameData.BulletType.pistol, GameData.multiplayerStartingBullet);
		}
	}

	[Fact]
	public void AGuestListsTheLobbiesJoinsOneAndReadsItsSettings () {
		ToNetworkMain ();
		// The lobby exists before the search, so the list has it.
		FriendsLobby ();

		Lobby.SearchIfAnyLobbiesAvailable ();
		Assert.True (Engine.RunUntil (() => Gui.lobbyListMenu.activeSelf, 1f));
		Assert.Equal ("1 MATCH FOUND", Gui.lobbyListText.text);
		// A row shows the host, the match type's name and the match progress; the second row stays
		// hidden.
		Assert.Equal (new [] { "Friend", "TEAM SCORE", "IN LOBBY" }, Enumerable.Range (0, 3).Select (i => Row (Gui.lobbyListEntries [0], i)));
		Assert.False (Gui.lobbyListEntries [1].activeSelf);

		Gui.lobbyListEntries [0].GetComponent<Button> ().onClick.Invoke ();
		Assert.True (Engine.RunUntil (() => Gui.lobbyMenu.activeSelf, 1f));
		Engine.Step ();

		Assert.True (Lobby.playerMenu.activeSelf && !Lobby.hostMenu.activeSelf);
		// The lobby's matchLimit "7" and teamMode "True" show as "7 KILLS" and "ON" and set
		// GameData.teamMode.
		Assert.Equal ("7 KILLS", Lobby.playerMatchLimitText.text);
		Assert.Equal ("ON", Lobby.playerTeamModeText.text);
		Assert.True (GameData.teamMode);
		// The client connects to the address and port written in the lobby data.
		Assert.Equal ("10.0.0.2", NetworkManager.singleton.networkAddress);
		Assert.Equal (17778, NetworkManager.singleton.networkPort);
		Assert.True (NetworkManager.singleton.client.isConnected);
		// The guest is row 1 and starts as not ready; its ready button flips the row to TRUE.
		Assert.Equal ("Player", Row (Gui.lobbyCharacters [1], 1));
		Assert.Equal ("FALSE", Row (Gui.lobbyCharacters [1], 3));
		Lobby.playerReadyButton.GetComponent<Button> ().onClick.Invoke ();
		Engine.Step ();
		Assert.Equal ("TRUE", Row (Gui.lobbyCharacters [1], 3));
		Assert.Empty (exceptions);
	}

	// The host closed the lobby and left it: Steam refuses the join, the error screen shows.
	[Fact]
	public void AClosedLobbyIsRefusedOnJoin () {
		HostLobby ();
		CSteamID closed = LobbyId;
		// The host was the only member, so leaving ends the lobby, and joining it then gets a
		// "doesn't exist" answer.
		Gui.LeaveLobby ();

		Lobby.JoinLobby (closed);
		Assert.True (Engine.RunUntil (() => Gui.errorScreen.activeSelf, 1f));

		Assert.Equal ("UNABLE TO JOIN MATCH", Gui.errorText.text);
		Assert.Null (NetworkManager.singleton.client);
		Assert.Empty (exceptions);
	}

	[Theory]
	[InlineData ("10.0.0.2", "17778", true)]
	[InlineData ("", "17778", false)]
	[InlineData ("10.0.0.2", "", false)]
	[InlineData ("10.0.0.2", "port", false)]
	public void TheManualConnectionNeedsAnAddressAndANumberedPort (string address, string port, bool connects) {
		ToNetworkMain ();
		Gui.LoadManualConnectionMenu ();
		NetworkManualConnection manual = Gui.manualConnectionMenu.GetComponentInChildren<NetworkManualConnection> ();
		manual.connectionIP.text = address;
		manual.connectionPort.text = port;

		// A port that is not a number may throw FormatException out of MakeManualConnection.
		// Either way no client is made, and the menu stays open unless the connection was made.
		Exception thrown = Record.Exception (manual.MakeManualConnection);

		Assert.True (thrown == null || thrown is FormatException);
		Assert.Equal (connects, NetworkManager.singleton.client != null);
		Assert.Equal (!connects, Gui.manualConnectionMenu.activeSelf);
	}

	[Fact]
	public void ColourAndReadyArePublishedAndWhenAllAreReadyTheCountdownLoadsTheNetworkLevel () {
		HostLobby ();

		Lobby.IncreasePlayerColor ();
		// One step up from BLUE is RED. Two steps down from RED pass BLUE and wrap to the last
		// colour.
		Assert.Equal ("RED", SteamMatchmaking.GetLobbyMemberData (LobbyId, SteamUser.GetSteamID (), "color"));
		Lobby.DecreasePlayerColor ();
		Lobby.DecreasePlayerColor ();
		Assert.Equal (GameData.GetColorName (GameData.numberOfCharacterColors - 1), Lobby.hostColorText.text);

		Ready ();
		Engine.Run (0.5f);
		Assert.Equal ("TRUE", SteamMatchmaking.GetLobbyMemberData (LobbyId, SteamUser.GetSteamID (), "ready"));
		Assert.Equal ("TRUE", Row (Gui.lobbyCharacters [0], 3));
		// Half a second after ready the countdown is still running in the lobby scene; the match
		// loads within 3 seconds more.
		Assert.Equal ("Network_Main", SceneName);
		Assert.True (Engine.RunUntil (() => SceneName == "Network_Level_Finale", 3f));
		Engine.Run (0.2f);

		NetworkPlayerController player = UnityEngine.Object.FindObjectsOfType<NetworkPlayerController> ().Single ();
		Assert.True (player.isLocalPlayer);
		Assert.Equal ("Player", player.playerName);
		// The player stands at one of the start positions.
		Assert.Contains (UnityEngine.Object.FindObjectsOfType<NetworkStartPosition> (), s => s.transform.position == player.transform.position);
		Assert.Empty (exceptions);
	}

	// A second client's player, as the server spawns it; it respawns when its own client asks.
	[Fact]
	public void TheMatchMovesAttacksShootsKillsAndEndsAtTheScoreLimit () {
		HostLobby ();
		// Lowers the limit from its default of 10 to 3 kills, one press at a time.
		while (GameData.multiplayerMatchLimit > 3) {
			Lobby.DecreaseMatchLimit ();
		}
		NetworkPlayerController player = ToMatch ();
		NetworkPlayerController other = UnityEngine.Object.Instantiate (Lobby.gamePlayerPrefab, new Vector3 (0f, 0f, 3f), Quaternion.identity).GetComponent<NetworkPlayerController> ();
		NetworkServer.Spawn (other.gameObject);
		Engine.Step ();
		Collider otherBody = other.GetComponent<CharacterController> ();
		NetworkMeleeWeaponController katana = player.meleeWeapon.GetComponent<NetworkMeleeWeaponController> ();
		// Each slash first revives the other player, which may be dead from the last kill, then
		// attacks and sends the katana's trigger hit.
		Action slash = () => {
			other.CmdResetPlayerOnAllClients ();
			Input.Press ("Attack");
			Engine.Step ();
			Assert.True (katana.isAttacking);
			Engine.SendPhysicsMessage (katana.gameObject, "OnTriggerEnter", otherBody);
			Assert.Equal (GameData.CharacterState.dead, other.state);
		};

		Vector3 start = player.transform.position;
		// Half a second of forward input moves the player more than one unit along z.
		Input.SetAxis ("Move", 1f);
		Engine.Run (0.5f);
		Input.SetAxis ("Move", 0f);
		Assert.True (player.transform.position.z > start.z + 1f);

		slash ();
		Assert.Equal (1, player.playerScore);
		Engine.Run (0.5f);
		Assert.False (katana.isAttacking);
		Assert.Equal (GameData.CharacterState.stand, player.state);

		// The server's copy of the other player, which has no input player, dies in a pit it stands in.
		other.CmdResetPlayerOnAllClients ();
		// A plain object tagged LevelTrap, holding a dangerous pit trap whose BoxCollider is the
		// trigger.
		GameObject pit = new GameObject ("Pit") { tag = "LevelTrap" };
		LevelTrap trap = pit.AddComponent<LevelTrap> ();
		trap.levelTrap = GameData.LevelTraps.pit;
		trap.dangerous = true;
		Engine.SendPhysicsMessage (other.gameObject, "OnTriggerStay", pit.AddComponent<BoxCollider> ());
		// The pit kill gives no point: the first shot below brings the score from 1 to 2.
		Assert.Equal (GameData.CharacterState.dead, other.state);

		// A shot; the bullet destroys itself on the hit, and the next shot takes a new one.
		Action shoot = () => {
			other.CmdResetPlayerOnAllClients ();
			Engine.Run (0.5f);
			Input.Press ("Shoot");
			Engine.Run (0.1f);
			// Only one bullet exists, since the last one destroyed itself on its hit.
			NetworkBulletController bullet = UnityEngine.Object.FindObjectsOfType<NetworkBulletController> ().Single ();
			Assert.Equal (player.gameObject, bullet.shooter);
			Engine.SendPhysicsMessage (bullet.gameObject, "OnTriggerEnter", otherBody);
			Assert.Equal (GameData.CharacterState.dead, other.state);
		};
		shoot ();
		Assert.Equal (299, player.GetComponentInChildren<NetworkRangedWeaponController> ().ammo);
		Assert.Equal (2, player.playerScore);
		// Two kills are below the limit of 3; the third shot makes the player the winner.
		Assert.DoesNotContain ("You are the winner", logs);

		shoot ();
		Assert.Equal (3, player.playerScore);
		Assert.Contains ("You are the winner", logs);
		Assert.Equal (GameData.CameraType.levelWinner, CameraController.instance.cameraType);

		// Four seconds after the win everyone is back in the lobby, and can ready up again.
		Assert.True (Engine.RunUntil (() => SceneName == "Network_Main", 5f));
		Engine.Step ();
		Assert.True (Gui.lobbyMenu.activeSelf && Lobby.hostMenu.activeSelf);
		// Back in the lobby, the match players are gone and only the local lobby player holds a
		// slot.
		Assert.Empty (UnityEngine.Object.FindObjectsOfType<NetworkPlayerController> ());
		Assert.True (Lobby.lobbySlots.Single (p => p != null).isLocalPlayer);
		Ready ();
		Assert.True (Engine.RunUntil (() => SceneName == "Network_Level_Finale", 4f));
		Assert.Empty (exceptions);
	}

	[Fact]
	public void LeavingTheMatchClosesTheLobbyStopsTheHostAndGoesBackToTheMenu () {
		HostLobby ();
		CSteamID lobby = LobbyId;
		ToMatch ();

		// The host was the lobby's only member, so leaving ends it, and the member count for the
		// old id reads 0.
		Gui.LeaveLobby ();
		Assert.True (Engine.RunUntil (() => SceneName == "Network_Main", 1f));
		Engine.Step ();

		Assert.True (Gui.networkMainMenu.activeSelf && !Gui.lobbyMenu.activeSelf);
		Assert.False (NetworkServer.active);
		Assert.Null (NetworkManager.singleton.client);
		Assert.Equal (0, SteamMatchmaking.GetNumLobbyMembers (lobby));
		Assert.Empty (UnityEngine.Object.FindObjectsOfType<NetworkPlayerController> ());
		Assert.Empty (exceptions);
	}

	[Fact]
	public void AGuestGoesBackToTheMenuWhenTheHostClosesTheLobby () {
		ToNetworkMain ();
		CSteamID lobby = FriendsLobby ();
		Lobby.JoinLobby (lobby);
		Assert.True (Engine.RunUntil (() => Gui.lobbyMenu.activeSelf, 1f));

		// The owner marks the lobby CLOSED from its side, and the guest returns to the network
		// menu.
		SteamLocal.SetRemoteLobbyData (lobby, "matchProgress", "CLOSED");
		Assert.True (Engine.RunUntil (() => Gui.networkMainMenu.activeSelf, 1f));

		Assert.Null (NetworkManager.singleton.client);
		// The guest has left, so only the owner is counted.
		Assert.Equal (1, SteamMatchmaking.GetNumLobbyMembers (lobby));
		Assert.Empty (exceptions);
	}
}
