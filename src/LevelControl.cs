using Rewired;
using Steamworks;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;
using UnityEngine.AI;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;

/// <summary>
/// Only one instance survives Awake, and other scripts reach it through the static instance field.
/// OnDestroy clears that field only when it still points at this object, so destroying a duplicate
/// leaves the live controller reachable.
/// </summary>
public class LevelControl : MonoBehaviour {
	//Public Variables
	public static LevelControl instance;
	/// <summary>
	/// Receives InitializeLevelIntro at the end of Start and a delayed InitializeLevelIntro or
	/// RestartLevelSurvivalMode call from RestartLevel.
	/// </summary>
	public LevelIntro levelIntro;
	/// <summary>
	/// Four slots, one per character; a null slot is free. AddToCharacterList fills the first null
	/// slot, and RemoveFromCharacterList nulls the slot that matches by reference.
	/// </summary>
	[HideInInspector] public GameObject[] characters;
	/// <summary>
	/// Counts the non-null characters slots, incremented and decremented alongside them. Survival
	/// bots are kept out of this count, so in survival it counts only living players.
	/// </summary>
	[HideInInspector] public int charactersAlive;
	/// <summary>
	/// Created fresh in Start and only ever appended to through AddImportantObjectToList.
	/// </summary>
	[HideInInspector] public List<Transform> importantObjects;
	/// <summary>
	/// levelOngoing gates every spawn method and the repeating spawn coroutines. pauseAllowed is
	/// false while paused, and also during hit and death slow motion and at game over, so the pause
	/// button is ignored then. screenshotMode blocks pausing and the hit and death effects.
	/// </summary>
	[HideInInspector] public bool levelOngoing, pauseAllowed, screenshotMode;
	[Header("Audio")]
	public AudioMixerSnapshot masterSilentAudioSnapshot;
	/// <summary>
	/// Both arrays are indexed directly by GameData.musicVolume and GameData.sfxVolume, so each
	/// needs one snapshot per volume step. sfxAudioSnapshots[0] doubles as the silent sfx state in
	/// FadeMusicOut.
	/// </summary>
	public AudioMixerSnapshot[] musicAudioSnapshots, sfxAudioSnapshots;
	/// <summary>
	/// Played through a pooled sound effect object at the start of every survival wave.
	/// </summary>
	public AudioClip survivalWaveStart;
	[Header("GUI")]
	public GameObject demoModeGUI;
	/// <summary>
	/// Awake hides every one of these, then turns scoreGUI back on.
	/// </summary>
	public GameObject scoreGUI, pauseMenu, optionsMenu, gameplaySettingsMenu, postProcessingEffectsSettingsMenu, audioLanguageSettingsMenu, multiplayerGameOverMenu, levelChangeMultiplayer, deathEffectScreen;
	/// <summary>
	/// multiplayerPauseMenuTitle gets "PLAYER n PAUSE"; scoreTitle is enabled or disabled per mode
	/// in PauseLevel.
	/// </summary>
	public Text multiplayerPauseMenuTitle, scoreTitle;
	/// <summary>
	/// Four rows each, indexed by character slot or team number. Every row needs at least five
	/// children with a Text component: name, score, kills, deaths and kills minus deaths, in that
	/// order.
	/// </summary>
	public GameObject[] multiplayerPauseMenuCharacterStats, multiplayerPauseMenuTeamStats;
	/// <summary>
	/// Hidden in sandbox, survival and singleplayer, and whenever team mode is off; in team mode it
	/// is left in its current state.
	/// </summary>
	public GameObject multiplayerPauseMenuStatsSeparator;
	[Header("Layer Masks")]
	public LayerMask layerMaskAim;
	/// <summary>
	/// layerMaskAim is used to test whether a spawn point already has something on it.
	/// layerMaskSingleplayerSpawn does the same for the random singleplayer points, and
	/// layerMaskLevelProps limits the sword area effect.
	/// </summary>
	public LayerMask layerMaskSolid, layerMaskWeapon, layerMaskBullet, layerMaskEnvironment, layerMaskLevelProps, layerMaskSingleplayerSpawn, layerMaskSingleplayerBridgeBlockerSpawn;
	//Private Variables
	Transform[] spawnPositions;
	/// <summary>
	/// Index of the spawn point last returned by GetSpawnPosition, which skips that index on the
	/// next search. StartLevel resets it to 0, so index 0 is also skipped on the first search of
	/// each level.
	/// </summary>
	int lastSpawnPosition;
	/// <summary>
	/// Filled by GetLevelInformation from tagged objects and reset in place by RestartLevel.
	/// </summary>
	[HideInInspector] public WeaponPickUp[] weaponPickups;
	/// <summary>
	/// Filled from the "LevelProp" tag and reset in place on restart.
	/// </summary>
	LevelProp[] levelProps;
	/// <summary>
	/// Filled from the "LevelTrap" tag. StopAllEffects silences trap audio by trap type, and
	/// restarts reset each trap.
	/// </summary>
	LevelTrap[] levelTraps;
	/// <summary>
	/// Every object tagged "LevelObjective". The hills, stars, flag and starkiller fields below are
	/// picked out of this array.
	/// </summary>
	[HideInInspector] public LevelObjective[] levelObjectives;
	//Survival Mode Variables
	[HideInInspector] public int survivalWave, survivalLives;
	/// <summary>
	/// Per-slot survival state, separate from GameData.playersActive, which only says a slot is in
	/// the match. playersActive[i] means the player is alive, and playersRespawning[i] means a
	/// respawn has been invoked but has not spawned yet.
	/// </summary>
	[HideInInspector] public bool[] playersActive, playersRespawning;
	/// <summary>
	/// Bots of the current wave not yet spawned. A new wave is only queued once this reaches 0 and
	/// survivalBots is empty.
	/// </summary>
	[HideInInspector] public int numberOfBotsRemainingToSpawn;
	/// <summary>
	/// Shared list for survival wave bots, melee ninja bots (team -4) and singleplayer ghost bots.
	/// The melee and ghost spawners use its count as their cap.
	/// </summary>
	[HideInInspector] public List<GameObject> survivalBots;
	/// <summary>
	/// Set from the number of players in SurvivalGameModeInit: 3 for one player, 4 for two,
	/// otherwise 5.
	/// </summary>
	int numberOfWavesToGainExtraLife;
	//Juggernaut Mode Variables
	[HideInInspector] public GameObject juggernaut;
	/// <summary>
	/// Found once by searching levelObjectives and then kept, so later restarts reuse the same
	/// reference.
	/// </summary>
	[HideInInspector] public LevelObjective juggernautMask;
	//CaptureTheFlag Mode Variables
	[HideInInspector] public LevelObjective flag;
	[HideInInspector] public GameObject flagHolder;
	//KingOfTheHill Mode Variables
	GameObject[] hills;
	/// <summary>
	/// The hill currently active. NewHill deactivates it before choosing a different one.
	/// </summary>
	[HideInInspector] public GameObject activeHill;
	/// <summary>
	/// Reset to null, 0 and 0 each time NewHill picks a new hill.
	/// </summary>
	[HideInInspector] public GameObject king;
	[HideInInspector] public int kingsNumber;
	[HideInInspector] public int kingsTeam;
	//Targets Mode Variables
	[HideInInspector] public GameObject target;
	//Starboy Mode Variables
	[HideInInspector] public int starkillerCharacterNumber;
	/// <summary>
	/// Always allocated with two slots by GetLevelInformation. The first star found fills slot 0,
	/// and every later star overwrites slot 1.
	/// </summary>
	[HideInInspector] public Transform[] stars;
	/// <summary>
	/// The last objective of type starkiller found in the scene; RestartLevel hides it through its
	/// LevelObjective.
	/// </summary>
	[HideInInspector] public GameObject starkiller;
	//Singleplayer Mode Variables
	GameObject spawnRoom;
	/// <summary>
	/// The room used for random player spawn points in GetSingleplayerSpawnPosition;
	/// CreateSingleplayerLevel sets it to the spawn room.
	/// </summary>
	[HideInInspector] public GameObject activeRoom;
	/// <summary>
	/// A single pooled transform reused as the spawn point for every singleplayer player and ghost
	/// bot. Each spawn-position call moves this same object, so an earlier returned Transform moves
	/// with it.
	/// </summary>
	GameObject singleplayerSpawnObject;
	//Audio Variables
	AudioSource audioComp;
	//Rewired Variables
	Rewired.Player rewiredPlayer;
	//Leaderboard Variables
	private bool effectsAllowed;
	/// <summary>
	/// True only in the scene named "Level_50_Shades_of_Gray"; enables SwordHitAreaEffect.
	/// </summary>
	bool swordHitAreaEffect;
	/// <summary>
	/// One-shot flag: when set, ActivateDeathEffectScreen runs even after effects are turned off,
	/// shows the death screen, then clears the flag.
	/// </summary>
	[HideInInspector] public bool finalDeathEffect;
	/// <summary>
	/// Set in Start and cleared by ExitDemoMode, so the demo exit check in Update fires only once.
	/// </summary>
	bool demoModeActive;
	/// <summary>
	/// steamLeaderboardLoading blocks uploads while a find or upload request is pending;
	/// steamLeaderboardFound stops repeated lookups within this scene.
	/// </summary>
	bool steamLeaderboardLoading, steamLeaderboardFound;
	/// <summary>
	/// Set in Start to keep-best, and used for both the main and the alternate leaderboard uploads.
	/// </summary>
	ELeaderboardUploadScoreMethod s_leaderboardMethod;
	/// <summary>
	/// CallResult objects hold the callback binding for one pending Steam request each; the Alt
	/// pair serves the second leaderboard used in singleplayer.
	/// </summary>
	private CallResult<LeaderboardFindResult_t> m_findResult = new CallResult<LeaderboardFindResult_t>();
	private CallResult<LeaderboardScoreUploaded_t> m_uploadResult = new CallResult<LeaderboardScoreUploaded_t>();
	private CallResult<LeaderboardFindResult_t> m_findAltResult = new CallResult<LeaderboardFindResult_t>();
	private CallResult<LeaderboardScoreUploaded_t> m_uploadAltResult = new CallResult<LeaderboardScoreUploaded_t>();

	//Methods
	void Awake()
    {
        //Singleton Pattern
        if (instance)
        {
            // A second controller destroys its own GameObject and returns at once, so it never
            // hides the live instance's menus or touches timeScale.
            Destroy(this.gameObject);
            return;
        }
        //If this is the first instance - make this the singleton
        instance = this;
		// All overlays start hidden; the next line turns the score display back on on purpose.
		demoModeGUI.SetActive(false);
		scoreGUI.SetActive(false);
		pauseMenu.SetActive(false);
		optionsMenu.SetActive(false);
		gameplaySettingsMenu.SetActive(false);
		postProcessingEffectsSettingsMenu.SetActive(false);
		audioLanguageSettingsMenu.SetActive(false);
		multiplayerGameOverMenu.SetActive(false);
		levelChangeMultiplayer.SetActive(false);
		deathEffectScreen.SetActive(false);
		scoreGUI.SetActive(true);
		// With effectsAllowed, levelOngoing and finalDeathEffect all still at their default false
		// values, this call passes its first check and does nothing.
		ActivateDeathEffectScreen(Vector3.zero, 0, null, null);
		CancelInvoke("DeactivateDeathEffectScreen");
		// About 0.01 s later DeactivateDeathEffectScreen hides the death screen, sets pauseAllowed
		// to true and sets timeScale to 1. This runs after Start has already set pauseAllowed to
		// false.
		Invoke("DeactivateDeathEffectScreen", 0.01f);
		// Time.timeScale is global and survives scene loads, and the game-over and pause paths
		// leave it at 0, so each level starts by restoring it.
		Time.timeScale = 1f;
		if (GameData.mousePlatform)
		{
			// Mouse platforms hide the cursor during play; pause and game over show it again.
			Cursor.visible = false;
		}
	}

	/// <summary>
	/// Start runs after every Awake in the scene. GetLevelInformation has to run before any init
	/// routine, because those read spawnPositions, levelObjectives, hills and stars. The
	/// singleplayer layout is built here, before the intro, so the rooms exist when
	/// SingleplayerGameModeInit places the player.
	/// </summary>
	void Start()
	{
		//Initialization of variables
		charactersAlive = 0;
		// Fixed at four slots, one per possible character.
		characters = new GameObject[4];
		importantObjects = new List<Transform>();
		finalDeathEffect = false;
		levelOngoing = false;
		pauseAllowed = false;
		screenshotMode = false;
		survivalBots = new List<GameObject>();
		playersActive = new bool[4];
		playersRespawning = new bool[4];
		// Any key or UI axis input in demo mode then leaves the demo once.
		demoModeActive = true;
		steamLeaderboardFound = false;
		steamLeaderboardLoading = false;
		s_leaderboardMethod = ELeaderboardUploadScoreMethod.k_ELeaderboardUploadScoreMethodKeepBest;
		//Initialization of variables finished
		//Control Variables
		rewiredPlayer = ReInput.players.GetPlayer(0);
		// The "Gameplay" map is turned off again for all four players in DeactivatePlayerControls.
		rewiredPlayer.controllers.maps.SetMapsEnabled(true, "Gameplay");
		//Control Variables finished
		//Audio Variables
		audioComp = GetComponent<AudioSource>() as AudioSource;
		//Audio Variables finished
		//Level Information
		GetLevelInformation();
		//Level Information finished
		//Singleplayer Level Creation
		if (GameData.gameMode == GameData.GameMode.singleplayer)
		{
			// Rooms, bridges, exit and navmesh bounds are set up here, once per scene load;
			// singleplayer restarts reload the scene instead of rebuilding in place.
			CreateSingleplayerLevel();
		}
		//Singleplayer Level Creation finished
		//Swordhit Area Effect
		if (SceneManager.GetActiveScene().name == "Level_50_Shades_of_Gray")
		{
			swordHitAreaEffect = true;
		}
		else
		{
			swordHitAreaEffect = false;
		}
		//Swordhit Area Effect finished
		//Play the different levels music
		if (LevelDesignController.instance.levelMusic)
		{
			// When LevelDesignController has no music assigned, the error is logged and whatever
			// clip the AudioSource already holds is played.
			GetComponent<AudioSource>().clip = LevelDesignController.instance.levelMusic;
		}
		else
		{
			Debug.LogError("No level music assigned");
		}
		// Plays the component cached above, which is the same AudioSource whose clip was just
		// replaced.
		audioComp.Play();
		//Introduction to the level (with waiting loop until you can start)
		levelIntro.InitializeLevelIntro();
	}
	
	/// <summary>
	/// Polled every frame: re-hides the cursor once play resumes, handles the options shortcut in
	/// demo builds, and watches for demo exit or the pause button.
	/// </summary>
	void Update()
    {
		// All three conditions mean gameplay is running unpaused, which covers the cursor left
		// visible after unpausing.
		if (GameData.mousePlatform && Cursor.visible && pauseAllowed && Time.timeScale > 0f)
		{
			Cursor.visible = false;
		}
		//Debug Variables (Key)
		if (GameData.demoMode)
		{
			// GameData.demoMode is a separate flag from GameMode.demo. The L key only works while
			// the pause menu is open.
			if (Input.GetKeyDown(KeyCode.L) && pauseMenu.activeInHierarchy)
			{
				LoadOptionsMenu();
				// Returning skips the pause check for this frame.
				return;
			}
		}
		// In the demo game mode the pause button is never polled; the first key or stick input
		// ends the demo.
		if (GameData.gameMode == GameData.GameMode.demo)
		{
			if (demoModeActive)
			{
				// Input.anyKey covers keyboard and mouse, and the two Rewired axes cover stick or
				// d-pad movement from player 0.
				if (Input.anyKey || rewiredPlayer.GetAxis("UIHorizontal") != 0f || rewiredPlayer.GetAxis("UIVertical") != 0f)
				{
					ExitDemoMode();
				}
			}
		}
		else
		{
			//Update Pause (Button - Start)
			if (rewiredPlayer.GetButtonDown("Pause") && pauseAllowed)
			{
				// This branch needs pauseAllowed, so UpdatePause always takes its PauseLevel
				// branch from here; the button pauses but does not unpause. rewiredPlayer stays on
				// whoever paused last, because ActivateUIControls replaces it, so that player's
				// Pause button is the one watched afterwards.
				UpdatePause(rewiredPlayer.id);
			}
		}
	}

	/// <summary>
	/// Public entry that starts play. It cancels any pending invoke of itself, sets the run flags,
	/// clears the character slots and dispatches to one init routine. Game modes and match types
	/// not listed in the switch spawn no one.
	/// </summary>
	public void StartLevel()
	{
		//Invoke cancellation
		CancelInvoke("StartLevel");

		//Screenshot mode initialisation
		levelOngoing = true;
		pauseAllowed = true;
		screenshotMode = false;

		//Set effects allowed parameter to true after initialisation
		effectsAllowed = true;

		//Final effect
		finalDeathEffect = false;

		//Initialization of variables
		lastSpawnPosition = 0;
		charactersAlive = 0;
		// Array.Clear sets all four slots to null, so AddToCharacterList can find free slots
		// again.
		System.Array.Clear(characters, 0, characters.Length);
		//Initialization of variables finished

		switch (GameData.gameMode)
		{
			case GameData.GameMode.sandbox:
				SandboxGameModeInit();
				break;
			case GameData.GameMode.multiplayer:
				// score, scoreHardcore and stock share the plain versus spawn.
				if (GameData.multiplayerMatchType == GameData.MatchType.score ||
					GameData.multiplayerMatchType == GameData.MatchType.scoreHardcore ||
					GameData.multiplayerMatchType == GameData.MatchType.stock)
				{
					VersusGameModeInit();
				}
				else if (GameData.multiplayerMatchType == GameData.MatchType.survival)
				{
					SurvivalGameModeInit();
					// The lookup is skipped when Steam is not initialized or a board was already
					// found in this scene.
					GetNewSteamLeaderboard("Survival Wave");
				}
				else if (GameData.multiplayerMatchType == GameData.MatchType.juggernaut)
				{
					JuggernautGameModeInit();
				}
				else if (GameData.multiplayerMatchType == GameData.MatchType.kingOfTheHill)
				{
					KingOfTheHillGameModeInit();
				}
				else if (GameData.multiplayerMatchType == GameData.MatchType.captureTheFlag)
				{
					CaptureTheFlagGameModeInit();
				}
				else if (GameData.multiplayerMatchType == GameData.MatchType.arenaGods)
				{
					ArenaGodsGameModeInit();
				}
				// Multiplayer match types without a branch here start with no one spawned.
				break;
			case GameData.GameMode.minigames:
				if (GameData.multiplayerMatchType == GameData.MatchType.soccer)
				{
					SoccerGameModeInit();
				}
				else if (GameData.multiplayerMatchType == GameData.MatchType.targets)
				{
					TargetsGameModeInit();
				}
				else if (GameData.multiplayerMatchType == GameData.MatchType.akuto)
				{
					AkutoGameModeInit();
				}
				else if (GameData.multiplayerMatchType == GameData.MatchType.melee)
				{
					MeleeGameModeInit();
				}
				else if (GameData.multiplayerMatchType == GameData.MatchType.starboy)
				{
					StarboyGameModeInit();
				}
				// Minigame match types without a branch here also start with no one spawned.
				break;
			case GameData.GameMode.singleplayer:
				// Both leaderboard lookups are requested before the player spawns; their callbacks
				// store the handles in GameData when Steam answers.
				GetNewSteamLeaderboard("Singleplayer High Score");
				GetNewAltSteamLeaderboard("Singleplayer Completion Time");
				SingleplayerGameModeInit();
				break;
			// Only the score match type is set up in demo mode, with the demo overlay shown on top
			// of the normal versus spawn.
			case GameData.GameMode.demo:
				if (GameData.multiplayerMatchType == GameData.MatchType.score)
				{
					VersusGameModeInit();
					demoModeGUI.SetActive(true);
				}
				break;
		}
	}
	/// <summary>
	/// Spawns each of the four slots as a player, or as a bot if that slot has no player, at the
	/// designer spawn point with the same index. When the designer did not give exactly four
	/// points, every entry stays null and each SpawnPlayerN/SpawnBotN picks a random free point
	/// instead.
	/// </summary>
	void SandboxGameModeInit()
	{
		Transform[] tmpSpawnPositions = new Transform[4];
		// Needs a LevelDesignController in the scene and exactly four points; with three or five
		// points, all four spawns go random.
		if (LevelDesignController.instance && LevelDesignController.instance.spawnPositions.Length == 4)
		{
			for (int i = 0; i < 4; i++)
			{
				tmpSpawnPositions[i] = LevelDesignController.instance.spawnPositions[i];
			}
		}
		//Spawn Player 1
		if (GameData.playersActive[0])
		{
			// A slot with both a player and a bot flag set spawns the player only.
			SpawnPlayer1(tmpSpawnPositions[0]);
		}
		else if (GameData.botsActive[0])
		{
			SpawnBot1(tmpSpawnPositions[0]);
		}
		//Spawn Player 2
		if (GameData.playersActive[1])
		{
			SpawnPlayer2(tmpSpawnPositions[1]);
		}
		else if (GameData.botsActive[1])
		{
			SpawnBot2(tmpSpawnPositions[1]);
		}
		//Spawn Player 3
		if (GameData.playersActive[2])
		{
			SpawnPlayer3(tmpSpawnPositions[2]);
		}
		else if (GameData.botsActive[2])
		{
			SpawnBot3(tmpSpawnPositions[2]);
		}
		//Spawn Player 4
		if (GameData.playersActive[3])
		{
			SpawnPlayer4(tmpSpawnPositions[3]);
		}
		else if (GameData.botsActive[3])
		{
			SpawnBot4(tmpSpawnPositions[3]);
		}
	}
	/// <summary>
	/// Same spawn pattern as sandbox. The modes only differ in which characters are registered in
	/// SpawnPlayer/SpawnBot and in KillAllowed and ScoreUpdateAllowed.
	/// </summary>
	void VersusGameModeInit()
	{
		Transform[] tmpSpawnPositions = new Transform[4];
		if (LevelDesignController.instance && LevelDesignController.instance.spawnPositions.Length == 4)
		{
			for (int i = 0; i < 4; i++)
			{
				tmpSpawnPositions[i] = LevelDesignController.instance.spawnPositions[i];
			}
		}
		//Spawn Player 1
		if (GameData.playersActive[0])
		{
			SpawnPlayer1(tmpSpawnPositions[0]);
		}
		else if (GameData.botsActive[0])
		{
			SpawnBot1(tmpSpawnPositions[0]);
		}
		//Spawn Player 2
		if (GameData.playersActive[1])
		{
			SpawnPlayer2(tmpSpawnPositions[1]);
		}
		else if (GameData.botsActive[1])
		{
			SpawnBot2(tmpSpawnPositions[1]);
		}
		//Spawn Player 3
		if (GameData.playersActive[2])
		{
			SpawnPlayer3(tmpSpawnPositions[2]);
		}
		else if (GameData.botsActive[2])
		{
			SpawnBot3(tmpSpawnPositions[2]);
		}
		//Spawn Player 4
		if (GameData.playersActive[3])
		{
			SpawnPlayer4(tmpSpawnPositions[3]);
		}
		else if (GameData.botsActive[3])
		{
			SpawnBot4(tmpSpawnPositions[3]);
		}
	}
	/// <summary>
	/// Spawns only the human players; enemies come later in waves from SpawnSurvivalWaveBots.
	/// Lives, per-slot alive and respawn flags, and the bot list all start empty.
	/// </summary>
	void SurvivalGameModeInit()
	{
		survivalWave = 0;
		// Pushes the value through UpdateSurvivalLives so the lives display resets along with the
		// field.
		survivalLives = 0;
		UpdateSurvivalLives(survivalLives);
		// A default that the player count below always overwrites.
		numberOfWavesToGainExtraLife = 5;
		int currentNumberOfPlayers = 0;
		numberOfBotsRemainingToSpawn = 0;
		// Bots left from a previous run must not count toward the first wave's end check.
		survivalBots.Clear();
		for (int i = 0; i < 4; i++)
		{
			// Sets the local flags for all four slots; SpawnPlayer sets playersActive[i] back to
			// true for each player that actually spawns.
			playersRespawning[i] = false;
			playersActive[i] = false;
		}
		// Same designer-point copy as the other modes; null entries fall back to random spawn
		// points.
		Transform[] tmpSpawnPositions = new Transform[4];
		if (LevelDesignController.instance && LevelDesignController.instance.spawnPositions.Length == 4)
		{
			for (int i = 0; i < 4; i++)
			{
				tmpSpawnPositions[i] = LevelDesignController.instance.spawnPositions[i];
			}
		}
		//Spawn Player 1
		if (GameData.playersActive[0])
		{
			SpawnPlayer1(tmpSpawnPositions[0]);
			// Counts the players spawned, which sets how often an extra life is earned.
			currentNumberOfPlayers++;
		}
		//Spawn Player 2
		if (GameData.playersActive[1])
		{
			SpawnPlayer2(tmpSpawnPositions[1]);
			currentNumberOfPlayers++;
		}
		//Spawn Player 3
		if (GameData.playersActive[2])
		{
			SpawnPlayer3(tmpSpawnPositions[2]);
			currentNumberOfPlayers++;
		}
		//Spawn Player 4
		if (GameData.playersActive[3])
		{
			SpawnPlayer4(tmpSpawnPositions[3]);
			currentNumberOfPlayers++;
		}
		//Number of Waves to gain extra life
		if (currentNumberOfPlayers == 1)
		{
			numberOfWavesToGainExtraLife = 3;
		}
		else if (currentNumberOfPlayers == 2)
		{
			numberOfWavesToGainExtraLife = 4;
		}
		else
		{
			numberOfWavesToGainExtraLife = 5;
		}
		// The first wave starts four seconds after play begins, scheduled by method name.
		Invoke("StartNewSurvivalWave", 4.0f);
	}
	/// <summary>
	/// Resets every level objective, clears the current juggernaut, finds the mask objective if
	/// none is cached yet, then spawns the same way as versus.
	/// </summary>
	void JuggernautGameModeInit()
	{
		//Reset all level objectives
		for (int i = 0; i < levelObjectives.Length; i++)
		{
			levelObjectives[i].ResetLevelObjective();
		}
		//Find the Juggernaut and Juggernaut Mask
		juggernaut = null;
		// Searched only while no mask is cached; the first juggernautMask objective in
		// levelObjectives wins.
		if (!juggernautMask)
		{
			for (int i = 0; i < levelObjectives.Length; i++)
			{
				if (levelObjectives[i].levelObjective == GameData.LevelObjectives.juggernautMask)
				{
					juggernautMask = levelObjectives[i];
					break;
				}
			}
		}

		//Temporary Spawn position variables
		Transform[] tmpSpawnPositions = new Transform[4];
		if (LevelDesignController.instance && LevelDesignController.instance.spawnPositions.Length == 4)
		{
			for (int i = 0; i < 4; i++)
			{
				tmpSpawnPositions[i] = LevelDesignController.instance.spawnPositions[i];
			}
		}
		//Spawn Player 1
		if (GameData.playersActive[0])
		{
			SpawnPlayer1(tmpSpawnPositions[0]);
		}
		else if (GameData.botsActive[0])
		{
			SpawnBot1(tmpSpawnPositions[0]);
		}
		//Spawn Player 2
		if (GameData.playersActive[1])
		{
			SpawnPlayer2(tmpSpawnPositions[1]);
		}
		else if (GameData.botsActive[1])
		{
			SpawnBot2(tmpSpawnPositions[1]);
		}
		//Spawn Player 3
		if (GameData.playersActive[2])
		{
			SpawnPlayer3(tmpSpawnPositions[2]);
		}
		else if (GameData.botsActive[2])
		{
			SpawnBot3(tmpSpawnPositions[2]);
		}
		//Spawn Player 4
		if (GameData.playersActive[3])
		{
			SpawnPlayer4(tmpSpawnPositions[3]);
		}
		else if (GameData.botsActive[3])
		{
			SpawnBot4(tmpSpawnPositions[3]);
		}
	}
	/// <summary>
	/// Resets objectives and activates the first hill through NewHill before spawning. NewHill
	/// keeps rescheduling itself every 20 s while levelOngoing is true, and it is already true
	/// here.
	/// </summary>
	void KingOfTheHillGameModeInit()
	{
		//Reset all level objectives
		for (int i = 0; i < levelObjectives.Length; i++)
		{
			levelObjectives[i].ResetLevelObjective();
		}
		//Set King of the Hill to null
		activeHill = null;
		//Invoke new Hill
		NewHill();

		//Temporary Spawn position variables
		Transform[] tmpSpawnPositions = new Transform[4];
		if (LevelDesignController.instance && LevelDesignController.instance.spawnPositions.Length == 4)
		{
			for (int i = 0; i < 4; i++)
			{
				tmpSpawnPositions[i] = LevelDesignController.instance.spawnPositions[i];
			}
		}
		//Spawn Player 1
		if (GameData.playersActive[0])
		{
			SpawnPlayer1(tmpSpawnPositions[0]);
		}
		else if (GameData.botsActive[0])
		{
			SpawnBot1(tmpSpawnPositions[0]);
		}
		//Spawn Player 2
		if (GameData.playersActive[1])
		{
			SpawnPlayer2(tmpSpawnPositions[1]);
		}
		else if (GameData.botsActive[1])
		{
			SpawnBot2(tmpSpawnPositions[1]);
		}
		//Spawn Player 3
		if (GameData.playersActive[2])
		{
			SpawnPlayer3(tmpSpawnPositions[2]);
		}
		else if (GameData.botsActive[2])
		{
			SpawnBot3(tmpSpawnPositions[2]);
		}
		//Spawn Player 4
		if (GameData.playersActive[3])
		{
			SpawnPlayer4(tmpSpawnPositions[3]);
		}
		else if (GameData.botsActive[3])
		{
			SpawnBot4(tmpSpawnPositions[3]);
		}
	}
	/// <summary>
	/// Resets every objective, clears the flag holder and resets the flag itself before the usual
	/// spawn.
	/// </summary>
	void CaptureTheFlagGameModeInit()
	{
		//Reset all level objectives
		for (int i = 0; i < levelObjectives.Length; i++)
		{
			levelObjectives[i].ResetLevelObjective();
		}
		//Set flag holder to null
		flagHolder = null;
		//Reset flag manually
		flag.ResetLevelObjective();

		//Temporary Spawn position variables
		Transform[] tmpSpawnPositions = new Transform[4];
		if (LevelDesignController.instance && LevelDesignController.instance.spawnPositions.Length == 4)
		{
			for (int i = 0; i < 4; i++)
			{
				tmpSpawnPositions[i] = LevelDesignController.instance.spawnPositions[i];
			}
		}
		//Spawn Player 1
		if (GameData.playersActive[0])
		{
			SpawnPlayer1(tmpSpawnPositions[0]);
		}
		else if (GameData.botsActive[0])
		{
			SpawnBot1(tmpSpawnPositions[0]);
		}
		//Spawn Player 2
		if (GameData.playersActive[1])
		{
			SpawnPlayer2(tmpSpawnPositions[1]);
		}
		else if (GameData.botsActive[1])
		{
			SpawnBot2(tmpSpawnPositions[1]);
		}
		//Spawn Player 3
		if (GameData.playersActive[2])
		{
			SpawnPlayer3(tmpSpawnPositions[2]);
		}
		else if (GameData.botsActive[2])
		{
			SpawnBot3(tmpSpawnPositions[2]);
		}
		//Spawn Player 4
		if (GameData.playersActive[3])
		{
			SpawnPlayer4(tmpSpawnPositions[3]);
		}
		else if (GameData.botsActive[3])
		{
			SpawnBot4(tmpSpawnPositions[3]);
		}
	}
	/// <summary>
	/// Arena Gods spans several levels. Kills, deaths and both score arrays are zeroed only when
	/// arenaGodsModeActive is false, that is, at the first level of a run. RestartLevel and
	/// ExitLevel clear that flag, while ArenaGodsNewLevel leaves it set so totals carry into the
	/// next level.
	/// </summary>
	void ArenaGodsGameModeInit()
	{
		if (!GameData.arenaGodsModeActive)
		{
			GameData.arenaGodsModeActive = true;
			for (int i = 0; i < 4; i++)
			{
				GameData.characterKills[i] = 0;
				GameData.characterDeaths[i] = 0;
				GameData.arenaGodsModeCharacterScores[i] = 0;
				GameData.arenaGodsModeTeamScores[i] = 0;
			}
		}
		//Temporary Spawn position variables
		Transform[] tmpSpawnPositions = new Transform[4];
		if (LevelDesignController.instance && LevelDesignController.instance.spawnPositions.Length == 4)
		{
			for (int i = 0; i < 4; i++)
			{
				tmpSpawnPositions[i] = LevelDesignController.instance.spawnPositions[i];
			}
		}
		//Spawn Player 1
		if (GameData.playersActive[0])
		{
			SpawnPlayer1(tmpSpawnPositions[0]);
		}
		else if (GameData.botsActive[0])
		{
			SpawnBot1(tmpSpawnPositions[0]);
		}
		//Spawn Player 2
		if (GameData.playersActive[1])
		{
			SpawnPlayer2(tmpSpawnPositions[1]);
		}
		else if (GameData.botsActive[1])
		{
			SpawnBot2(tmpSpawnPositions[1]);
		}
		//Spawn Player 3
		if (GameData.playersActive[2])
		{
			SpawnPlayer3(tmpSpawnPositions[2]);
		}
		else if (GameData.botsActive[2])
		{
			SpawnBot3(tmpSpawnPositions[2]);
		}
		//Spawn Player 4
		if (GameData.playersActive[3])
		{
			SpawnPlayer4(tmpSpawnPositions[3]);
		}
		else if (GameData.botsActive[3])
		{
			SpawnBot4(tmpSpawnPositions[3]);
		}
	}
	/// <summary>
	/// Spawns by team from the two team spawn lists, giving each member of a team the next unused
	/// point of that team's list. Team value 0 uses team1SpawnPositions and 1 uses
	/// team2SpawnPositions; any other team value spawns nothing for that slot. Example: teams 0, 1,
	/// 0, 1 put slot 1 at team1[0], slot 2 at team2[0], slot 3 at team1[1] and slot 4 at team2[1].
	/// </summary>
	void SoccerGameModeInit()
	{
		// Separate counters per team; each is at most 4 after the four slots, which the length
		// check below covers.
		int team1Spawn = 0;
		int team2Spawn = 0;
		if (LevelDesignController.instance)
		{
			// Four points per team lets all four characters share one team without running past
			// the end of a list.
			if (LevelDesignController.instance.team1SpawnPositions.Length < 4 ||
				LevelDesignController.instance.team2SpawnPositions.Length < 4)
			{
				Debug.LogError("Not enough team spawn positions");
				// Returning here leaves the level running with no characters spawned.
				return;
			}
		}
		//Spawn Player 1
		if (GameData.playersActive[0])
		{
			if (GameData.characterTeams[0] == 0)
			{
				SpawnPlayer1(LevelDesignController.instance.team1SpawnPositions[team1Spawn]);
				team1Spawn++;
			}
			else if (GameData.characterTeams[0] == 1)
			{
				SpawnPlayer1(LevelDesignController.instance.team2SpawnPositions[team2Spawn]);
				team2Spawn++;
			}
		}
		else if (GameData.botsActive[0])
		{
			if (GameData.characterTeams[0] == 0)
			{
				SpawnBot1(LevelDesignController.instance.team1SpawnPositions[team1Spawn]);
				team1Spawn++;
			}
			else if (GameData.characterTeams[0] == 1)
			{
				SpawnBot1(LevelDesignController.instance.team2SpawnPositions[team2Spawn]);
				team2Spawn++;
			}
		}
		//Spawn Player 2
		if (GameData.playersActive[1])
		{
			if (GameData.characterTeams[1] == 0)
			{
				SpawnPlayer2(LevelDesignController.instance.team1SpawnPositions[team1Spawn]);
				team1Spawn++;
			}
			else if (GameData.characterTeams[1] == 1)
			{
				SpawnPlayer2(LevelDesignController.instance.team2SpawnPositions[team2Spawn]);
				team2Spawn++;
			}
		}
		else if (GameData.botsActive[1])
		{
			if (GameData.characterTeams[1] == 0)
			{
				SpawnBot2(LevelDesignController.instance.team1SpawnPositions[team1Spawn]);
				team1Spawn++;
			}
			else if (GameData.characterTeams[1] == 1)
			{
				SpawnBot2(LevelDesignController.instance.team2SpawnPositions[team2Spawn]);
				team2Spawn++;
			}
		}
		//Spawn Player 3
		if (GameData.playersActive[2])
		{
			if (GameData.characterTeams[2] == 0)
			{
				SpawnPlayer3(LevelDesignController.instance.team1SpawnPositions[team1Spawn]);
				team1Spawn++;
			}
			else if (GameData.characterTeams[2] == 1)
			{
				SpawnPlayer3(LevelDesignController.instance.team2SpawnPositions[team2Spawn]);
				team2Spawn++;
			}
		}
		else if (GameData.botsActive[2])
		{
			if (GameData.characterTeams[2] == 0)
			{
				SpawnBot3(LevelDesignController.instance.team1SpawnPositions[team1Spawn]);
				team1Spawn++;
			}
			else if (GameData.characterTeams[2] == 1)
			{
				SpawnBot3(LevelDesignController.instance.team2SpawnPositions[team2Spawn]);
				team2Spawn++;
			}
		}
		//Spawn Player 4
		if (GameData.playersActive[3])
		{
			if (GameData.characterTeams[3] == 0)
			{
				SpawnPlayer4(LevelDesignController.instance.team1SpawnPositions[team1Spawn]);
				team1Spawn++;
			}
			else if (GameData.characterTeams[3] == 1)
			{
				SpawnPlayer4(LevelDesignController.instance.team2SpawnPositions[team2Spawn]);
				team2Spawn++;
			}
		}
		else if (GameData.botsActive[3])
		{
			if (GameData.characterTeams[3] == 0)
			{
				SpawnBot4(LevelDesignController.instance.team1SpawnPositions[team1Spawn]);
				team1Spawn++;
			}
			else if (GameData.characterTeams[3] == 1)
			{
				SpawnBot4(LevelDesignController.instance.team2SpawnPositions[team2Spawn]);
				team2Spawn++;
			}
		}
	}
	/// <summary>
	/// Resets every objective, then spawns the same way as versus.
	/// </summary>
	void TargetsGameModeInit()
	{
		//Reset all level objectives
		for (int i = 0; i < levelObjectives.Length; i++)
		{
			levelObjectives[i].ResetLevelObjective();
		}

		//Temporary Spawn position variables
		Transform[] tmpSpawnPositions = new Transform[4];
		if (LevelDesignController.instance && LevelDesignController.instance.spawnPositions.Length == 4)
		{
			for (int i = 0; i < 4; i++)
			{
				tmpSpawnPositions[i] = LevelDesignController.instance.spawnPositions[i];
			}
		}
		//Spawn Player 1
		if (GameData.playersActive[0])
		{
			SpawnPlayer1(tmpSpawnPositions[0]);
		}
		else if (GameData.botsActive[0])
		{
			SpawnBot1(tmpSpawnPositions[0]);
		}
		//Spawn Player 2
		if (GameData.playersActive[1])
		{
			SpawnPlayer2(tmpSpawnPositions[1]);
		}
		else if (GameData.botsActive[1])
		{
			SpawnBot2(tmpSpawnPositions[1]);
		}
		//Spawn Player 3
		if (GameData.playersActive[2])
		{
			SpawnPlayer3(tmpSpawnPositions[2]);
		}
		else if (GameData.botsActive[2])
		{
			SpawnBot3(tmpSpawnPositions[2]);
		}
		//Spawn Player 4
		if (GameData.playersActive[3])
		{
			SpawnPlayer4(tmpSpawnPositions[3]);
		}
		else if (GameData.botsActive[3])
		{
			SpawnBot4(tmpSpawnPositions[3]);
		}
	}
	/// <summary>
	/// Resets every objective, then spawns the same way as versus.
	/// </summary>
	void AkutoGameModeInit()
	{
		//Reset all level objectives
		for (int i = 0; i < levelObjectives.Length; i++)
		{
			levelObjectives[i].ResetLevelObjective();
		}

		//Temporary Spawn position variables
		Transform[] tmpSpawnPositions = new Transform[4];
		if (LevelDesignController.instance && LevelDesignController.instance.spawnPositions.Length == 4)
		{
			for (int i = 0; i < 4; i++)
			{
				tmpSpawnPositions[i] = LevelDesignController.instance.spawnPositions[i];
			}
		}
		//Spawn Player 1
		if (GameData.playersActive[0])
		{
			SpawnPlayer1(tmpSpawnPositions[0]);
		}
		else if (GameData.botsActive[0])
		{
			SpawnBot1(tmpSpawnPositions[0]);
		}
		//Spawn Player 2
		if (GameData.playersActive[1])
		{
			SpawnPlayer2(tmpSpawnPositions[1]);
		}
		else if (GameData.botsActive[1])
		{
			SpawnBot2(tmpSpawnPositions[1]);
		}
		//Spawn Player 3
		if (GameData.playersActive[2])
		{
			SpawnPlayer3(tmpSpawnPositions[2]);
		}
		else if (GameData.botsActive[2])
		{
			SpawnBot3(tmpSpawnPositions[2]);
		}
		//Spawn Player 4
		if (GameData.playersActive[3])
		{
			SpawnPlayer4(tmpSpawnPositions[3]);
		}
		else if (GameData.botsActive[3])
		{
			SpawnBot4(tmpSpawnPositions[3]);
		}
	}
	/// <summary>
	/// Starts the ninja spawner before the players spawn. The coroutine waits two seconds before
	/// its first bot, so the players are already placed by then.
	/// </summary>
	void MeleeGameModeInit()
	{
		//Clear survival bots
		survivalBots.Clear();
		//Melee Enemy Spawn
		StartCoroutine(SpawnMeleeNinjaBots());

		//Temporary Spawn position variables
		Transform[] tmpSpawnPositions = new Transform[4];
		if (LevelDesignController.instance && LevelDesignController.instance.spawnPositions.Length == 4)
		{
			for (int i = 0; i < 4; i++)
			{
				tmpSpawnPositions[i] = LevelDesignController.instance.spawnPositions[i];
			}
		}
		//Spawn Player 1
		if (GameData.playersActive[0])
		{
			SpawnPlayer1(tmpSpawnPositions[0]);
		}
		else if (GameData.botsActive[0])
		{
			SpawnBot1(tmpSpawnPositions[0]);
		}
		//Spawn Player 2
		if (GameData.playersActive[1])
		{
			SpawnPlayer2(tmpSpawnPositions[1]);
		}
		else if (GameData.botsActive[1])
		{
			SpawnBot2(tmpSpawnPositions[1]);
		}
		//Spawn Player 3
		if (GameData.playersActive[2])
		{
			SpawnPlayer3(tmpSpawnPositions[2]);
		}
		else if (GameData.botsActive[2])
		{
			SpawnBot3(tmpSpawnPositions[2]);
		}
		//Spawn Player 4
		if (GameData.playersActive[3])
		{
			SpawnPlayer4(tmpSpawnPositions[3]);
		}
		else if (GameData.botsActive[3])
		{
			SpawnBot4(tmpSpawnPositions[3]);
		}
	}
	/// <summary>
	/// Randomises both star positions, picks one occupied slot at random as the starkiller, then
	/// spawns the usual way.
	/// </summary>
	void StarboyGameModeInit()
	{
		// stars always has two slots when GetLevelInformation has run, so this branch is normally
		// taken.
		if (stars.Length == 2)
		{
			stars[0].GetComponent<LevelObjective>().ChooseRandomStarPosition();
			stars[1].GetComponent<LevelObjective>().ChooseRandomStarPosition();
		}
		else
		{
			Debug.LogError("Not enough stars assigned");
		}

		//Temporary Spawn position variables
		Transform[] tmpSpawnPositions = new Transform[4];
		if (LevelDesignController.instance && LevelDesignController.instance.spawnPositions.Length == 4)
		{
			for (int i = 0; i < 4; i++)
			{
				tmpSpawnPositions[i] = LevelDesignController.instance.spawnPositions[i];
			}
		}

		// Lists every slot with a player or a bot, in slot order.
		List<int> activeCharacters = new List<int>();
		if (GameData.playersActive[0] || GameData.botsActive[0])
		{
			activeCharacters.Add(0);
		}
		if (GameData.playersActive[1] || GameData.botsActive[1])
		{
			activeCharacters.Add(1);
		}
		if (GameData.playersActive[2] || GameData.botsActive[2])
		{
			activeCharacters.Add(2);
		}
		if (GameData.playersActive[3] || GameData.botsActive[3])
		{
			activeCharacters.Add(3);
		}
		// Uniform pick: with slots 0 and 2 occupied, the list is {0, 2}, Random.Range(0, 2)
		// returns index 0 or 1, and character 0 or 2 becomes the starkiller.
		starkillerCharacterNumber = activeCharacters[Random.Range(0, activeCharacters.Count)];

		//Spawn Player 1
		if (GameData.playersActive[0])
		{
			SpawnPlayer1(tmpSpawnPositions[0]);
		}
		else if (GameData.botsActive[0])
		{
			SpawnBot1(tmpSpawnPositions[0]);
		}
		//Spawn Player 2
		if (GameData.playersActive[1])
		{
			SpawnPlayer2(tmpSpawnPositions[1]);
		}
		else if (GameData.botsActive[1])
		{
			SpawnBot2(tmpSpawnPositions[1]);
		}
		//Spawn Player 3
		if (GameData.playersActive[2])
		{
			SpawnPlayer3(tmpSpawnPositions[2]);
		}
		else if (GameData.botsActive[2])
		{
			SpawnBot3(tmpSpawnPositions[2]);
		}
		//Spawn Player 4
		if (GameData.playersActive[3])
		{
			SpawnPlayer4(tmpSpawnPositions[3]);
		}
		else if (GameData.botsActive[3])
		{
			SpawnBot4(tmpSpawnPositions[3]);
		}
	}
	/// <summary>
	/// Places the shared spawn object at the centre of the spawn room built in Start, facing 180
	/// degrees on Y, and spawns player 1 there.
	/// </summary>
	private void SingleplayerGameModeInit()
	{
		singleplayerSpawnObject.transform.position = spawnRoom.transform.position;
		singleplayerSpawnObject.transform.rotation = Quaternion.Euler(new Vector3(0.0f, 180.0f, 0.0f));
		SpawnPlayer1(singleplayerSpawnObject.transform);
	}

	/// <summary>
	/// Builds the singleplayer map from pooled rooms on a 30-unit grid. Two to four spawner objects
	/// act as random walkers: each step turns them, moves them 30 units, and places a room wherever
	/// a box check finds no collider. Afterwards it chooses the end and bonus rooms, opens borders
	/// and lays bridges between neighbouring rooms, generates each room's contents and sizes the
	/// navmesh builder to cover all rooms.
	/// </summary>
	void CreateSingleplayerLevel()
	{
		//Temporary variables
		if (!singleplayerSpawnObject)
		{
			// Taken from the pooler once and kept for all later spawn-point searches in this
			// scene.
			singleplayerSpawnObject = SingleplayerObjectPooler.instance.GetCharacterSpawner();
		}
		// Cleared so the loop below builds a fresh spawn room first.
		spawnRoom = null;
		GameObject endRoom = null;
		GameObject bonusRoom = null;
		//Create a spawn door room thats the start of the level and an end door room thats the end of the level
		int numberOfDoorSpawns = Random.Range(2, 5);
		Transform[] doorSpawns = new Transform[numberOfDoorSpawns];
		for (int i = 0; i < numberOfDoorSpawns; i++)
		{
			doorSpawns[i] = SingleplayerObjectPooler.instance.GetSpawner().transform;
			// Activated so they can be moved and probed; the whole set is deactivated again once
			// bridges are placed.
			doorSpawns[i].gameObject.SetActive(true);
		}
		//Number of rooms to create
		int fullRooms = Random.Range(7, 16);	//inclusive min, exclusive max

		int numberOfRooms = 0;
		GameObject[] tmpRooms = new GameObject[fullRooms];
		// Runs until the room count is reached. Each pass first makes sure the spawn room exists,
		// then moves every walker once.
		while (numberOfRooms < fullRooms)
		{
			if (!spawnRoom)
			{
				// The first room sits exactly at the pooler's own transform, and the map grows
				// outward from there.
				spawnRoom = SingleplayerObjectPooler.instance.GetRoom();
				spawnRoom.SetActive(true);
				spawnRoom.transform.position = SingleplayerObjectPooler.instance.pooledObjects.position;
				spawnRoom.transform.rotation = SingleplayerObjectPooler.instance.pooledObjects.rotation;
				tmpRooms[numberOfRooms] = spawnRoom;
				// Flagged on its SingleplayerRoom and made the active room used for player spawn
				// points.
				spawnRoom.GetComponent<SingleplayerRoom>().isThisSpawnRoom = true;
				numberOfRooms++;
				activeRoom = spawnRoom;
			}
			for (int i = 0; i < numberOfDoorSpawns; i++)
			{
				// Six equal outcomes: 0 keeps the heading (1 in 6), 1 or 2 turn +90 degrees (1 in
				// 3), 3 or 4 turn -90 degrees (1 in 3), 5 turns back (1 in 6).
				switch (Random.Range(0, 6))
				{
					case 0:
						break;
					case 1:
					case 2:
						doorSpawns[i].localRotation = Quaternion.Euler(doorSpawns[i].localEulerAngles + new Vector3(0.0f, 90.0f, 0.0f));
						break;
					case 3:
					case 4:
						doorSpawns[i].localRotation = Quaternion.Euler(doorSpawns[i].localEulerAngles + new Vector3(0.0f, -90.0f, 0.0f));
						break;
					case 5:
						doorSpawns[i].localRotation = Quaternion.Euler(doorSpawns[i].localEulerAngles + new Vector3(0.0f, 180.0f, 0.0f));
						break;
				}
				// One step is 30 units along the walker's new facing, which keeps rooms on a
				// 30-unit grid.
				doorSpawns[i].localPosition += doorSpawns[i].forward * 30.0f;
				// Half extents of 2, 1, 2 probe a small box at the target cell. An occupied cell
				// (such as an existing room) is skipped and the walker simply keeps walking, and
				// no room is added once the count is full.
				if (numberOfRooms < fullRooms && !Physics.CheckBox(doorSpawns[i].position, new Vector3(2.0f, 1.0f, 2.0f), doorSpawns[i].rotation))
				{
					tmpRooms[numberOfRooms] = SingleplayerObjectPooler.instance.GetRoom();
					tmpRooms[numberOfRooms].SetActive(true);
					tmpRooms[numberOfRooms].transform.position = doorSpawns[i].position;
					// Every room takes the pooler's rotation, so room axes match and the neighbour
					// probes below line up.
					tmpRooms[numberOfRooms].transform.rotation = SingleplayerObjectPooler.instance.pooledObjects.rotation;
					numberOfRooms++;
				}
			}
		}
		// End room: the first non-spawn room, then any room strictly farther in a straight line
		// from the spawn room. On a tie the earlier room stays.
		for (int i = 0; i < tmpRooms.Length; i++)
		{
			if (!endRoom)
			{
				if (tmpRooms[i] != spawnRoom)
				{
					endRoom = tmpRooms[i];
				}
			}
			else
			{
				if (Vector3.Distance(spawnRoom.transform.position, tmpRooms[i].transform.position) > Vector3.Distance(spawnRoom.transform.position, endRoom.transform.position))
				{
					endRoom = tmpRooms[i];
				}
			}
		}
		// Marks the end room on its SingleplayerRoom.
		endRoom.GetComponent<SingleplayerRoom>().isThisEndRoom = true;
		// The level goal is the object tagged "SingleplayerLevelGoal", moved onto the end room.
		GameObject singleplayerExitObject = GameObject.FindGameObjectWithTag("SingleplayerLevelGoal");
		singleplayerExitObject.transform.position = endRoom.transform.position;
		singleplayerExitObject.transform.rotation = endRoom.transform.rotation;
		// Bonus room: the first room in placement order, other than spawn and end, that is more
		// than 60 units from the spawn room. A room two cells away in a straight line sits at
		// exactly 60 and does not qualify, while one at (60, 30) is about 67 away and does. When
		// no room qualifies, there is no bonus room.
		for (int i = 0; i < tmpRooms.Length; i++)
		{
			if (tmpRooms[i] != spawnRoom && tmpRooms[i] != endRoom)
			{
				if (Vector3.Distance(spawnRoom.transform.position, tmpRooms[i].transform.position) > 60.0f)
				{
					bonusRoom = tmpRooms[i];
					bonusRoom.GetComponent<SingleplayerRoom>().isThisBonusRoom = true;
					break;
				}
			}
		}
		// Reuses walker 0 as a probe placed on each room with the room's rotation. It checks the
		// four neighbouring cells 30 units away; an occupied neighbour opens that side's centre
		// border. A bridge is placed at the 15-unit midpoint only if the midpoint box is empty, so
		// a bridge already laid from the neighbouring room is not doubled.
		for (int i = 0; i < tmpRooms.Length; i++)
		{
			doorSpawns[0].position = tmpRooms[i].transform.position;
			doorSpawns[0].rotation = tmpRooms[i].transform.rotation;
			if (Physics.CheckBox(doorSpawns[0].position + doorSpawns[0].forward * 30.0f, new Vector3(2.0f, 1.0f, 2.0f), doorSpawns[0].rotation))
			{
				tmpRooms[i].GetComponent<SingleplayerRoom>().DisableNorthCenterBorder();
				if (!Physics.CheckBox(doorSpawns[0].position + doorSpawns[0].forward * 15.0f, new Vector3(2.0f, 1.0f, 2.0f), doorSpawns[0].rotation))
				{
					GameObject tmpBridge = SingleplayerObjectPooler.instance.GetBridge();
					tmpBridge.SetActive(true);
					tmpBridge.transform.position = doorSpawns[0].position + doorSpawns[0].forward * 15.0f;
					tmpBridge.transform.rotation = doorSpawns[0].rotation;
				}
			}
			if (Physics.CheckBox(doorSpawns[0].position + doorSpawns[0].right * 30.0f, new Vector3(2.0f, 1.0f, 2.0f), doorSpawns[0].rotation))
			{
				tmpRooms[i].GetComponent<SingleplayerRoom>().DisableEastCenterBorder();
				if (!Physics.CheckBox(doorSpawns[0].position + doorSpawns[0].right * 15.0f, new Vector3(2.0f, 1.0f, 2.0f), doorSpawns[0].rotation))
				{
					GameObject tmpBridge = SingleplayerObjectPooler.instance.GetBridge();
					tmpBridge.SetActive(true);
					tmpBridge.transform.position = doorSpawns[0].position + doorSpawns[0].right * 15.0f;
					tmpBridge.transform.rotation = doorSpawns[0].rotation;
					// East and west bridges are turned 90 degrees to span the side gap.
					tmpBridge.transform.rotation *= Quaternion.Euler(new Vector3(0.0f, 90.0f, 0.0f));
				}
			}
			if (Physics.CheckBox(doorSpawns[0].position + (-doorSpawns[0].forward * 30.0f), new Vector3(2.0f, 1.0f, 2.0f), doorSpawns[0].rotation))
			{
				tmpRooms[i].GetComponent<SingleplayerRoom>().DisableSouthCenterBorder();
				if (!Physics.CheckBox(doorSpawns[0].position + (-doorSpawns[0].forward * 15.0f), new Vector3(2.0f, 1.0f, 2.0f), doorSpawns[0].rotation))
				{
					GameObject tmpBridge = SingleplayerObjectPooler.instance.GetBridge();
					tmpBridge.SetActive(true);
					tmpBridge.transform.position = doorSpawns[0].position + (-doorSpawns[0].forward * 15.0f);
					tmpBridge.transform.rotation = doorSpawns[0].rotation;
				}
			}
			if (Physics.CheckBox(doorSpawns[0].position + (-doorSpawns[0].right * 30.0f), new Vector3(2.0f, 1.0f, 2.0f), doorSpawns[0].rotation))
			{
				tmpRooms[i].GetComponent<SingleplayerRoom>().DisableWestCenterBorder();
				if (!Physics.CheckBox(doorSpawns[0].position + (-doorSpawns[0].right * 15.0f), new Vector3(2.0f, 1.0f, 2.0f), doorSpawns[0].rotation))
				{
					GameObject tmpBridge = SingleplayerObjectPooler.instance.GetBridge();
					tmpBridge.SetActive(true);
					tmpBridge.transform.position = doorSpawns[0].position + (-doorSpawns[0].right * 15.0f);
					tmpBridge.transform.rotation = doorSpawns[0].rotation;
					tmpBridge.transform.rotation *= Quaternion.Euler(new Vector3(0.0f, 90.0f, 0.0f));
				}
			}
		}
		//Deactivate door spawns
		for (int i = 0; i < numberOfDoorSpawns; i++)
		{
			// Walkers are switched off only after walker 0 has finished probing.
			doorSpawns[i].gameObject.SetActive(false);
		}
		//Generate a random level for every room
		for (int i = 0; i < tmpRooms.Length; i++)
		{
			// Contents are generated only after borders and bridges are settled for every room.
			tmpRooms[i].GetComponent<SingleplayerRoom>().GenerateRoom();
		}
		//Deactivate all enemies as they should only be activated when the player enters the room
		for (int i = 0; i < tmpRooms.Length; i++)
		{
			// Enemies stay inactive until the player enters their room.
			tmpRooms[i].GetComponent<SingleplayerRoom>().DeactivateAllRoomEnemies();
		}
		//Change the single level navmesh builder to match the size of all the rooms
		GameObject navMeshBuilder = GameObject.FindGameObjectWithTag("NavMeshBuilder");
		// Starting values sit slightly past the origin. Each side only grows when a room lies
		// beyond the already padded edge, and then moves to that room's coordinate plus 20 units
		// of margin. Example: rooms at x = 0, 30, -30 and -60 give top 20 then 50, and bottom -50
		// then -80.
		int bottomEdgeOfMap = 5, topEdgeOfMap = -5, leftEdgeOfMap = 5, rightEdgeOfMap = -5;
		float averageX = 0.0f;
		float averageZ = 0.0f;
		for (int i = 0; i < tmpRooms.Length; i++)
		{
			averageX += tmpRooms[i].transform.position.x;
			averageZ += tmpRooms[i].transform.position.z;
			// Negative x can only move the bottom edge, and zero or positive x only the top edge;
			// z works the same for left and right.
			if (tmpRooms[i].transform.position.x < 0.0f)
			{
				if (tmpRooms[i].transform.position.x < bottomEdgeOfMap)
				{
					bottomEdgeOfMap = (int)tmpRooms[i].transform.position.x - 20;
				}
			}
			else
			{
				if (tmpRooms[i].transform.position.x > topEdgeOfMap)
				{
					topEdgeOfMap = (int)tmpRooms[i].transform.position.x + 20;
				}
			}
			if (tmpRooms[i].transform.position.z < 0.0f)
			{
				if (tmpRooms[i].transform.position.z < leftEdgeOfMap)
				{
					leftEdgeOfMap = (int)tmpRooms[i].transform.position.z - 20;
				}
			}
			else
			{
				if (tmpRooms[i].transform.position.z > rightEdgeOfMap)
				{
					rightEdgeOfMap = (int)tmpRooms[i].transform.position.z + 20;
				}
			}
		}
		// The centre is the mean room position, not the middle of the bounds.
		averageX /= tmpRooms.Length;
		averageZ /= tmpRooms.Length;
		navMeshBuilder.transform.position = new Vector3(averageX, 0.0f, averageZ);
		// Width is the padded span plus 60 more. In the example above, (50 - (-80)) + 60 = 190 on
		// X; the height is fixed at 20.
		navMeshBuilder.GetComponent<LocalNavMeshBuilder>().m_Size = new Vector3((topEdgeOfMap - bottomEdgeOfMap) + 60, 20, (rightEdgeOfMap - leftEdgeOfMap) + 60);
	}
	/// <summary>
	/// Shared by the four player slots. It pulls the slot's pooled player, places and activates it,
	/// resets it with its slot and team, and registers it in characters for every listed mode.
	/// Every survival player is given team -2, a team shared by all players and distinct from the
	/// wave bots' -4.
	/// </summary>
	void SpawnPlayer(Transform spawnPosition, int newPlayerNumber, int newTeamNumber)
	{
		if (levelOngoing)
		{
			//Temporary team variable
			int tempNewTeamNumber = newTeamNumber;
			if (GameData.gameMode == GameData.GameMode.multiplayer)
			{
				if (GameData.multiplayerMatchType == GameData.MatchType.survival)
				{
					// Putting every survival player on -2 makes KillAllowed block player-on-player
					// kills unless friendly fire is on.
					tempNewTeamNumber = -2;
				}
			}
			//Temporary spawn player variable
			GameObject tempPlayer = ObjectPooler.instance.GetPlayer(newPlayerNumber);
			tempPlayer.transform.position = spawnPosition.position;
			tempPlayer.transform.rotation = spawnPosition.rotation;
			// Activated before ResetPlayer, so the reset runs on an active object.
			tempPlayer.SetActive(true);
			tempPlayer.GetComponent<PlayerController>().ResetPlayer(newPlayerNumber, tempNewTeamNumber);
			if (GameData.gameMode == GameData.GameMode.multiplayer)
			{
				if (GameData.multiplayerMatchType == GameData.MatchType.survival)
				{
					// Marks the slot alive and ends any pending respawn, which the survival
					// game-over and extra-life checks read.
					playersActive[newPlayerNumber] = true;
					playersRespawning[newPlayerNumber] = false;
				}
			}
			// In demo mode a spawned player is not added to characters.
			if (GameData.gameMode == GameData.GameMode.multiplayer)
			{
				if (GameData.multiplayerMatchType == GameData.MatchType.score ||
					GameData.multiplayerMatchType == GameData.MatchType.scoreHardcore ||
					GameData.multiplayerMatchType == GameData.MatchType.stock ||
					GameData.multiplayerMatchType == GameData.MatchType.survival ||
					GameData.multiplayerMatchType == GameData.MatchType.juggernaut ||
					GameData.multiplayerMatchType == GameData.MatchType.kingOfTheHill ||
					GameData.multiplayerMatchType == GameData.MatchType.captureTheFlag ||
					GameData.multiplayerMatchType == GameData.MatchType.arenaGods)
				{
					AddToCharacterList(tempPlayer);
				}
			}
			else if (GameData.gameMode == GameData.GameMode.minigames)
			{
				if (GameData.multiplayerMatchType == GameData.MatchType.soccer ||
					GameData.multiplayerMatchType == GameData.MatchType.targets ||
					GameData.multiplayerMatchType == GameData.MatchType.akuto ||
					GameData.multiplayerMatchType == GameData.MatchType.melee ||
					GameData.multiplayerMatchType == GameData.MatchType.starboy)
				{
					AddToCharacterList(tempPlayer);
				}
			}
			else if (GameData.gameMode == GameData.GameMode.sandbox)
			{
				AddToCharacterList(tempPlayer);
			}
			else if (GameData.gameMode == GameData.GameMode.singleplayer)
			{
				AddToCharacterList(tempPlayer);
			}
		}
	}
	/// <summary>
	/// Public so RespawnPlayer0 can call it with null. A null position picks a spawn point: in
	/// singleplayer a random navmesh point in the active room, otherwise a free random point via
	/// GetSpawnPosition.
	/// </summary>
	public void SpawnPlayer1(Transform assignedSpawnPosition)
	{
		if (levelOngoing)
		{
			Transform tempSpawn = assignedSpawnPosition;
			//If no position was assigned, randomly choose spawn
			if (assignedSpawnPosition == null)
			{
				if (GameData.gameMode == GameData.GameMode.singleplayer)
				{
					// Only slot 1 has the singleplayer branch, matching the single player in that
					// mode.
					tempSpawn = GetSingleplayerSpawnPosition();
				}
				else
				{
					tempSpawn = GetSpawnPosition(GameData.characterTeams[0]);
				}
			}
			// Passes slot 0 and that slot's team; the team is replaced by -2 in survival inside
			// SpawnPlayer.
			SpawnPlayer(tempSpawn, 0, GameData.characterTeams[0]);
		}
	}
	/// <summary>
	/// Slot 2 version; null picks a random free spawn point with this slot's team.
	/// </summary>
	public void SpawnPlayer2(Transform assignedSpawnPosition)
	{
		if (levelOngoing)
		{
			Transform tempSpawn = assignedSpawnPosition;
			//If no position was assigned, randomly choose spawn
			if (assignedSpawnPosition == null)
			{
				tempSpawn = GetSpawnPosition(GameData.characterTeams[1]);
			}
			SpawnPlayer(tempSpawn, 1, GameData.characterTeams[1]);
		}
	}
	/// <summary>
	/// Slot 3 version; null picks a random free spawn point with this slot's team.
	/// </summary>
	public void SpawnPlayer3(Transform assignedSpawnPosition)
	{
		if (levelOngoing)
		{
			Transform tempSpawn = assignedSpawnPosition;
			//If no position was assigned, randomly choose spawn
			if (assignedSpawnPosition == null)
			{
				tempSpawn = GetSpawnPosition(GameData.characterTeams[2]);
			}
			SpawnPlayer(tempSpawn, 2, GameData.characterTeams[2]);
		}
	}
	/// <summary>
	/// Slot 4 version; null picks a random free spawn point with this slot's team.
	/// </summary>
	public void SpawnPlayer4(Transform assignedSpawnPosition)
	{
		if (levelOngoing)
		{
			Transform tempSpawn = assignedSpawnPosition;
			//If no position was assigned, randomly choose spawn
			if (assignedSpawnPosition == null)
			{
				tempSpawn = GetSpawnPosition(GameData.characterTeams[3]);
			}
			SpawnPlayer(tempSpawn, 3, GameData.characterTeams[3]);
		}
	}
	/// <summary>
	/// Pulls a bot from the right pool, places and activates it, resets it with number, team and
	/// type, and registers it by mode. Survival wave bots, melee ninjas (team -4) and singleplayer
	/// bots come from the shared survival-bot pool and go into survivalBots; other bots come from
	/// the per-slot pool and go into characters.
	/// </summary>
	void SpawnBot(Transform spawnPosition, int newBotNumber, int newTeamNumber, GameData.BotType newBotType)
	{
		if (levelOngoing)
		{
			//Temporary spawn bot variable
			GameObject tempBot = null;
			//Check if the bot is a survival bot or a singleplayer bot, as it must be gotten from a separate object pooler
			if ((GameData.gameMode == GameData.GameMode.multiplayer && GameData.multiplayerMatchType == GameData.MatchType.survival) ||
				(GameData.gameMode == GameData.GameMode.minigames && GameData.multiplayerMatchType == GameData.MatchType.melee && newTeamNumber == -4))
			{
				// Any bot spawned in survival, whatever its team, comes from the survival pool.
				tempBot = ObjectPooler.instance.GetSurvivalBot();
			}
			else if (GameData.gameMode == GameData.GameMode.singleplayer)
			{
				tempBot = ObjectPooler.instance.GetSurvivalBot();
			}
			else
			{
				// Slot bots use one pooled object per slot number 0 to 3.
				tempBot = ObjectPooler.instance.GetBot(newBotNumber);
			}
			tempBot.transform.position = spawnPosition.position;
			tempBot.transform.rotation = spawnPosition.rotation;
			tempBot.SetActive(true);
			// Wave bots and ghost bots pass -4 as both number and team.
			tempBot.GetComponent<BotController>().ResetBot(newBotNumber, newTeamNumber, newBotType);
			if (GameData.gameMode == GameData.GameMode.multiplayer)
			{
				if (GameData.multiplayerMatchType == GameData.MatchType.score ||
					GameData.multiplayerMatchType == GameData.MatchType.scoreHardcore ||
					GameData.multiplayerMatchType == GameData.MatchType.stock ||
					GameData.multiplayerMatchType == GameData.MatchType.juggernaut ||
					GameData.multiplayerMatchType == GameData.MatchType.kingOfTheHill ||
					GameData.multiplayerMatchType == GameData.MatchType.captureTheFlag ||
					GameData.multiplayerMatchType == GameData.MatchType.arenaGods)
				{
					AddToCharacterList(tempBot);
				}
				else if (GameData.multiplayerMatchType == GameData.MatchType.survival)
				{
					// Survival bots stay out of characters, so charactersAlive counts only the
					// players.
					AddBotToSurvivalWaveList(tempBot);
				}
			}
			else if (GameData.gameMode == GameData.GameMode.minigames)
			{
				if (GameData.multiplayerMatchType == GameData.MatchType.soccer ||
					GameData.multiplayerMatchType == GameData.MatchType.targets ||
					GameData.multiplayerMatchType == GameData.MatchType.akuto ||
					GameData.multiplayerMatchType == GameData.MatchType.starboy)
				{
					AddToCharacterList(tempBot);
				}
				else if (GameData.multiplayerMatchType == GameData.MatchType.melee)
				{
					// Team -4 marks a ninja here; any other bot in melee is a regular slot bot.
					if (newTeamNumber == -4)
					{
						AddBotToSurvivalWaveList(tempBot);
					}
					else
					{
						AddToCharacterList(tempBot);
					}
				}
			}
			else if (GameData.gameMode == GameData.GameMode.sandbox)
			{
				AddToCharacterList(tempBot);
			}
			else if (GameData.gameMode == GameData.GameMode.singleplayer)
			{
				// Singleplayer bots are always tracked in survivalBots.
				AddBotToSurvivalWaveList(tempBot);
			}
			else if (GameData.gameMode == GameData.GameMode.demo)
			{
				// Demo mode registers bots only in the score match type.
				if (GameData.multiplayerMatchType == GameData.MatchType.score)
				{
					AddToCharacterList(tempBot);
				}
			}
		}
	}
	/// <summary>
	/// Slot 1 bot. Its behaviour type follows its colour number: 0 dash, 1 defend, 2 melee, 3
	/// range, any other value normal. A null position picks a random free point with this slot's
	/// team.
	/// </summary>
	public void SpawnBot1(Transform assignedSpawnPosition)
	{
		if (levelOngoing)
		{
			Transform tempSpawn = assignedSpawnPosition;
			//If no position was assigned, randomly choose spawn
			if (assignedSpawnPosition == null)
			{
				tempSpawn = GetSpawnPosition(GameData.characterTeams[0]);
			}
			//Temporary bot number variable
			GameData.BotType tempBotType = GameData.BotType.normal;
			switch (GameData.characterColorNumber[0])
			{
				case 0:
					tempBotType = GameData.BotType.dash;
					break;
				case 1:
					tempBotType = GameData.BotType.defend;
					break;
				case 2:
					tempBotType = GameData.BotType.melee;
					break;
				case 3:
					tempBotType = GameData.BotType.range;
					break;
				default:
					tempBotType = GameData.BotType.normal;
					break;
			}

			// Passes slot 0 and its team; the pool and registration are chosen inside SpawnBot.
			SpawnBot(tempSpawn, 0, GameData.characterTeams[0], tempBotType);
		}
	}
	/// <summary>
	/// Slot 2 bot, using the same colour-to-type mapping as SpawnBot1.
	/// </summary>
	public void SpawnBot2(Transform assignedSpawnPosition)
	{
		if (levelOngoing)
		{
			Transform tempSpawn = assignedSpawnPosition;
			//If no position was assigned, randomly choose spawn
			if (assignedSpawnPosition == null)
			{
				tempSpawn = GetSpawnPosition(GameData.characterTeams[1]);
			}
			//Temporary bot number variable
			GameData.BotType tempBotType = GameData.BotType.normal;
			switch (GameData.characterColorNumber[1])
			{
				case 0:
					tempBotType = GameData.BotType.dash;
					break;
				case 1:
					tempBotType = GameData.BotType.defend;
					break;
				case 2:
					tempBotType = GameData.BotType.melee;
					break;
				case 3:
					tempBotType = GameData.BotType.range;
					break;
				default:
					tempBotType = GameData.BotType.normal;
					break;
			}

			SpawnBot(tempSpawn, 1, GameData.characterTeams[1], tempBotType);
		}
	}
	/// <summary>
	/// Slot 3 bot, using the same colour-to-type mapping as SpawnBot1.
	/// </summary>
	public void SpawnBot3(Transform assignedSpawnPosition)
	{
		if (levelOngoing)
		{
			Transform tempSpawn = assignedSpawnPosition;
			//If no position was assigned, randomly choose spawn
			if (assignedSpawnPosition == null)
			{
				tempSpawn = GetSpawnPosition(GameData.characterTeams[2]);
			}
			//Temporary bot number variable
			GameData.BotType tempBotType = GameData.BotType.normal;
			switch (GameData.characterColorNumber[2])
			{
				case 0:
					tempBotType = GameData.BotType.dash;
					break;
				case 1:
					tempBotType = GameData.BotType.defend;
					break;
				case 2:
					tempBotType = GameData.BotType.melee;
					break;
				case 3:
					tempBotType = GameData.BotType.range;
					break;
				default:
					tempBotType = GameData.BotType.normal;
					break;
			}

			SpawnBot(tempSpawn, 2, GameData.characterTeams[2], tempBotType);
		}
	}
	/// <summary>
	/// Slot 4 bot, using the same colour-to-type mapping as SpawnBot1.
	/// </summary>
	public void SpawnBot4(Transform assignedSpawnPosition)
	{
		if (levelOngoing)
		{
			Transform tempSpawn = assignedSpawnPosition;
			//If no position was assigned, randomly choose spawn
			if (assignedSpawnPosition == null)
			{
				tempSpawn = GetSpawnPosition(GameData.characterTeams[3]);
			}
			//Temporary bot number variable
			GameData.BotType tempBotType = GameData.BotType.normal;
			switch (GameData.characterColorNumber[3])
			{
				case 0:
					tempBotType = GameData.BotType.dash;
					break;
				case 1:
					tempBotType = GameData.BotType.defend;
					break;
				case 2:
					tempBotType = GameData.BotType.melee;
					break;
				case 3:
					tempBotType = GameData.BotType.range;
					break;
				default:
					tempBotType = GameData.BotType.normal;
					break;
			}

			SpawnBot(tempSpawn, 3, GameData.characterTeams[3], tempBotType);
		}
	}
	/// <summary>
	/// Spawns one survival or melee-ninja bot at a random free spawn point with a random type.
	/// Integer Random.Range(0, 4) returns 0 to 3, so one of the four named types is always chosen
	/// and normal never is.
	/// </summary>
	void SpawnSurvivalWaveBot()
	{
		if (levelOngoing)
		{
			// Team -4 only matters for the soccer path in GetSpawnPosition; the general path
			// ignores the team.
			Transform tempSpawn = GetSpawnPosition(-4);
			//Temporary bot number variable
			GameData.BotType tempBotType = GameData.BotType.normal;
			switch (Random.Range(0, 4))
			{
				case 0:
					tempBotType = GameData.BotType.dash;
					break;
				case 1:
					tempBotType = GameData.BotType.defend;
					break;
				case 2:
					tempBotType = GameData.BotType.melee;
					break;
				case 3:
					tempBotType = GameData.BotType.range;
					break;
				default:
					tempBotType = GameData.BotType.normal;
					break;
			}

			// -4 as bot number and team marks it as a wave or ninja bot in SpawnBot and in the
			// score rules.
			SpawnBot(tempSpawn, -4, -4, tempBotType);
		}
	}
	/// <summary>
	/// Spawns one singleplayer ghost bot with a random type. A transform sitting exactly at the
	/// world origin counts as "no position" and triggers a search around the spawn room.
	/// </summary>
	public void SpawnSingleplayerGhostBot(Transform _newSpawnTransform)
	{
		if (levelOngoing)
		{
			Transform tempSpawn = _newSpawnTransform;
			//If no position was assigned, randomly choose spawn
			if (tempSpawn.position == Vector3.zero)
			{
				tempSpawn = GetSingleplayerBotSpawnPosition();
			}
			//Temporary bot number variable
			GameData.BotType tempBotType = GameData.BotType.normal;
			switch (Random.Range(0, 4))
			{
				case 0:
					tempBotType = GameData.BotType.dash;
					break;
				case 1:
					tempBotType = GameData.BotType.defend;
					break;
				case 2:
					tempBotType = GameData.BotType.melee;
					break;
				case 3:
					tempBotType = GameData.BotType.range;
					break;
				default:
					tempBotType = GameData.BotType.normal;
					break;
			}

			// Shares -4 with the survival bots, so SpawnBot takes it from the survival pool and
			// lists it in survivalBots.
			SpawnBot(tempSpawn, -4, -4, tempBotType);
		}
	}
	//Spawning functions:
	Transform GetSpawnPosition(int teamNumber)
	{
		// Makes up to 100 random tries for a point with no layerMaskAim collider within 4 units.
		// In soccer it tries one of the four points of the character's own team. Elsewhere it
		// tries any tagged spawn point except the one returned last time. If every try fails, it
		// returns the last index tried from spawnPositions without checking it.
		Transform tmpSpawn = null;
		int x = 0;
		int randomPicker = 0;
		if (GameData.gameMode == GameData.GameMode.minigames && GameData.multiplayerMatchType == GameData.MatchType.soccer)
		{
			//Loop until you find a random spawn thats not taken by a character
			while (tmpSpawn == null &&x < 100)
			{
				// x caps the search at 100 tries, so a full level still returns.
				x++;
				randomPicker = Random.Range(0, 4);
				//Team 1
				if (teamNumber == 0)
				{
					if (Physics.OverlapSphere(LevelDesignController.instance.team1SpawnPositions[randomPicker].transform.position, 4.0f, instance.layerMaskAim).Length == 0)
					{
						tmpSpawn = LevelDesignController.instance.team1SpawnPositions[randomPicker];
					}
				}
				//Team 2
				else if (teamNumber == 1)
				{
					if (Physics.OverlapSphere(LevelDesignController.instance.team2SpawnPositions[randomPicker].transform.position, 4.0f, instance.layerMaskAim).Length == 0)
					{
						tmpSpawn = LevelDesignController.instance.team2SpawnPositions[randomPicker];
					}
				}
				else
				{
					// Only teams 0 and 1 exist in soccer; other values log this on every try and
					// then fall back below.
					Debug.LogError("This code should not be reached");
				}
			}
		}
		else
		{
			//Loop until you find a random spawn thats not taken by a character
			while (tmpSpawn == null && x < 100)
			{
				x++;
				randomPicker = Random.Range(0, spawnPositions.Length);
				// With a single spawn point and lastSpawnPosition 0, every try is skipped, and
				// after 100 tries the fallback returns that point anyway.
				if (randomPicker != lastSpawnPosition)
				{
					if (Physics.OverlapSphere(spawnPositions[randomPicker].transform.position, 4.0f, instance.layerMaskAim).Length == 0)
					{
						tmpSpawn = spawnPositions[randomPicker];
						// Remembered so the next search picks a different point.
						lastSpawnPosition = randomPicker;
					}
				}
			}
		}
		if (tmpSpawn == null)
		{
			// randomPicker still holds the index of the last try.
			tmpSpawn = spawnPositions[randomPicker];
		}
		return tmpSpawn;
	}
	/// <summary>
	/// Searches up to 1000 random points within ±5 units of the active room's centre at y 0. A
	/// point is kept when no layerMaskSingleplayerSpawn collider lies within 1 unit and a navmesh
	/// point exists within 2 units; it then snaps to that navmesh point. It faces 180 degrees on Y
	/// and, if every try fails, falls back to the room centre. The returned transform is the shared
	/// spawn object.
	/// </summary>
	public Transform GetSingleplayerSpawnPosition()
	{
		Transform tmpSpawn = null;
		int x = 0;
		singleplayerSpawnObject.transform.rotation = Quaternion.Euler(0.0f, 180.0f, 0.0f);
		NavMeshHit hit;
		while (tmpSpawn == null && x < 1000)
		{
			x++;
			singleplayerSpawnObject.transform.position = new Vector3(Random.Range(activeRoom.transform.position.x - 5.0f, activeRoom.transform.position.x + 5.0f), 0.0f, Random.Range(activeRoom.transform.position.z - 5.0f, activeRoom.transform.position.z + 5.0f));
			if (!Physics.CheckSphere(singleplayerSpawnObject.transform.position, 1.0f, instance.layerMaskSingleplayerSpawn))
			{
				// Snapping to the sampled point puts the spawn on walkable ground even if the
				// random point lay off the navmesh.
				if (NavMesh.SamplePosition(singleplayerSpawnObject.transform.position, out hit, 2.0f, NavMesh.AllAreas))
				{
					singleplayerSpawnObject.transform.position = hit.position;
					tmpSpawn = singleplayerSpawnObject.transform;
				}
			}
		}
		if (tmpSpawn == null)
		{
			singleplayerSpawnObject.transform.position = activeRoom.transform.position;
			tmpSpawn = singleplayerSpawnObject.transform;
		}
		return tmpSpawn;
	}
	/// <summary>
	/// Same search as GetSingleplayerSpawnPosition, but always around the spawn room rather than
	/// the active room, and it moves the same shared object.
	/// </summary>
	Transform GetSingleplayerBotSpawnPosition()
	{
		Transform tmpSpawn = null;
		int x = 0;
		singleplayerSpawnObject.transform.rotation = Quaternion.Euler(0.0f, 180.0f, 0.0f);
		NavMeshHit hit;
		while (tmpSpawn == null && x < 1000)
		{
			x++;
			singleplayerSpawnObject.transform.position = new Vector3(Random.Range(spawnRoom.transform.position.x - 5.0f, spawnRoom.transform.position.x + 5.0f), 0.0f, Random.Range(spawnRoom.transform.position.z - 5.0f, spawnRoom.transform.position.z + 5.0f));
			if (!Physics.CheckSphere(singleplayerSpawnObject.transform.position, 1.0f, instance.layerMaskSingleplayerSpawn))
			{
				if (NavMesh.SamplePosition(singleplayerSpawnObject.transform.position, out hit, 2.0f, NavMesh.AllAreas))
				{
					singleplayerSpawnObject.transform.position = hit.position;
					tmpSpawn = singleplayerSpawnObject.transform;
				}
			}
		}
		if (tmpSpawn == null)
		{
			singleplayerSpawnObject.transform.position = spawnRoom.transform.position;
			tmpSpawn = singleplayerSpawnObject.transform;
		}
		return tmpSpawn;
    }
	//Game over functions:
	public void UpdatePause(int playerPaused)
	{
		if (levelOngoing && !screenshotMode)
		{
			if (pauseAllowed)
			{
				PauseLevel(playerPaused);
			}
			else
			{
				UnpauseLevel();
			}
		}
	}
	/// <summary>
	/// Freezes play and fills the pause menu's stat rows for the current mode. StopAllEffects has
	/// to run first: it resets timeScale to 1 and pauseAllowed to true, and the lines after it then
	/// set the paused values.
	/// </summary>
	public void PauseLevel(int playerPaused)
	{
		//Enable the mouse if needed
		if (GameData.mousePlatform)
		{
			Cursor.visible = true;
		}
		//Stop all effects
		StopAllEffects();
		//Pause and change timescale
		pauseAllowed = false;
		// At 0, Invoke timers and WaitForSeconds coroutines stop too, so pending respawns and wave
		// spawns wait until unpause.
		Time.timeScale = 0.0f;
		//Activate the correct pause menu stats
		if (GameData.gameMode == GameData.GameMode.sandbox)
		{
			scoreTitle.enabled = false;
			for (int i = 0; i < 4; i++)
			{
				if (GameData.playersActive[i])
				{
					UpdatePauseMenuCharacterStat(i, true);
				}
				else if (GameData.botsActive[i])
				{
					UpdatePauseMenuCharacterStat(i, false);
				}
				else
				{
					multiplayerPauseMenuCharacterStats[i].SetActive(false);
				}
				multiplayerPauseMenuTeamStats[i].SetActive(false);
			}
			multiplayerPauseMenuStatsSeparator.SetActive(false);
		}
		else if (GameData.gameMode == GameData.GameMode.multiplayer)
		{
			if (GameData.multiplayerMatchType == GameData.MatchType.score ||
				GameData.multiplayerMatchType == GameData.MatchType.scoreHardcore ||
				GameData.multiplayerMatchType == GameData.MatchType.stock ||
				GameData.multiplayerMatchType == GameData.MatchType.juggernaut ||
				GameData.multiplayerMatchType == GameData.MatchType.kingOfTheHill ||
				GameData.multiplayerMatchType == GameData.MatchType.captureTheFlag ||
				GameData.multiplayerMatchType == GameData.MatchType.arenaGods)
			{
				// The score title is shown for these match types; score and stock show only kills
				// and deaths.
				if (GameData.multiplayerMatchType == GameData.MatchType.scoreHardcore ||
					GameData.multiplayerMatchType == GameData.MatchType.juggernaut ||
					GameData.multiplayerMatchType == GameData.MatchType.kingOfTheHill ||
					GameData.multiplayerMatchType == GameData.MatchType.captureTheFlag ||
					GameData.multiplayerMatchType == GameData.MatchType.arenaGods)
				{
					scoreTitle.enabled = true;
				}
				else
				{
					scoreTitle.enabled = false;
				}
				for (int i = 0; i < 4; i++)
				{
					if (GameData.playersActive[i])
					{
						UpdatePauseMenuCharacterStat(i, true);
					}
					else if (GameData.botsActive[i])
					{
						UpdatePauseMenuCharacterStat(i, false);
					}
					else
					{
						multiplayerPauseMenuCharacterStats[i].SetActive(false);
					}
					// A team row appears only in team mode and only when ScoreController shows
					// that team's score widget.
					if (GameData.teamMode && ScoreController.instance.teamScoresGUI[i].gameObject.activeInHierarchy)
					{
						UpdatePauseMenuTeamStat(i);
					}
					else
					{
						multiplayerPauseMenuTeamStats[i].SetActive(false);
					}
				}
				// The separator is hidden outside team mode; in team mode it is left in whatever
				// state it is already in.
				if (!GameData.teamMode)
				{
					multiplayerPauseMenuStatsSeparator.SetActive(false);
				}
			}
			else if (GameData.multiplayerMatchType == GameData.MatchType.survival)
			{
				// Survival lists only human players; the wave bots have no rows.
				scoreTitle.enabled = false;
				for (int i = 0; i < 4; i++)
				{
					if (GameData.playersActive[i])
					{
						UpdatePauseMenuCharacterStat(i, true);
					}
					else
					{
						multiplayerPauseMenuCharacterStats[i].SetActive(false);
					}
					multiplayerPauseMenuTeamStats[i].SetActive(false);
				}
				multiplayerPauseMenuStatsSeparator.SetActive(false);
			}
		}
		else if (GameData.gameMode == GameData.GameMode.minigames)
		{
			if (GameData.multiplayerMatchType == GameData.MatchType.soccer ||
				GameData.multiplayerMatchType == GameData.MatchType.targets ||
				GameData.multiplayerMatchType == GameData.MatchType.akuto ||
				GameData.multiplayerMatchType == GameData.MatchType.melee ||
				GameData.multiplayerMatchType == GameData.MatchType.starboy)
			{
				// Akuto is the one listed minigame without a score title.
				if (GameData.multiplayerMatchType == GameData.MatchType.soccer ||
					GameData.multiplayerMatchType == GameData.MatchType.targets ||
					GameData.multiplayerMatchType == GameData.MatchType.melee ||
					GameData.multiplayerMatchType == GameData.MatchType.starboy)
				{
					scoreTitle.enabled = true;
				}
				else
				{
					scoreTitle.enabled = false;
				}
				for (int i = 0; i < 4; i++)
				{
					if (GameData.playersActive[i])
					{
						UpdatePauseMenuCharacterStat(i, true);
					}
					else if (GameData.botsActive[i])
					{
						UpdatePauseMenuCharacterStat(i, false);
					}
					else
					{
						multiplayerPauseMenuCharacterStats[i].SetActive(false);
					}
					if (GameData.teamMode && ScoreController.instance.teamScoresGUI[i].gameObject.activeInHierarchy)
					{
						UpdatePauseMenuTeamStat(i);
					}
					else
					{
						multiplayerPauseMenuTeamStats[i].SetActive(false);
					}
				}
				if (!GameData.teamMode)
				{
					multiplayerPauseMenuStatsSeparator.SetActive(false);
				}
			}
		}
		else if (GameData.gameMode == GameData.GameMode.singleplayer)
		{
			// Singleplayer hides all four slot rows and team rows, then fills row 0 from the
			// singleplayer run totals.
			scoreTitle.enabled = true;
			for (int i = 0; i < 4; i++)
			{
				multiplayerPauseMenuCharacterStats[i].SetActive(false);
				multiplayerPauseMenuTeamStats[i].SetActive(false);
			}
			multiplayerPauseMenuStatsSeparator.SetActive(false);
			UpdatePauseMenuCharacterStatSingleplayer();
		}
		//Set the correct pause Menu player number
		ActivateUIControls(playerPaused);
		//Stop all controllers from vibrating
		StopControllersVibrating();
		//Activate pause Menu GUI
		pauseMenu.SetActive(true);
		// The shown number is 1-based: playerPaused 0 reads "PLAYER 1 PAUSE".
		multiplayerPauseMenuTitle.text = "PLAYER " + (playerPaused + 1).ToString() + " PAUSE";
	}
	/// <summary>
	/// Resumes play: hides the cursor, sets timeScale to 1, restores the player's volume snapshots
	/// over 0.1 s, closes the menu, disables the UI map of the player who paused, and clears held
	/// input axes.
	/// </summary>
	public void UnpauseLevel()
	{
		//Disable the mouse if needed
		if (GameData.mousePlatform)
		{
			Cursor.visible = false;
		}
		//Unpause and change timescale
		pauseAllowed = true;
		// Unpausing restores full speed even if a slow-motion effect had been running when pause
		// began, since PauseLevel stopped all effects.
		Time.timeScale = 1.0f;
		//Audio
		UpdateAudioVolume();
		//Deactivate pause Menu GUI
		pauseMenu.SetActive(false);
		//Deactivate UI controls
		DeactivateUIControls();
		//Stop joystick from moving
		Input.ResetInputAxes();
    }
	/// <summary>
	/// Ends a versus or minigame match. It stops every coroutine and pending invoke (respawns,
	/// hills, ninja spawns) and stops effects, then freezes time and gives player 0 the UI map. It
	/// shows the game-over menu with a 0.75 s input delay, fills the final stats, counts the match
	/// in saved data and saves.
	/// </summary>
	public void GameOverVersusMode()
	{
		//Stop all effects
		StopAllCoroutines();
		CancelInvoke();
		StopAllEffects();
		//Enable the mouse if needed
		if (GameData.mousePlatform)
		{
			Cursor.visible = true;
		}
		//Pause and change timescale
		pauseAllowed = false;
		// With effectsAllowed false, later death events cannot change timeScale while the
		// game-over menu is up.
		effectsAllowed = false;
		Time.timeScale = 0.0f;

		//Activate UI Controls
		rewiredPlayer = ReInput.players.GetPlayer(0);
		rewiredPlayer.controllers.maps.SetMapsEnabled(true, "UI");
		//Make sure controllers aren't vibrating
		StopControllersVibrating();
		//Game over versus menu
		multiplayerGameOverMenu.SetActive(true);
		// DelayEventSystem(0.75f) keeps buttons from being triggered by input still held from the
		// match.
		multiplayerGameOverMenu.GetComponent<GameOverMenuEventSystemDelay>().DelayEventSystem(0.75f);
		//Update Game over versus mode character stats
		ScoreController.instance.UpdateGameOverVersusModeCharacterStats();
		//Update Game over versus mode team stats
		ScoreController.instance.UpdateGameOverVersusModeTeamStats();

		//Update Saved data
		//Number of Matches played
		if (GameData.gameMode == GameData.GameMode.multiplayer)
		{
			// Team and free-for-all matches are counted separately for each of the two modes.
			if (GameData.teamMode)
			{
				GameData.teamVersusMatchesPlayed++;
			}
			else
			{
				GameData.versusMatchesPlayed++;
			}
		}
		else if (GameData.gameMode == GameData.GameMode.minigames)
		{
			if (GameData.teamMode)
			{
				GameData.teamMinigameMatchesplayed++;
			}
			else
			{
				GameData.minigameMatchesPlayed++;
			}
		}
		else
		{
			// Sandbox and demo matches reach this branch and are not counted.
			Debug.LogError("This code should not be reached");
		}
		GameData.SaveGameData();
    }
	/// <summary>
	/// Ends a survival run with the same freeze, menu and controls as versus. It then uploads the
	/// waves survived, which is survivalWave - 1, to the Steam board and raises each active
	/// player's saved best. Example: dying during wave 6 records 5.
	/// </summary>
	public void GameOverSurvivalMode()
	{
		//Stop all effects
		StopAllCoroutines();
		CancelInvoke();
		StopAllEffects();
		//Enable the mouse if needed
		if (GameData.mousePlatform)
		{
			Cursor.visible = true;
		}
		//Pause and change timescale
		pauseAllowed = false;
		effectsAllowed = false;
		Time.timeScale = 0.0f;

		//Activate UI Controls
		rewiredPlayer = ReInput.players.GetPlayer(0);
		rewiredPlayer.controllers.maps.SetMapsEnabled(true, "UI");
		//Make sure controllers aren't vibrating
		StopControllersVibrating();
		//Game over versus menu
		multiplayerGameOverMenu.SetActive(true);
		multiplayerGameOverMenu.GetComponent<GameOverMenuEventSystemDelay>().DelayEventSystem(0.75f);
		//Update game over survival mode
		ScoreController.instance.UpdateGameOverSurvivalMode();
		//Upload new highest wave to Steam Leaderboards
		UploadNewScoreToSteamLeaderboard(survivalWave - 1);
		
		//Update Saved data
		if (GameData.gameMode == GameData.GameMode.multiplayer && GameData.multiplayerMatchType == GameData.MatchType.survival)
		{
			GameData.survivalMatchesPlayed++;
			for (int i = 0; i < 4; i++)
			{
				if (GameData.playersActive[i])
				{
					// Only players who were in the match update their personal best, and only when
					// the new value is higher.
					if (GameData.playerHighestWaveSurvived[i] < survivalWave - 1)
					{
						GameData.playerHighestWaveSurvived[i] = survivalWave - 1;
					}
				}
			}
		}
		else
		{
			Debug.LogError("This code should not be reached");
		}
		GameData.SaveGameData();
    }
	/// <summary>
	/// Ends a singleplayer run on death. It adds the run time, raises the saved high score and
	/// most-kills records when beaten, uploads the score, then fills the game-over stats and saves.
	/// </summary>
	public void GameOverSingleplayerMode(float areaTime)
	{
		//Stop all effects
		StopAllCoroutines();
		CancelInvoke();
		StopAllEffects();
		//Enable the mouse if needed
		if (GameData.mousePlatform)
		{
			Cursor.visible = true;
		}
		//Pause and change timescale
		pauseAllowed = false;
		effectsAllowed = false;
		Time.timeScale = 0.0f;

		//Activate UI Controls
		rewiredPlayer = ReInput.players.GetPlayer(0);
		rewiredPlayer.controllers.maps.SetMapsEnabled(true, "UI");
		//Make sure controllers aren't vibrating
		StopControllersVibrating();
		//Game over versus menu
		multiplayerGameOverMenu.SetActive(true);
		multiplayerGameOverMenu.GetComponent<GameOverMenuEventSystemDelay>().DelayEventSystem(0.75f);
		
		//Update Saved data
		GameData.numberOfTimesSingleplayerPlayed++;
		// areaTime is added to the running total before the records are compared.
		GameData.singleplayerActiveGameTime += areaTime;
		//Check if highscore is beat
		if (GameData.singleplayerActiveGameScore > GameData.singleplayerSingleGameHighScore)
		{
			GameData.singleplayerSingleGameHighScore = GameData.singleplayerActiveGameScore;
		}
		if (GameData.singleplayerActiveGameKills > GameData.singleplayerSingleGameMostKills)
		{
			GameData.singleplayerSingleGameMostKills = GameData.singleplayerActiveGameKills;
		}
		//Upload new highest score to Steam Leaderboards
		UploadNewScoreToSteamLeaderboard(GameData.singleplayerActiveGameScore);

		//Update game over singleplayer mode stats
		ScoreController.instance.UpdateGameOverSingleplayerModeStats();
		//Save data
		GameData.SaveGameData();
	}
	/// <summary>
	/// Same as GameOverSingleplayerMode, but it also counts a completion, keeps the fastest
	/// completion time and uploads that time to the second leaderboard.
	/// </summary>
	public void GameCompletedSingleplayerMode(float areaTime)
	{
		//Stop all effects
		StopAllCoroutines();
		CancelInvoke();
		StopAllEffects();
		//Enable the mouse if needed
		if (GameData.mousePlatform)
		{
			Cursor.visible = true;
		}
		//Pause and change timescale
		pauseAllowed = false;
		effectsAllowed = false;
		Time.timeScale = 0.0f;

		//Activate UI Controls
		rewiredPlayer = ReInput.players.GetPlayer(0);
		rewiredPlayer.controllers.maps.SetMapsEnabled(true, "UI");
		//Make sure controllers aren't vibrating
		StopControllersVibrating();
		//Game over versus menu
		multiplayerGameOverMenu.SetActive(true);
		multiplayerGameOverMenu.GetComponent<GameOverMenuEventSystemDelay>().DelayEventSystem(0.75f);

		//Update Saved data
		GameData.numberOfTimesSingleplayerPlayed++;
		GameData.numberOfTimesSingleplayerCompleted++;
		GameData.singleplayerActiveGameTime += areaTime;
		//Check if highscore is beat
		if (GameData.singleplayerActiveGameScore > GameData.singleplayerSingleGameHighScore)
		{
			GameData.singleplayerSingleGameHighScore = GameData.singleplayerActiveGameScore;
		}
		if (GameData.singleplayerActiveGameKills > GameData.singleplayerSingleGameMostKills)
		{
			GameData.singleplayerSingleGameMostKills = GameData.singleplayerActiveGameKills;
		}
		// A stored fastest time of 0 is treated as "no time yet", so the first completion always
		// becomes the record.
		if (GameData.singleplayerActiveGameTime < GameData.fastestSingleplayerCompletionTime || GameData.fastestSingleplayerCompletionTime == 0.0f)
		{
			GameData.fastestSingleplayerCompletionTime = GameData.singleplayerActiveGameTime;
		}
		//Upload new highest score to Steam Leaderboards
		UploadNewScoreToSteamLeaderboard(GameData.singleplayerActiveGameScore);
		// Time goes up as whole milliseconds: 83.25 s is sent as 83250.
		UploadNewScoreToAltSteamLeaderboard((int)(GameData.singleplayerActiveGameTime * 1000.0f));

		//Update game over singleplayer mode stats
		ScoreController.instance.UpdateGameOverSingleplayerModeStats();
		//Save data
		GameData.SaveGameData();
	}
	//Scene management functions:
	public void RestartLevel()
	{
		//Stop all effects
		StopAllCoroutines();
		// Clears the pending respawns, hill cycle, wave timers and spawn coroutines of the old
		// match before anything is reset.
		CancelInvoke();
		//Handle restarting the singleplayer mode differently
		if (GameData.gameMode == GameData.GameMode.singleplayer)
		{
			if (GameData.mousePlatform)
			{
				Cursor.visible = false;
			}
			// Characters are frozen before timeScale goes back to 1 so nothing moves during the
			// fade.
			MakeCharactersStandStill();
			Time.timeScale = 1.0f;
			levelOngoing = false;
			pauseAllowed = false;
			screenshotMode = false;
			pauseMenu.SetActive(false);
			DeactivatePlayerControls();
			if (EventSystem.current != null)
			{
				// Turning off the EventSystem object stops menu clicks during the fade.
				EventSystem.current.gameObject.SetActive(false);
			}
			FadeControl.instance.FadeOut();
			FadeMusicOut();
			// timeScale is 1 at this point, which lets this scaled-time invoke fire after 2 s.
			Invoke("RestartSingleplayerMode", 2.0f);
			return;
		}
		//Stop all effects
		StopAllEffects();
		//Certain variables must be reset
		if (juggernautMask)
		{
			// Puts the mask back before the next juggernaut round.
			juggernautMask.LevelObjectiveReturn();
		}
		if (flag)
		{
			flag.ResetLevelObjective();
		}
		if (starkiller)
		{
			starkiller.GetComponent<LevelObjective>().HideStarkiller();
		}
		//Handle Restarting the Arena Gods mode differently
		if (GameData.arenaGodsModeActive)
		{
			// Cleared so the next ArenaGodsGameModeInit zeroes the run's kills, deaths and scores.
			GameData.arenaGodsModeActive = false;
		}
		//Refill all melee weapons
		GameObject[] tmpWeapons = GameObject.FindGameObjectsWithTag("MeleeWeapon");
		foreach(GameObject weapon in tmpWeapons)
		{
			// Every object tagged "MeleeWeapon" is dropped with a zero force.
			weapon.GetComponent<MeleeWeaponController>().DropWeapon(Vector3.zero);
		}

		//Return all levelProps, weapon pickups, etc to their original positions
		ObjectPooler.instance.DeactivateAllPooledObjects();
		for (int i = 0; i < weaponPickups.Length; i++)
		{
			weaponPickups[i].ResetWeaponPickup();
		}
		for (int i = 0; i < levelProps.Length; i++)
		{
			levelProps[i].ResetLevelProp();
		}
		for (int i = 0; i < levelTraps.Length; i++)
		{
			levelTraps[i].ResetLevelTrap();
		}
		for (int i = 0; i < levelObjectives.Length; i++)
		{
			// In the targets minigame, target objectives are hidden instead of reset.
			if (levelObjectives[i].levelObjective == GameData.LevelObjectives.target &&
				GameData.gameMode == GameData.GameMode.minigames &&
				GameData.multiplayerMatchType == GameData.MatchType.targets)
			{
				levelObjectives[i].HideTargetLevelObjective();
			}
			else
			{
				levelObjectives[i].ResetLevelObjective();
			}
		}

		//Deactivate the mouse if needed
		if (GameData.mousePlatform)
		{
			Cursor.visible = false;
		}
		//Deactivate game over menu and pause menu
		pauseMenu.SetActive(false);
		multiplayerGameOverMenu.SetActive(false);
		DeactivatePlayerControls();

		//Clear character array
		charactersAlive = 0;
		// Slots are cleared so StartLevel can register the new spawns from index 0.
		System.Array.Clear(characters, 0, characters.Length);
		survivalBots.Clear();

		//Don't allow initial code or pausing until level initialized
		levelOngoing = false;
		pauseAllowed = false;
		screenshotMode = false;
		//Set timescale back to normal
		Time.timeScale = 1.0f;
		//Fade music out
		FadeMusicOut();
		//Fade control close in
		FadeControl.instance.Opaque();
		//Restart level for survival mode
		if (GameData.gameMode == GameData.GameMode.multiplayer && GameData.multiplayerMatchType == GameData.MatchType.survival)
		{
			// Invoke by name on the intro component; survival gets its own restart entry there.
			levelIntro.Invoke("RestartLevelSurvivalMode", 0.1f);
		}
		//Normal restarts
		else
		{
			levelIntro.Invoke("InitializeLevelIntro", 0.1f);
		}
	}
	/// <summary>
	/// Leaves the level for the main menu. It hides the cursor, clears the Arena Gods run and the
	/// singleplayer area, freezes the characters, stops updates and input, and fades out. Two
	/// seconds later LoadMainMenu saves and loads the "Load" scene with "Main" as its target.
	/// </summary>
	public void ExitLevel()
	{
		//Deactivate the mouse if needed
		if (GameData.mousePlatform)
		{
			Cursor.visible = false;
		}
		//Check if Arena Gods mode was used
		if (GameData.arenaGodsModeActive)
		{
			GameData.arenaGodsModeActive = false;
		}
		//Handle exiting from singleplayer level differently
		if (GameData.gameMode == GameData.GameMode.singleplayer)
		{
			GameData.singleplayerArea = 0;
		}

		//Change timescale
		MakeCharactersStandStill();
		// Invoke runs on scaled time, so timeScale has to be above 0 for LoadMainMenu to fire when
		// leaving from a frozen pause or game-over menu.
		Time.timeScale = 1.0f;
		//Stop level from being updated
		levelOngoing = false;
		pauseAllowed = false;
		screenshotMode = false;
		//Deactivate menus
		pauseMenu.SetActive(false);
		DeactivatePlayerControls();
		//Set event system to inactive
		if (EventSystem.current != null)
		{
			EventSystem.current.gameObject.SetActive(false);
		}
		//Fade in the fade UI
		FadeControl.instance.FadeOut();
		//Fade music out
		FadeMusicOut();
		//Load main menu
		Invoke("LoadMainMenu", 2.0f);
    }
	/// <summary>
	/// This method and the six after it each hide one panel and show its parent or child, forming
	/// the stack pause -&gt; options -&gt; gameplay, post-processing or audio/language settings.
	/// </summary>
	public void LoadOptionsMenu()
	{
		//Deactivate pauseMenu
		pauseMenu.SetActive(false);
		//Activate options Menu
		optionsMenu.SetActive(true);
	}
	public void ExitOptionsMenu()
	{
		//Deactivate optionsMenu
		optionsMenu.SetActive(false);
		//Activate pauseMenu
		pauseMenu.SetActive(true);
	}
	public void LoadGameplaySettingsMenu()
    {
		//Deactivate optionsMenu
		optionsMenu.SetActive(false);
		//Activate gameplaySettingsMenu
		gameplaySettingsMenu.SetActive(true);
    }
	public void ExitGameplaySettingsMenu()
	{
		//Deactivate gameplaySettingsMenu
		gameplaySettingsMenu.SetActive(false);
		//Activate optionsMenu
		optionsMenu.SetActive(true);
	}
	public void LoadPostProcessingEffectsSettingsMenu()
    {
		//Deactivate optionsMenu
		optionsMenu.SetActive(false);
		//Activate postProcessingEffectsSettingsMenu
		postProcessingEffectsSettingsMenu.SetActive(true);
    }
	public void ExitPostProcessingEffectsSettingsMenu()
	{
		//Deactivate postProcessingEffectsSettingsMenu
		postProcessingEffectsSettingsMenu.SetActive(false);
		//Activate optionsMenu
		optionsMenu.SetActive(true);
	}
	public void LoadAudioLanguageSettingsMenu()
    {
		//Deactivate optionsMenu
		optionsMenu.SetActive(false);
		//Activate audioLanguageSettingsMenu
		audioLanguageSettingsMenu.SetActive(true);
    }
	public void ExitAudioLanguageSettingsMenu()
    {
		//Deactivate audioLanguageSettingsMenu
		audioLanguageSettingsMenu.SetActive(false);
		//Activate optionsMenu
		optionsMenu.SetActive(true);
    }
	/// <summary>
	/// Swaps the game-over menu for the level-change menu. Only the listed match types hide the
	/// game-over menu, so in soccer and starboy it stays visible under the level-change menu.
	/// </summary>
	public void LoadMultiplayerLevelChangeMenu()
	{
		//Deactivate multiplayerGameOverMenu
		if (GameData.gameMode == GameData.GameMode.multiplayer)
		{
			if (GameData.multiplayerMatchType == GameData.MatchType.score ||
				GameData.multiplayerMatchType == GameData.MatchType.scoreHardcore ||
				GameData.multiplayerMatchType == GameData.MatchType.stock ||
				GameData.multiplayerMatchType == GameData.MatchType.survival ||
				GameData.multiplayerMatchType == GameData.MatchType.juggernaut ||
				GameData.multiplayerMatchType == GameData.MatchType.kingOfTheHill ||
				GameData.multiplayerMatchType == GameData.MatchType.captureTheFlag ||
				GameData.multiplayerMatchType == GameData.MatchType.arenaGods)
			{
				multiplayerGameOverMenu.SetActive(false);
			}
		}
		else if (GameData.gameMode == GameData.GameMode.minigames)
		{
			if (GameData.multiplayerMatchType == GameData.MatchType.targets ||
				GameData.multiplayerMatchType == GameData.MatchType.akuto ||
				GameData.multiplayerMatchType == GameData.MatchType.melee)
			{
				multiplayerGameOverMenu.SetActive(false);
			}
		}
		else
		{
			Debug.LogError("Multiplayer game mode not found to change level properly");
		}
		//Activate Level Change Multiplayer Menu
		levelChangeMultiplayer.SetActive(true);
	}
	/// <summary>
	/// Reverses LoadMultiplayerLevelChangeMenu for the same list of match types.
	/// </summary>
	public void ExitMultiplayerLevelChangeMenu()
	{
		//Deactivate Level Change Multiplayer Menu
		levelChangeMultiplayer.SetActive(false);
		//Activate multiplayerGameOverMenu
		if (GameData.gameMode == GameData.GameMode.multiplayer)
		{
			if (GameData.multiplayerMatchType == GameData.MatchType.score ||
				GameData.multiplayerMatchType == GameData.MatchType.scoreHardcore ||
				GameData.multiplayerMatchType == GameData.MatchType.stock ||
				GameData.multiplayerMatchType == GameData.MatchType.survival ||
				GameData.multiplayerMatchType == GameData.MatchType.juggernaut ||
				GameData.multiplayerMatchType == GameData.MatchType.kingOfTheHill ||
				GameData.multiplayerMatchType == GameData.MatchType.captureTheFlag ||
				GameData.multiplayerMatchType == GameData.MatchType.arenaGods)
			{
				multiplayerGameOverMenu.SetActive(true);
			}
		}
		else if (GameData.gameMode == GameData.GameMode.minigames)
		{
			if (GameData.multiplayerMatchType == GameData.MatchType.targets ||
				GameData.multiplayerMatchType == GameData.MatchType.akuto ||
				GameData.multiplayerMatchType == GameData.MatchType.melee)
			{
				multiplayerGameOverMenu.SetActive(true);
			}
		}
		else
		{
			Debug.LogError("Multiplayer game mode not found to change level properly");
		}
	}
	/// <summary>
	/// Fills one pause-menu row from ScoreController for a slot: name, score, kills, deaths and
	/// kills minus deaths, all in the slot's colour. The last column can be negative: 3 kills and 5
	/// deaths show "-2".
	/// </summary>
	void UpdatePauseMenuCharacterStat(int characterNumber, bool isPlayer)
	{
		multiplayerPauseMenuCharacterStats[characterNumber].SetActive(true);
		if (isPlayer)
		{
			// The label is 1-based: slot 0 reads "PLAYER 1" or "BOT 1".
			multiplayerPauseMenuCharacterStats[characterNumber].transform.GetChild(0).GetComponent<Text>().text = "PLAYER " + (characterNumber + 1).ToString();
		}
		else
		{
			multiplayerPauseMenuCharacterStats[characterNumber].transform.GetChild(0).GetComponent<Text>().text = "BOT " + (characterNumber + 1).ToString();
		}
		// The score column is filled only for modes that keep a score; score, stock, survival,
		// akuto and sandbox leave it blank.
		if ((GameData.gameMode == GameData.GameMode.multiplayer && 
			(GameData.multiplayerMatchType == GameData.MatchType.scoreHardcore ||
			 GameData.multiplayerMatchType == GameData.MatchType.juggernaut ||
			 GameData.multiplayerMatchType == GameData.MatchType.kingOfTheHill ||
			 GameData.multiplayerMatchType == GameData.MatchType.captureTheFlag ||
			 GameData.multiplayerMatchType == GameData.MatchType.arenaGods)) ||
			(GameData.gameMode == GameData.GameMode.minigames &&
			(GameData.multiplayerMatchType == GameData.MatchType.soccer ||
			 GameData.multiplayerMatchType == GameData.MatchType.targets ||
			 GameData.multiplayerMatchType == GameData.MatchType.melee ||
			 GameData.multiplayerMatchType == GameData.MatchType.starboy)))
		{
			multiplayerPauseMenuCharacterStats[characterNumber].transform.GetChild(1).GetComponent<Text>().text = ScoreController.instance.characterScores[characterNumber].ToString();
		}
		else
		{
			multiplayerPauseMenuCharacterStats[characterNumber].transform.GetChild(1).GetComponent<Text>().text = string.Empty;
		}
		multiplayerPauseMenuCharacterStats[characterNumber].transform.GetChild(2).GetComponent<Text>().text = ScoreController.instance.characterKills[characterNumber].ToString();
		multiplayerPauseMenuCharacterStats[characterNumber].transform.GetChild(3).GetComponent<Text>().text = ScoreController.instance.characterDeaths[characterNumber].ToString();
		multiplayerPauseMenuCharacterStats[characterNumber].transform.GetChild(4).GetComponent<Text>().text = (ScoreController.instance.characterKills[characterNumber] - ScoreController.instance.characterDeaths[characterNumber]).ToString();
		// Children 0 to 4 are coloured, matching the five columns.
		for (int i = 0; i < 5; i++)
		{
			multiplayerPauseMenuCharacterStats[characterNumber].transform.GetChild(i).GetComponent<Text>().color = GameData.GetColor(GameData.characterColorNumber[characterNumber]);
		}
	}
	/// <summary>
	/// Same as the character row but for a team. The team number doubles as the colour index, so
	/// team 2 is labelled GetColorName(2) + " TEAM" and tinted GetColor(2).
	/// </summary>
	void UpdatePauseMenuTeamStat(int teamNumber)
	{
		multiplayerPauseMenuTeamStats[teamNumber].SetActive(true);
		multiplayerPauseMenuTeamStats[teamNumber].transform.GetChild(0).GetComponent<Text>().text = GameData.GetColorName(teamNumber) + " TEAM";
		if ((GameData.gameMode == GameData.GameMode.multiplayer &&
			(GameData.multiplayerMatchType == GameData.MatchType.scoreHardcore ||
			 GameData.multiplayerMatchType == GameData.MatchType.juggernaut ||
			 GameData.multiplayerMatchType == GameData.MatchType.kingOfTheHill ||
			 GameData.multiplayerMatchType == GameData.MatchType.captureTheFlag ||
			 GameData.multiplayerMatchType == GameData.MatchType.arenaGods)) ||
			(GameData.gameMode == GameData.GameMode.minigames &&
			(GameData.multiplayerMatchType == GameData.MatchType.soccer ||
			 GameData.multiplayerMatchType == GameData.MatchType.targets ||
			 GameData.multiplayerMatchType == GameData.MatchType.melee ||
			 GameData.multiplayerMatchType == GameData.MatchType.starboy)))
		{
			multiplayerPauseMenuTeamStats[teamNumber].transform.GetChild(1).GetComponent<Text>().text = ScoreController.instance.teamScores[teamNumber].ToString();
		}
		else
		{
			multiplayerPauseMenuTeamStats[teamNumber].transform.GetChild(1).GetComponent<Text>().text = string.Empty;
		}
		multiplayerPauseMenuTeamStats[teamNumber].transform.GetChild(2).GetComponent<Text>().text = ScoreController.instance.teamKills[teamNumber].ToString();
		multiplayerPauseMenuTeamStats[teamNumber].transform.GetChild(3).GetComponent<Text>().text = ScoreController.instance.teamDeaths[teamNumber].ToString();
		multiplayerPauseMenuTeamStats[teamNumber].transform.GetChild(4).GetComponent<Text>().text = (ScoreController.instance.teamKills[teamNumber] - ScoreController.instance.teamDeaths[teamNumber]).ToString();
		for (int i = 0; i < 5; i++)
		{
			multiplayerPauseMenuTeamStats[teamNumber].transform.GetChild(i).GetComponent<Text>().color = GameData.GetColor(teamNumber);
		}
	}
	/// <summary>
	/// Row 0 filled from the singleplayer run totals held in GameData rather than from
	/// ScoreController.
	/// </summary>
	void UpdatePauseMenuCharacterStatSingleplayer()
	{
		multiplayerPauseMenuCharacterStats[0].SetActive(true);
		multiplayerPauseMenuCharacterStats[0].transform.GetChild(0).GetComponent<Text>().text = "PLAYER 1";
		multiplayerPauseMenuCharacterStats[0].transform.GetChild(1).GetComponent<Text>().text = GameData.singleplayerActiveGameScore.ToString();
		multiplayerPauseMenuCharacterStats[0].transform.GetChild(2).GetComponent<Text>().text = GameData.singleplayerActiveGameKills.ToString();
		multiplayerPauseMenuCharacterStats[0].transform.GetChild(3).GetComponent<Text>().text = GameData.singleplayerActiveGameDeaths.ToString();
		multiplayerPauseMenuCharacterStats[0].transform.GetChild(4).GetComponent<Text>().text = (GameData.singleplayerActiveGameKills - GameData.singleplayerActiveGameDeaths).ToString();
		for (int i = 0; i < 5; i++)
		{
			multiplayerPauseMenuCharacterStats[0].transform.GetChild(i).GetComponent<Text>().color = GameData.GetColor(GameData.characterColorNumber[0]);
		}
	}
	//Demo mode functions:
	public void GameOverDemoScoreMode()
	{
		//Stop all effects
		CancelInvoke();
		StopAllEffects();
		Time.timeScale = 1.0f;

		//Make sure controllers aren't vibrating
		StopControllersVibrating();
		//Fade control close in
		FadeControl.instance.FadeOut();
		//Fade music out
		FadeMusicOut();
		//Change levels
		Invoke("ChooseNewLevelForDemoMode", 2.0f);
	}
	/// <summary>
	/// Picks the next level in GameData, then loads the "Load" scene.
	/// </summary>
	void ChooseNewLevelForDemoMode()
	{
		CancelInvoke();
		GameData.ChooseRandomLevel();
		SceneManager.LoadScene("Load");
	}
	/// <summary>
	/// Leaves the demo on the first player input. It clears demoModeActive so Update stops
	/// checking, stops play and input, fades out and returns to the main menu after 2 s.
	/// </summary>
	void ExitDemoMode()
	{
		CancelInvoke();
		//Deactivate the mouse if needed
		if (GameData.mousePlatform)
		{
			Cursor.visible = false;
		}
		//Change timescale
		Time.timeScale = 1.0f;
		//Stop level from being updated
		levelOngoing = false;
		demoModeActive = false;
		DeactivatePlayerControls();
		//Set event system to inactive
		if (EventSystem.current != null)
		{
			EventSystem.current.gameObject.SetActive(false);
		}
		//Fade in the fade UI
		FadeControl.instance.FadeOut();
		//Fade music out
		FadeMusicOut();
		//Load main menu
		Invoke("LoadMainMenu", 2.0f);
    }
	//Audio functions:
	public void FadeMusicIn()
	{
		CancelInvoke("FadeMusicIn");
		musicAudioSnapshots[GameData.musicVolume].TransitionTo(1.0f);
		sfxAudioSnapshots[GameData.sfxVolume].TransitionTo(1.0f);
	}
	/// <summary>
	/// Fades to the silent master snapshot and the lowest sfx snapshot over 1 s; FadeMusicIn or
	/// UpdateAudioVolume bring the chosen levels back.
	/// </summary>
	public void FadeMusicOut()
	{
		masterSilentAudioSnapshot.TransitionTo(1.0f);
		sfxAudioSnapshots[0].TransitionTo(1.0f);
	}
	/// <summary>
	/// Stop then Play restarts the clip from its beginning.
	/// </summary>
	public void RestartMusic()
	{
		audioComp.Stop();
		audioComp.Play();
	}
	/// <summary>
	/// The quicker 0.1 s version of FadeMusicIn, used after unpausing.
	/// </summary>
	void UpdateAudioVolume()
	{
		musicAudioSnapshots[GameData.musicVolume].TransitionTo(0.1f);
		sfxAudioSnapshots[GameData.sfxVolume].TransitionTo(0.1f);
	}
	//Control functions:
	void ActivateUIControls(int newPlayer)
	{
		//Get UI controls for player number that paused
		rewiredPlayer = ReInput.players.GetPlayer(newPlayer);
		rewiredPlayer.controllers.maps.SetMapsEnabled(true, "UI");
    }
	void DeactivateUIControls()
	{
		//Disable UI controls
		rewiredPlayer.controllers.maps.SetMapsEnabled(false, "UI");
	}
	/// <summary>
	/// Disables the UI and Gameplay maps for all four players, disables the Screenshot map for
	/// player 0 only, and stops all vibration.
	/// </summary>
	void DeactivatePlayerControls()
	{
		for (int i = 0; i < 4; i++)
		{
			Rewired.ReInput.players.GetPlayer(i).controllers.maps.SetMapsEnabled(false, "UI");
			Rewired.ReInput.players.GetPlayer(i).controllers.maps.SetMapsEnabled(false, "Gameplay");
		}
		Rewired.ReInput.players.GetPlayer(0).controllers.maps.SetMapsEnabled(false, "Screenshot");
		StopControllersVibrating();
	}
    /// <summary>
    /// Stops vibration on each player's first joystick, if it has one. It also cancels the pending
    /// timed stop for each slot, whose names are built as "StopControllerVibrating" + i.
    /// </summary>
    public void StopControllersVibrating()
	{
		for (int i = 0; i < 4; i++)
		{
			if (Rewired.ReInput.players.GetPlayer(i).controllers.joystickCount > 0)
			{
				Rewired.ReInput.players.GetPlayer(i).controllers.Joysticks[0].StopVibration();
			}
			CancelInvoke("StopControllerVibrating" + i.ToString());
		}
	}
	//Effect functions:
	public void CreateBloodParticles(Vector3 newPosition, Quaternion newRotation, bool isPlayer, bool isEnemy, int characterNumber, int teamNumber)
	{
		GameObject tempParticles = ObjectPooler.instance.GetBloodParticle();
		tempParticles.transform.position = newPosition;
		tempParticles.transform.rotation = newRotation;
		Color tmpColor = Color.black;
		if (isPlayer)
		{
			tmpColor = GameData.GetRagdollColor(GameData.characterColorNumber[characterNumber]);
		}
		else if (isEnemy)
		{
			tmpColor = GameData.GetRagdollColor(13);
		}
		else if ((GameData.gameMode == GameData.GameMode.multiplayer && GameData.multiplayerMatchType == GameData.MatchType.survival) ||
			(GameData.gameMode == GameData.GameMode.minigames && GameData.multiplayerMatchType == GameData.MatchType.melee && teamNumber == -4))
		{
			tmpColor = GameData.GetRagdollColor(10);
		}
		else if (GameData.gameMode == GameData.GameMode.singleplayer)
		{
			tmpColor = GameData.GetRagdollColor(12);
		}
		else
		{
			tmpColor = GameData.GetRagdollColor(GameData.characterColorNumber[characterNumber]);
		}
		tempParticles.GetComponent<BloodParticleColor>().UpdateBloodParticleColor(tmpColor);
		if (GameData.pixelatedDeaths)
		{
			CreatePixelatedEffect(newPosition, newRotation);
		}
		// Activated last, after position, rotation and colour are set.
		tempParticles.SetActive(true);
	}
	public void CreateSparkParticles(Vector3 newPosition)
	{
		GameObject tempParticles = ObjectPooler.instance.GetSparkParticle();
		tempParticles.transform.position = newPosition;
		tempParticles.SetActive(true);
	}
	public void CreateBulletHitParticles(Vector3 newPosition, Quaternion newRotation)
	{
		GameObject tempParticles = ObjectPooler.instance.GetBulletHitParticle();
		tempParticles.transform.position = newPosition;
		tempParticles.transform.rotation = newRotation;
		tempParticles.SetActive(true);
	}
	public void CreateExplosionParticles(Vector3 newPosition)
	{
		GameObject tempParticles = ObjectPooler.instance.GetExplosionParticle();
		tempParticles.transform.position = newPosition;
		tempParticles.SetActive(true);
	}
	/// <summary>
	/// Short freeze-frame on a hit: timeScale drops to 0.15 and the camera runs its hit effect.
	/// Pausing is blocked until ResetHitEffect restores speed, and any earlier reset is cancelled
	/// so hits in a row extend the effect.
	/// </summary>
	public void HitEffect()
	{
		if (effectsAllowed && !screenshotMode)
		{
			CancelInvoke("ResetHitEffect");
			pauseAllowed = false;
			Time.timeScale = 0.15f;
			CameraController.instance.ActivateHitEffect(0.15f);
			// Time.timeScale is already 0.15 here, so the delay is 0.12 × 0.15 = 0.018 scaled
			// seconds, which at that speed lasts 0.12 real seconds.
			Invoke("ResetHitEffect", 0.12f * Time.timeScale);
		}
	}
	/// <summary>
	/// Only in the scene that enables it: every gray-grass level prop within 2 units for a small
	/// hit, or 4 units otherwise, reacts as if hit by a weapon, with this controller given as the
	/// source.
	/// </summary>
	public void SwordHitAreaEffect(Vector3 newPosition, bool smallHit)
	{
		if (swordHitAreaEffect)
		{
			Collider[] cols;
			if (smallHit)
			{
				cols = Physics.OverlapSphere(newPosition, 2.0f, layerMaskLevelProps);
			}
			else
			{
				cols = Physics.OverlapSphere(newPosition, 4.0f, layerMaskLevelProps);
			}
			for (int i = 0; i < cols.Length; i++)
			{
				if (cols[i].CompareTag("LevelProp"))
				{
					if (cols[i].GetComponent<LevelProp>().levelProp == GameData.LevelProps.grayGrass)
					{
						cols[i].GetComponent<LevelProp>().HitByWeaponAction(Vector3.zero, gameObject);
					}
				}
			}
		}
	}
	/// <summary>
	/// Takes a pooled pixel effect and places it at the given position and rotation.
	/// </summary>
	void CreatePixelatedEffect(Vector3 newPosition, Quaternion newRotation)
	{
		GameObject tempPixelatedEffect = ObjectPooler.instance.GetPixelatedEffect();
		tempPixelatedEffect.transform.position = newPosition;
		tempPixelatedEffect.transform.rotation = newRotation;
		tempPixelatedEffect.SetActive(true);
	}
	/// <summary>
	/// Ends the hit effect: cancels a duplicate reset, allows pausing again and restores full
	/// speed.
	/// </summary>
	void ResetHitEffect()
	{
		CancelInvoke("ResetHitEffect");
        pauseAllowed = true;
		Time.timeScale = 1.0f;
    }
	/// <summary>
	/// Runs the death slow motion and, for the final kill, the death screen. It only acts while
	/// effects are allowed and the level is running, or when finalDeathEffect forces it. The end is
	/// scheduled by the current timeScale, so the wait is the same in real time at any speed.
	/// </summary>
	public void ActivateDeathEffectScreen(Vector3 locationOfDeath, int newBackgroundColor, GameObject shooter, GameObject victim)
	{
		if ((effectsAllowed && levelOngoing) || finalDeathEffect)
		{
			if (!screenshotMode)
			{
				CancelInvoke("DeactivateDeathEffectScreen");
				if (GameData.deathEffectSlowMotion)
				{
					Time.timeScale = 0.1f;
				}
				// The full-screen effect is shown only once per set flag; the flag is cleared
				// before it is used.
				if (finalDeathEffect)
				{
					finalDeathEffect = false;
					deathEffectScreen.SetActive(true);
					deathEffectScreen.GetComponent<DeathScreenEffect>().SetDeathEffect(locationOfDeath, shooter, victim);
				}
				// With neither slow motion nor the screen active, nothing is changed or scheduled.
				if (GameData.deathEffectSlowMotion || deathEffectScreen.activeInHierarchy)
				{
					pauseAllowed = false;
					//The effect screen will end faster than the slow mo
					if (deathEffectScreen.activeInHierarchy && GameData.deathEffectSlowMotion)
					{
						// Screen plus slow motion: 0.1 × 0.9 = 0.09 scaled seconds, about 0.9 real
						// seconds.
						Invoke("DeactivateDeathEffectScreen", Time.timeScale * 0.9f);
					}
					else
					{
						// Slow motion alone: 0.1 × 0.45 = 0.045 scaled seconds, about 0.45 real
						// seconds; the screen without slow motion also lasts about 0.45 real
						// seconds at whatever speed is current.
						Invoke("DeactivateDeathEffectScreen", Time.timeScale * 0.45f);
					}
				}
			}
		}
	}
	/// <summary>
	/// Ends the death effect: hides the screen, allows pausing and restores full speed.
	/// StopAllEffects and the Awake warm-up also call it directly.
	/// </summary>
	void DeactivateDeathEffectScreen()
	{
		CancelInvoke("DeactivateDeathEffectScreen");
		pauseAllowed = true;
		deathEffectScreen.SetActive(false);
		Time.timeScale = 1.0f;
	}
	//Steam Leaderboard Functions:
	private void GetNewSteamLeaderboard(string leaderboardName)
	{
		if (!SteamManager.Initialized)
		{
			return;
		}
		if (steamLeaderboardFound)
		{
			return;
		}
		SteamAPICall_t handle = SteamUserStats.FindLeaderboard(leaderboardName);
		m_findResult.Set(handle, OnLeaderboardFindResult);
		steamLeaderboardLoading = true;
	}
	/// <summary>
	/// Sends one score to the main board with no detail values, only once a board was found and no
	/// request is pending. The loading flag is set until the upload callback clears it.
	/// </summary>
	private void UploadNewScoreToSteamLeaderboard(int newScore)
	{
		if (!SteamManager.Initialized)
		{
			return;
		}
		if (steamLeaderboardLoading || !steamLeaderboardFound)
		{
			return;
		}
		SteamAPICall_t tmpUploadCall = SteamUserStats.UploadLeaderboardScore(GameData.activeLeaderboard, s_leaderboardMethod, newScore, null, 0);
		m_uploadResult.Set(tmpUploadCall, OnLeaderboardUploadResult);
		steamLeaderboardLoading = true;
	}
	/// <summary>
	/// On success, stores the board handle in GameData, clears loading and marks the board found,
	/// which also stops later lookups in this scene.
	/// </summary>
	void OnLeaderboardFindResult(LeaderboardFindResult_t _callback, bool failure)
	{
		if (failure)
		{
			return;
		}
		GameData.activeLeaderboard = _callback.m_hSteamLeaderboard;
		steamLeaderboardLoading = false;
		steamLeaderboardFound = true;
	}
	/// <summary>
	/// Clears loading whether or not the upload succeeded, so later uploads are not blocked.
	/// </summary>
	void OnLeaderboardUploadResult(LeaderboardScoreUploaded_t _callback, bool failure)
	{
		steamLeaderboardLoading = false;
	}
	//Alt Steam Leaderboard Functions:
	private void GetNewAltSteamLeaderboard(string leaderboardName)
	{
		if (!SteamManager.Initialized)
		{
			return;
		}
		SteamAPICall_t handle = SteamUserStats.FindLeaderboard(leaderboardName);
		m_findAltResult.Set(handle, OnAltLeaderboardFindResult);
	}
	/// <summary>
	/// Uploads to whatever handle GameData.altActiveLeaderboard holds, with the same keep-best
	/// method as the main board.
	/// </summary>
	private void UploadNewScoreToAltSteamLeaderboard(int newScore)
	{
		if (!SteamManager.Initialized)
		{
			return;
		}
		SteamAPICall_t tmpUploadCall = SteamUserStats.UploadLeaderboardScore(GameData.altActiveLeaderboard, s_leaderboardMethod, newScore, null, 0);
		m_uploadAltResult.Set(tmpUploadCall, OnAltLeaderboardUploadResult);
	}
	void OnAltLeaderboardFindResult(LeaderboardFindResult_t _callback, bool failure)
	{
		if (failure)
		{
			return;
		}
		GameData.altActiveLeaderboard = _callback.m_hSteamLeaderboard;
	}
	void OnAltLeaderboardUploadResult(LeaderboardScoreUploaded_t _callback, bool failure)
	{
		//Do nothing
	}
	//Invoke functions:
	public void RespawnPlayer0()
	{
		CancelInvoke("RespawnPlayer0");
		SpawnPlayer1(null);
	}
	public void RespawnPlayer1()
	{
		CancelInvoke("RespawnPlayer1");
		SpawnPlayer2(null);
	}
	public void RespawnPlayer2()
	{
		CancelInvoke("RespawnPlayer2");
		SpawnPlayer3(null);
	}
	public void RespawnPlayer3()
	{
		CancelInvoke("RespawnPlayer3");
		SpawnPlayer4(null);
	}
	/// <summary>
	/// Bot versions of the timed respawns, named by 0-based slot the same way, so RespawnBot0
	/// spawns slot 1's bot.
	/// </summary>
	public void RespawnBot0()
	{
		CancelInvoke("RespawnBot0");
		SpawnBot1(null);
	}
	public void RespawnBot1()
	{
		CancelInvoke("RespawnBot1");
		SpawnBot2(null);
	}
	public void RespawnBot2()
	{
		CancelInvoke("RespawnBot2");
		SpawnBot3(null);
	}
	public void RespawnBot3()
	{
		CancelInvoke("RespawnBot3");
		SpawnBot4(null);
	}
	/// <summary>
	/// Timed targets for ending one player's rumble, named by 0-based slot;
	/// StopControllersVibrating cancels them by these names.
	/// </summary>
	public void StopControllerVibrating0()
	{
		CancelInvoke("StopControllerVibrating0");
		Rewired.ReInput.players.GetPlayer(0).controllers.Joysticks[0].StopVibration();
    }
	public void StopControllerVibrating1()
	{
		CancelInvoke("StopControllerVibrating1");
		Rewired.ReInput.players.GetPlayer(1).controllers.Joysticks[0].StopVibration();
    }
	public void StopControllerVibrating2()
	{
		CancelInvoke("StopControllerVibrating2");
		Rewired.ReInput.players.GetPlayer(2).controllers.Joysticks[0].StopVibration();
    }
	public void StopControllerVibrating3()
	{
		CancelInvoke("StopControllerVibrating3");
		Rewired.ReInput.players.GetPlayer(3).controllers.Joysticks[0].StopVibration();
    }
	/// <summary>
	/// Cancels any duplicate wave start, such as one queued by RemoveBotFromSurvivalWaveList, and
	/// runs the wave coroutine.
	/// </summary>
	void StartNewSurvivalWave()
    {
		CancelInvoke("StartNewSurvivalWave");
		StartCoroutine(SpawnSurvivalWaveBots());
    }
	/// <summary>
	/// Moves the active hill: deactivates the old one, resets king data, and picks a random hill,
	/// retrying until it differs when there is more than one. It then activates the new hill and,
	/// while the level runs, schedules itself again in 20 s.
	/// </summary>
	void NewHill()
	{
		CancelInvoke("NewHill");
		//Deactivate the already active hill
		if (activeHill)
		{
			activeHill.GetComponent<KingOfTheHill>().InactiveHill();
		}
		//Reset king variables
		king = null;
		kingsNumber = 0;
		kingsTeam = 0;
		//Choose a random hill to activate
		int tmpRandomHill = Random.Range(0, hills.Length);
		GameObject tmpNewHill = hills[tmpRandomHill];
		if (hills.Length > 1)
		{
			while (tmpNewHill == activeHill)
			{
				tmpRandomHill = Random.Range(0, hills.Length);
				tmpNewHill = hills[tmpRandomHill];
			}
		}
		//Activate the hill with a new location
		activeHill = tmpNewHill;
		activeHill.GetComponent<KingOfTheHill>().ActiveHill();
		if (levelOngoing)
		{
			Invoke("NewHill", 20.0f);
		}
	}
	/// <summary>
	/// Moves an Arena Gods run to another level. It stops timers and effects, freezes the
	/// characters, stops play and input, stores the scores with ScoreController and fades out, then
	/// LoadRandomLevel runs after 2 s. arenaGodsModeActive is left set, so the next level keeps the
	/// totals.
	/// </summary>
	void ArenaGodsNewLevel()
	{
		//Deactivate the mouse if needed
		if (GameData.mousePlatform)
		{
			Cursor.visible = false;
		}
		//Stop effects
		CancelInvoke();
		StopAllEffects();
		MakeCharactersStandStill();
		//Change timescale
		Time.timeScale = 1.0f;
		//Stop level from being updated
		levelOngoing = false;
		pauseAllowed = false;
		screenshotMode = false;
		//Deactivate menus
		pauseMenu.SetActive(false);
		//Store the scores
		ScoreController.instance.StoreScoreAcrossLevels();
		DeactivatePlayerControls();
		//Set event system to inactive
		if (EventSystem.current != null)
		{
			EventSystem.current.gameObject.SetActive(false);
		}
		//Fade in the fade UI
		FadeControl.instance.FadeOut();
		//Fade music out
		FadeMusicOut();
		//Load random level
		Invoke("LoadRandomLevel", 2.0f);
	}
	/// <summary>
	/// Saves, lets GameData pick the next level, then loads the "Load" scene.
	/// </summary>
	void LoadRandomLevel()
	{
		CancelInvoke("LoadRandomLevel");
		DeactivatePlayerControls();
        GameData.SaveGameData();
		GameData.ChooseRandomLevel();
		SceneManager.LoadScene("Load");
    }
	/// <summary>
	/// Saves, resets the singleplayer run values, and loads the "Load" scene with the first
	/// singleplayer level as its target.
	/// </summary>
	void RestartSingleplayerMode()
	{
		CancelInvoke("RestartSingleplayerMode");
		GameData.SaveGameData();
		GameData.ResetSingleplayerVariables();
		GameData.loadScene = "Singleplayer_Level_Wasteland";
		SceneManager.LoadScene("Load");
	}
	/// <summary>
	/// Same teardown as ArenaGodsNewLevel, ending in LoadLevel after 2 s; the next scene is
	/// whatever GameData.loadScene already names.
	/// </summary>
	void LoadNextSingleplayerLevel()
	{
		//Deactivate the mouse if needed
		if (GameData.mousePlatform)
		{
			Cursor.visible = false;
		}
		//Stop effects
		CancelInvoke();
		StopAllEffects();
		MakeCharactersStandStill();
		//Change timescale
		Time.timeScale = 1.0f;
		//Stop level from being updated
		levelOngoing = false;
		pauseAllowed = false;
		screenshotMode = false;
		//Deactivate menus
		pauseMenu.SetActive(false);
		//Store the scores
		ScoreController.instance.StoreScoreAcrossLevels();
		DeactivatePlayerControls();
		//Set event system to inactive
		if (EventSystem.current != null)
		{
			EventSystem.current.gameObject.SetActive(false);
		}
		//Fade in the fade UI
		FadeControl.instance.FadeOut();
		//Fade music out
		FadeMusicOut();
		//Load next singleplayer level
		Invoke("LoadLevel", 2.0f);
	}
	/// <summary>
	/// Loads the "Load" scene without saving or changing GameData.loadScene.
	/// </summary>
	void LoadLevel()
	{
		CancelInvoke();
		DeactivatePlayerControls();
		SceneManager.LoadScene("Load");
	}
	//Coroutine functions:
	IEnumerator SpawnSurvivalWaveBots()
	{
		survivalWave++;
		ScoreController.instance.UpdateSurvivalWaveNumber(survivalWave, true);
		if (survivalWave != 1)
		{
			// With a life every 3 waves, waves 4, 7 and 10 give one; wave 1 never does.
			if ((survivalWave - 1) % numberOfWavesToGainExtraLife == 0)
			{
				UpdateSurvivalLives(survivalLives + 1);
				for (int i = 0; i < 4; i++)
				{
					// Only slots in the match that are dead and not already respawning qualify, in
					// slot order. One life gained with two players down revives the lower slot
					// only.
					if (GameData.playersActive[i] && !playersActive[i] && !playersRespawning[i])
					{
						if (survivalLives > 0)
						{
							UpdateSurvivalLives(survivalLives - 1);
							// The name becomes "RespawnPlayer0" to "RespawnPlayer3", and the
							// respawn happens 0.5 s later.
							Invoke("RespawnPlayer" + i.ToString(), 0.5f);
							// Marked now so the game-over check in RemoveFromCharacterList waits
							// for this respawn.
							playersRespawning[i] = true;
						}
					}
				}
			}
		}
		int numberOfBotsSpawned = 0;
		// Wave 5 queues 5 bots; the count falls as each one spawns.
		numberOfBotsRemainingToSpawn = survivalWave;
		GameObject sfx = ObjectPooler.instance.GetSoundEffectControl();
		sfx.SetActive(true);
		sfx.GetComponent<SoundEffectController>().SoundEffectInitSetup(survivalWaveStart);
		// WaitForSeconds runs on scaled time, so pausing also holds the wave.
		yield return new WaitForSeconds(2.0f);
		while (numberOfBotsSpawned < survivalWave && levelOngoing)
		{
			SpawnSurvivalWaveBot();
			numberOfBotsSpawned++;
			// Decremented after the bot is already in survivalBots, so the last bot is listed
			// before the count reaches 0.
			numberOfBotsRemainingToSpawn--;
			yield return new WaitForSeconds(1.5f);
		}
	}
	/// <summary>
	/// Every 2 s while the level runs, adds one ninja when fewer than four are listed, so ninjas
	/// build up one at a time and are replaced as they die.
	/// </summary>
	IEnumerator SpawnMeleeNinjaBots()
	{
		yield return new WaitForSeconds(2.0f);
		while (levelOngoing)
		{
			if (survivalBots.Count < 4)
			{
				SpawnSurvivalWaveBot();
			}
			yield return new WaitForSeconds(2.0f);
		}
	}
	/// <summary>
	/// Every 3 s while the level runs, adds one ghost bot near the spawn room when fewer than six
	/// are listed. Each call to StartSingleplayerGhostBotSpawns starts another loop.
	/// </summary>
	IEnumerator SpawnSingleplayerGhostBots()
	{
		while (levelOngoing)
		{
			if (survivalBots.Count < 6)
			{
				SpawnSingleplayerGhostBot(GetSingleplayerBotSpawnPosition());
			}
			yield return new WaitForSeconds(3.0f);
		}
	}
	//Game state functions:
	public void AddToCharacterList(GameObject newCharacter)
	{
		// IndexOf finds the first null, so a slot freed by a death is reused first.
		int i = System.Array.IndexOf(characters, null);
		characters[i] = newCharacter;
		charactersAlive++;
    }
	/// <summary>
	/// Frees the slot holding this exact object and updates the count. In survival, it ends the run
	/// when no player is alive, no lives are left and nobody is respawning. In juggernaut, it
	/// clears the juggernaut if that was who died.
	/// </summary>
	public void RemoveFromCharacterList(GameObject deadCharacter)
	{
		for (int i = 0; i < characters.Length; i++)
		{
			if (characters[i] == deadCharacter)
			{
				characters[i] = null;
				charactersAlive--;
				if (GameData.gameMode == GameData.GameMode.multiplayer)
				{
					if (GameData.multiplayerMatchType == GameData.MatchType.survival)
					{
						if (charactersAlive == 0 && survivalLives <= 0)
						{
							// A respawn already invoked keeps the run going even at zero lives and
							// zero alive.
							bool respawningPlayer = false;
							for (int j = 0; j < 4; j++)
							{
								if (playersRespawning[j])
								{
									respawningPlayer = true;
									break;
								}
							}
							if (!respawningPlayer)
							{
								ScoreController.instance.GameOverSurvivalMode();
							}
						}
					}
					if (GameData.multiplayerMatchType == GameData.MatchType.juggernaut)
					{
						if (deadCharacter == juggernaut)
						{
							juggernaut = null;
						}
					}
				}
				// Returns after the first match, so each call frees at most one slot.
				return;
			}
		}
		// Reached when the object was never added or was already removed.
		Debug.LogError("Error - trying to remove character but he does not exist in the array");
	}
	/// <summary>
	/// Sets the lives count and pushes the text to the score display.
	/// </summary>
	public void UpdateSurvivalLives(int newLivesCount)
	{
		survivalLives = newLivesCount;
		ScoreController.instance.UpdateLivesNumber(survivalLives.ToString());
	}
	public void AddBotToSurvivalWaveList(GameObject newBot)
	{
		survivalBots.Add(newBot);
	}
	/// <summary>
	/// Removes a dead wave, ninja or ghost bot. In survival, the last bot of a fully spawned wave
	/// starts the next wave 3 s later, but only if at least one player is still alive.
	/// </summary>
	public void RemoveBotFromSurvivalWaveList(GameObject deadBot)
	{
		if (survivalBots.Contains(deadBot))
		{
			survivalBots.Remove(deadBot);
			if (GameData.gameMode == GameData.GameMode.multiplayer && GameData.multiplayerMatchType == GameData.MatchType.survival)
			{
				// A bot that dies while others are still queued does not end the wave; the check
				// passes only when the list is empty and nothing is left to spawn.
				if (survivalBots.Count == 0 && numberOfBotsRemainingToSpawn == 0 )
				{
					if (charactersAlive > 0)
					{
						Invoke("StartNewSurvivalWave", 3.0f);
					}
				}
			}
		}
		else
		{
			Debug.LogError("Error - trying to remove survival bot but he does not exist in the list");
		}
    }
	/// <summary>
	/// Public entry for the ghost spawner coroutine; StopAllCoroutines in the game-over and restart
	/// paths ends it.
	/// </summary>
	public void StartSingleplayerGhostBotSpawns()
    {
		StartCoroutine(SpawnSingleplayerGhostBots());
    }
	//Friendly Fire Function:
	public bool KillAllowed(int killerTeamNumber, int victimTeamNumber)
	{
		if (GameData.gameMode == GameData.GameMode.sandbox)
		{
			return true;
		}
		else if (GameData.gameMode == GameData.GameMode.multiplayer)
		{
			if (GameData.multiplayerMatchType == GameData.MatchType.score ||
				GameData.multiplayerMatchType == GameData.MatchType.scoreHardcore ||
				GameData.multiplayerMatchType == GameData.MatchType.stock ||
				GameData.multiplayerMatchType == GameData.MatchType.juggernaut ||
				GameData.multiplayerMatchType == GameData.MatchType.kingOfTheHill ||
				GameData.multiplayerMatchType == GameData.MatchType.captureTheFlag ||
				GameData.multiplayerMatchType == GameData.MatchType.arenaGods)
			{
				//Free For All
				if (GameData.teamMode == false)
				{
					return true;
				}
				else
				{
					//Team mode with friendly fire overrides normal rules
					if (GameData.teamMode == true && GameData.friendlyFire == true)
					{
						return true;
					}
					//Normal Team mode rules
					else if (GameData.teamMode == true && killerTeamNumber != victimTeamNumber)
					{
						return true;
					}
				}
			}
			//Survival no friendly fire
			else if (GameData.multiplayerMatchType == GameData.MatchType.survival)
			{
				// Survival has no team-mode check; only the team numbers and the friendly-fire
				// flag decide.
				if (killerTeamNumber != victimTeamNumber)
				{
					return true;
				}
				else if (GameData.friendlyFire == true && killerTeamNumber == victimTeamNumber)
				{
					return true;
				}
            }
		}
		else if (GameData.gameMode == GameData.GameMode.minigames)
		{
			if (GameData.multiplayerMatchType == GameData.MatchType.soccer ||
				GameData.multiplayerMatchType == GameData.MatchType.targets ||
				GameData.multiplayerMatchType == GameData.MatchType.akuto ||
				GameData.multiplayerMatchType == GameData.MatchType.melee ||
				GameData.multiplayerMatchType == GameData.MatchType.starboy)
			{
				//Free For All
				if (GameData.teamMode == false)
				{
					return true;
				}
				else
				{
					//Team mode with friendly fire overrides normal rules
					if (GameData.teamMode == true && GameData.friendlyFire == true)
					{
						return true;
					}
					//Normal Team mode rules
					else if (GameData.teamMode == true && killerTeamNumber != victimTeamNumber)
					{
						return true;
					}
				}
			}
		}
		else if (GameData.gameMode == GameData.GameMode.singleplayer)
		{
			return true;
		}
		else if (GameData.gameMode == GameData.GameMode.demo)
        {
			if (GameData.multiplayerMatchType == GameData.MatchType.score)
			{
				return true;
			}
		}
		// Match types not covered above fall through to a refused kill.
		return false;
	}
	/// <summary>
	/// Decides whether a kill counts toward the score, which is stricter than KillAllowed. Team
	/// kills never score in versus modes or survival, even with friendly fire on. In soccer,
	/// targets, akuto and starboy they do score when friendly fire is on, and in melee a kill by a
	/// ninja (team -4) never scores.
	/// </summary>
	public bool ScoreUpdateAllowed(int killerTeamNumber, int victimTeamNumber)
	{
		if (GameData.gameMode == GameData.GameMode.sandbox)
		{
			return true;
		}
		else if (GameData.gameMode == GameData.GameMode.multiplayer)
		{
			if (GameData.multiplayerMatchType == GameData.MatchType.score ||
				GameData.multiplayerMatchType == GameData.MatchType.scoreHardcore ||
				GameData.multiplayerMatchType == GameData.MatchType.stock ||
				GameData.multiplayerMatchType == GameData.MatchType.juggernaut ||
				GameData.multiplayerMatchType == GameData.MatchType.kingOfTheHill ||
				GameData.multiplayerMatchType == GameData.MatchType.captureTheFlag ||
				GameData.multiplayerMatchType == GameData.MatchType.arenaGods)
			{
				//Free For All
				if (GameData.teamMode == false)
				{
					return true;
				}
				else
				{
					//Normal Team mode rules
					if (killerTeamNumber != victimTeamNumber)
					{
						return true;
					}
				}
			}
			//Survival no friendly fire
			else if (GameData.multiplayerMatchType == GameData.MatchType.survival)
			{
				if (killerTeamNumber != victimTeamNumber)
				{
					return true;
				}
			}
		}
		else if (GameData.gameMode == GameData.GameMode.minigames)
		{
			if (GameData.multiplayerMatchType == GameData.MatchType.soccer ||
				GameData.multiplayerMatchType == GameData.MatchType.targets ||
				GameData.multiplayerMatchType == GameData.MatchType.akuto ||
				GameData.multiplayerMatchType == GameData.MatchType.starboy)
			{
				//Free For All
				if (GameData.teamMode == false)
				{
					return true;
				}
				else
				{
					//Team mode with friendly fire overrides normal rules
					if (GameData.teamMode == true && GameData.friendlyFire == true)
					{
						return true;
					}
					//Normal Team mode rules
					else if (GameData.teamMode == true && killerTeamNumber != victimTeamNumber)
					{
						return true;
					}
				}
			}
			//Melee no friendly fire if killing a ninja
			else if (GameData.multiplayerMatchType == GameData.MatchType.melee)
			{
				// Checked before the team rules, so ninja kills never score, whatever the team
				// mode.
				if (killerTeamNumber == -4)
				{
					return false;
				}
				//Free For All
				else if (GameData.teamMode == false)
				{
					return true;
				}
				else
				{
					//Team mode with friendly fire overrides normal rules
					if (GameData.teamMode == true && GameData.friendlyFire == true)
					{
						return true;
					}
					//Normal Team mode rules
					else if (GameData.teamMode == true && killerTeamNumber != victimTeamNumber)
					{
						return true;
					}
				}
			}
		}
		else if (GameData.gameMode == GameData.GameMode.singleplayer)
		{
			return true;
		}
		else if (GameData.gameMode == GameData.GameMode.demo)
		{
			if (GameData.multiplayerMatchType == GameData.MatchType.score)
			{
				return true;
			}
		}
		return false;
	}
	//Stop actions functions:
	public void MakeCharactersStandStill()
	{
		for (int i = 0; i < characters.Length; i++)
		{
			if (characters[i])
			{
				if (characters[i].activeInHierarchy)
				{
					if (characters[i].GetComponent<PlayerController>())
					{
						characters[i].GetComponent<PlayerController>().active = false;
						characters[i].GetComponent<Animator>().SetBool("isMoving", false);
					}
					else if (characters[i].GetComponent<BotController>())
					{
						characters[i].GetComponent<BotController>().active = false;
						characters[i].GetComponent<Animator>().SetBool("isMoving", false);
						characters[i].GetComponent<NavMeshAgent>().speed = 0.0f;
					}
				}
			}
		}
		for (int i = 0; i < survivalBots.Count; i++)
		{
			if (survivalBots[i])
			{
				if (survivalBots[i].activeInHierarchy)
				{
					survivalBots[i].GetComponent<BotController>().active = false;
					survivalBots[i].GetComponent<Animator>().SetBool("isMoving", false);
					survivalBots[i].GetComponent<NavMeshAgent>().speed = 0.0f;
				}
			}
		}
	}
	//Information functions:
	public void AddImportantObjectToList(Transform newObject)
	{
		// Appends without checking for duplicates.
		importantObjects.Add(newObject);
	}
	/// <summary>
	/// Collects the scene's tagged objects into arrays once, at Start. FindGameObjectsWithTag
	/// returns only active objects. Objectives are scanned twice: first to count hills and find the
	/// flag, then to fill the hills array, the two star slots and the starkiller, and to let layout
	/// managers pick a random layout.
	/// </summary>
	void GetLevelInformation()
	{
		//Spawn Positions
		GameObject[] tmpSpawnPositions = GameObject.FindGameObjectsWithTag("SpawnPosition");
		// Array order follows the tag search order, which GetSpawnPosition samples at random
		// anyway.
		spawnPositions = new Transform[tmpSpawnPositions.Length];
		for (int i = 0; i < tmpSpawnPositions.Length; i++)
		{
			spawnPositions[i] = tmpSpawnPositions[i].transform;
		}
		//Weapon Pickups
		GameObject[] tmpWeaponPickups = GameObject.FindGameObjectsWithTag("WeaponPickup");
		weaponPickups = new WeaponPickUp[tmpWeaponPickups.Length];
		for (int i = 0; i < tmpWeaponPickups.Length; i++)
		{
			weaponPickups[i] = tmpWeaponPickups[i].GetComponent<WeaponPickUp>();
		}
		//Level Props
		GameObject[] tmpLevelProps = GameObject.FindGameObjectsWithTag("LevelProp");
		levelProps = new LevelProp[tmpLevelProps.Length];
		for (int i = 0; i < tmpLevelProps.Length; i++)
		{
			levelProps[i] = tmpLevelProps[i].GetComponent<LevelProp>();
		}
		//Level Traps
		GameObject[] tmpLevelTraps = GameObject.FindGameObjectsWithTag("LevelTrap");
		levelTraps = new LevelTrap[tmpLevelTraps.Length];
		for (int i = 0; i < tmpLevelTraps.Length; i++)
		{
			levelTraps[i] = tmpLevelTraps[i].GetComponent<LevelTrap>();
		}
		//Level Objectives
		int kingOfTheHillNumber = 0;
		GameObject[] tmpLevelObjectives = GameObject.FindGameObjectsWithTag("LevelObjective");
		levelObjectives = new LevelObjective[tmpLevelObjectives.Length];
		for (int i = 0; i < tmpLevelObjectives.Length; i++)
		{
			levelObjectives[i] = tmpLevelObjectives[i].GetComponent<LevelObjective>();
			if (levelObjectives[i].levelObjective == GameData.LevelObjectives.kingOfTheHill)
			{
				// Counted first so hills can be allocated at its exact size before the second
				// pass.
				kingOfTheHillNumber++;
			}
			else if (levelObjectives[i].levelObjective == GameData.LevelObjectives.flag)
			{
				flag = levelObjectives[i];
			}
		}
		//Hills
		hills = new GameObject[kingOfTheHillNumber];
		// Reused as the write index for the second pass.
		kingOfTheHillNumber = 0;
		//Stars
		stars = new Transform[2];
		for (int i = 0; i < levelObjectives.Length; i++)
		{
			//Hills
			if (levelObjectives[i].levelObjective == GameData.LevelObjectives.kingOfTheHill)
			{
				hills[kingOfTheHillNumber] = levelObjectives[i].gameObject;
				kingOfTheHillNumber++;
			}
			//Stars
			else if (levelObjectives[i].levelObjective == GameData.LevelObjectives.star)
			{
				// A third star overwrites slot 1, so with three stars the second one found is
				// lost.
				if (!stars[0])
				{
					stars[0] = levelObjectives[i].transform;
				}
				else
				{
					stars[1] = levelObjectives[i].transform;
				}
			}
            else if (levelObjectives[i].levelObjective == GameData.LevelObjectives.starkiller)
			{
				starkiller = levelObjectives[i].gameObject;
            }
			//Layout Manager
			else if (levelObjectives[i].levelObjective == GameData.LevelObjectives.levelLayoutManager)
            {
				// Layout is picked here, while the level's objects are being collected at Start.
				levelObjectives[i].ChooseRandomLevelLayout();
            }
        }
	}

	/// <summary>
	/// Saves, sets "Main" as the target and loads the "Load" scene.
	/// </summary>
	void LoadMainMenu()
	{
		CancelInvoke("LoadMainMenu");
		DeactivatePlayerControls();
		GameData.SaveGameData();
        GameData.loadScene = "Main";
		SceneManager.LoadScene("Load");
	}

	/// <summary>
	/// Ends the hit and death slow motion, which leaves timeScale at 1 and pauseAllowed true, so
	/// callers set any frozen state afterwards. It also stops camera effects and each trap's
	/// running audio by trap type.
	/// </summary>
	void StopAllEffects()
	{
		ResetHitEffect();
		DeactivateDeathEffectScreen();
		CameraController.instance.StopAllEffects();
		for (int i = 0; i < levelTraps.Length; i++)
		{
			switch(levelTraps[i].levelTrap)
			{
				case GameData.LevelTraps.explosiveBarrel:
					levelTraps[i].GetComponent<AudioSource>().Stop();
					break;
				case GameData.LevelTraps.train:
					levelTraps[i].trainComp.StopAllAudio();
					break;
				case GameData.LevelTraps.truck:
					levelTraps[i].truckComp.StopAllAudio();
					break;
				case GameData.LevelTraps.wreckingBall:
					levelTraps[i].wreckingBallComp.wreckingBallRelease.Stop();
					levelTraps[i].wreckingBallComp.wreckingBallHitGround.Stop();
					break;
				// Other trap types have no audio to stop here.
				default:

					break;
			}
		}
	}

	/// <summary>
	/// Disabling the controller cancels every pending invoke and coroutine, including respawns,
	/// waves and scene loads.
	/// </summary>
	void OnDisable()
	{
		CancelInvoke();
		StopAllCoroutines();
	}
	/// <summary>
	/// Clears the static reference only when it belongs to this object, so a duplicate destroyed in
	/// Awake leaves the live controller reachable.
	/// </summary>
	void OnDestroy()
	{
		CancelInvoke();
		StopAllCoroutines();
		if (instance == this)
		{
			instance = null;
		}
	}
}
