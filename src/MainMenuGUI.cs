/*
 * Drives the main-menu screens by switching panel GameObjects on and off in pairs: each Load
 * method hides the current panel and shows the next one, and the matching Exit method reverses
 * that, usually toggling the logo as well. Start turns every panel off and shows only the start
 * screen, so normally one panel is visible at a time. Several Load methods write the chosen game
 * mode, match type and flags into static GameData. Later steps such as mutator, player, bot and
 * level select read GameData.gameMode and multiplayerMatchType to decide which panel to hide or
 * return to. Leaving the menus disables the EventSystem and fades screen and music out, then after
 * a two-second Invoke either loads the scene named Load or quits.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using Steamworks;
using Rewired;

/// <summary>
/// Cycles through the GUIs in the main menu.
/// </summary>
public class MainMenuGUI : MonoBehaviour {
	
	#region Game GUI
	/// <summary>
	/// Every panel field below is switched in Start with SetActive, so each one must be assigned in
	/// the Inspector or Start fails before the start screen appears.
	/// </summary>
	[Header("Game GUI")]
	public GameObject gameGUI;
	/// <summary>
	/// The logo stays visible with the start, main, play, options and leaderboards panels; most
	/// deeper panels hide it on Load and show it again on Exit.
	/// </summary>
	public GameObject gameLogo;
	#endregion
	#region Main Menus
	[Header("Main Menus")]
	public GameObject startMenu;
	public GameObject mainMenu;
	public GameObject playMenu;
	public GameObject levelEditorMenu;
	public GameObject galleryMenu;
	public GameObject statsMenu;
	public GameObject optionsMenu;
	public GameObject helpMenu;
	public GameObject creditsMenu;
	#endregion
	#region Play Menus
	/// <summary>
	/// The mode settings panels are opened from playMenu; mutatorSettingsMenu temporarily replaces
	/// whichever settings panel matches GameData.gameMode.
	/// </summary>
	[Header("Play Menus")]
	public GameObject versusModeSettingsMenu;
	public GameObject singleplayerModeMenu;
	public GameObject survivalModeSettingsMenu;
	public GameObject minigamesModeSettingsMenu;
	public GameObject practiceModeSettingsMenu;
	public GameObject mutatorSettingsMenu;
	#endregion
	#region Multiplayer Menus
	/// <summary>
	/// Flow: a settings panel leads to player select, optionally to bot select, and then to level
	/// select; each Exit method steps one screen back.
	/// </summary>
	[Header("Multiplayer Menus")]
	public GameObject multiplayerPlayerSelectMenu;
	public GameObject multiplayerBotSelectMenu;
	public GameObject multiplayerLevelSelectMenu;
	#endregion
	#region Level Editor Menus
	[Header("Level Editor Menus")]
	public GameObject levelEditorLoadLevelsMenu;
	public GameObject levelEditorDeleteLevelsMenu;
	#endregion
	#region Steam Workshop Menu
	[Header("Steam Workshop")]
	public GameObject steamWorkshopMenu;
	#endregion
	#region Option Menus
	/// <summary>
	/// displayConfirmMenu follows displaySettingsMenu: accepting returns to the options panel,
	/// cancelling returns to display settings.
	/// </summary>
	[Header("Option Menus")]
	public GameObject gameplaySettingsMenu;
	public GameObject displaySettingsMenu;
	public GameObject displayConfirmMenu;
	public GameObject graphicsSettingsMenu;
	public GameObject postProcessingEffectsSettingsMenu;
	public GameObject audioLanguageSettingsMenu;
	public GameObject controlsMenu;
	public GameObject deleteDataMenu;
	#endregion
	#region Leaderboards Menus
	[Header("Leaderboard Menus")]
	public GameObject leaderboardsMenu;
	public GameObject singleplayerScoreLeaderboardsMenu;
	public GameObject singleplayerTimeLeaderboardsMenu;
	public GameObject survivalLeaderboardsMenu;
	#endregion
	
	/// <summary>
	/// Every panel is switched off first, so whatever active state was left in the scene does not
	/// matter. Only the start panel is then enabled, and the UI input map of Rewired player 0 is
	/// turned on so the menus can be navigated; ExitGame turns that map off again.
	/// </summary>
	void Start() {
		
		gameGUI.SetActive(true);
		gameLogo.SetActive(true);
		startMenu.SetActive(false);
		mainMenu.SetActive(false);
		playMenu.SetActive(false);
		levelEditorMenu.SetActive(false);
		galleryMenu.SetActive(false);
		statsMenu.SetActive(false);
		optionsMenu.SetActive(false);
		helpMenu.SetActive(false);
		creditsMenu.SetActive(false);
		versusModeSettingsMenu.SetActive(false);
		singleplayerModeMenu.SetActive(false);
		survivalModeSettingsMenu.SetActive(false);
		minigamesModeSettingsMenu.SetActive(false);
		practiceModeSettingsMenu.SetActive(false);
		multiplayerPlayerSelectMenu.SetActive(false);
		multiplayerBotSelectMenu.SetActive(false);
		multiplayerLevelSelectMenu.SetActive(false);
		mutatorSettingsMenu.SetActive(false);
		levelEditorLoadLevelsMenu.SetActive(false);
		levelEditorDeleteLevelsMenu.SetActive(false);
		steamWorkshopMenu.SetActive(false);
		displaySettingsMenu.SetActive(false);
		displayConfirmMenu.SetActive(false);
		graphicsSettingsMenu.SetActive(false);
		postProcessingEffectsSettingsMenu.SetActive(false);
		gameplaySettingsMenu.SetActive(false);
		audioLanguageSettingsMenu.SetActive(false);
		controlsMenu.SetActive(false);
		deleteDataMenu.SetActive(false);
		leaderboardsMenu.SetActive(false);
		singleplayerScoreLeaderboardsMenu.SetActive(false);
		singleplayerTimeLeaderboardsMenu.SetActive(false);
		survivalLeaderboardsMenu.SetActive(false);
		
		// Enabled after the full reset so it is the only visible panel.
		startMenu.SetActive(true);
		
		// Enable the UI maps
		ReInput.players.GetPlayer(0).controllers.maps.SetMapsEnabled(true, "UI");
		
		// FadeIn is called on FadeControl.instance by its method name after half a second, so that
		// method must keep this exact name.
		FadeControl.instance.Invoke("FadeIn", 0.5f);
		MainMenuControl.instance.FadeMusicIn();
	}
	
	/// <summary>
	/// Keyboard shortcuts. In demo mode L opens options and N quits, but only while the main panel
	/// is active in the hierarchy; the return skips the debug check for that frame. In debug mode O
	/// on the play panel goes straight to online play.
	/// </summary>
	private void Update() {
		
		if (GameData.demoMode) {
			if (Input.GetKeyDown(KeyCode.L) && mainMenu.activeInHierarchy) {
				LoadOptionsMenu();
				return;
			}
			if (Input.GetKeyDown(KeyCode.N) && mainMenu.activeInHierarchy) {
				QuitGame();
				return;
			}
		}
		
		if (GameData.debugMode && Input.GetKeyDown(KeyCode.O) && playMenu.activeInHierarchy) {
			GameData.gameMode = GameData.GameMode.online;
			LoadOnlineMenu();
		}
	}
	
	#region Main Menus
	/// <summary>
	/// Leaves the start screen; the logo keeps the state Start gave it.
	/// </summary>
	public void LoadMainMenu() {
		startMenu.SetActive(false);
		mainMenu.SetActive(true);
	}
	
	/// <summary>
	/// Gallery, stats, help and credits share one pattern: Load hides the main panel and the logo,
	/// and the matching Exit shows both again.
	/// </summary>
	public void LoadGalleryMenu() {
		mainMenu.SetActive(false);
		galleryMenu.SetActive(true);
		gameLogo.SetActive(false);
	}
	
	public void ExitGalleryMenu() {
		galleryMenu.SetActive(false);
		mainMenu.SetActive(true);
		gameLogo.SetActive(true);
	}
	
	public void LoadStatsMenu() {
		mainMenu.SetActive(false);
		statsMenu.SetActive(true);
		gameLogo.SetActive(false);
	}
	
	public void ExitStatsMenu() {
		statsMenu.SetActive(false);
		mainMenu.SetActive(true);
		gameLogo.SetActive(true);
	}
	
	/// <summary>
	/// Options keeps the logo visible; each options sub-panel hides it on Load and restores it on
	/// Exit.
	/// </summary>
	public void LoadOptionsMenu() {
		mainMenu.SetActive(false);
		optionsMenu.SetActive(true);
	}
	
	public void ExitOptionsMenu() {
		optionsMenu.SetActive(false);
		mainMenu.SetActive(true);
	}

	public void LoadHelpMenu() {
		mainMenu.SetActive(false);
		helpMenu.SetActive(true);
		gameLogo.SetActive(false);
	}
	
	public void ExitHelpMenu() {
		helpMenu.SetActive(false);
		mainMenu.SetActive(true);
		gameLogo.SetActive(true);
	}
	
	public void LoadCreditsMenu() {
		mainMenu.SetActive(false);
		creditsMenu.SetActive(true);
		gameLogo.SetActive(false);
	}
	
	public void ExitCreditsMenu() {
		creditsMenu.SetActive(false);
		mainMenu.SetActive(true);
		gameLogo.SetActive(true);
	}
	#endregion
	
	#region Quit Game
	/// <summary>
	/// Disabling the EventSystem's GameObject stops the UI from receiving input while the fade
	/// runs. The cursor is hidden, screen and music fade out, and ExitGame runs two seconds later
	/// by name through Invoke.
	/// </summary>
	public void QuitGame() {
		
		if(EventSystem.current != null) {
			EventSystem.current.gameObject.SetActive(false);
		}
		
		Cursor.visible = false;
		FadeControl.instance.FadeOut();
		MainMenuControl.instance.FadeMusicOut();
		Invoke("ExitGame", 2);
	}
	#endregion
	
	#region Play Menus
	/// <summary>
	/// The play panel keeps the logo visible; the mode settings panels opened from it hide it.
	/// </summary>
	public void LoadPlayMenu() {
		mainMenu.SetActive(false);
		playMenu.SetActive(true);
	}
	
	public void ExitPlayMenu() {
		playMenu.SetActive(false);
		mainMenu.SetActive(true);
	}
	#endregion
	
	#region Versus Mode
	/// <summary>
	/// Only the mode is set here. multiplayerMatchType is left as it is, so player and level select
	/// later branch on whatever match type GameData holds at that point.
	/// </summary>
	public void LoadVersusModeSettingsMenu() {
		playMenu.SetActive(false);
		versusModeSettingsMenu.SetActive(true);
		
		GameData.gameMode = GameData.GameMode.multiplayer;
		
		gameLogo.SetActive(false);
	}
	
	public void ExitVersusModeSettingsMenu() {
		versusModeSettingsMenu.SetActive(false);
		playMenu.SetActive(true);
		
		gameLogo.SetActive(true);
	}
	
	/// <summary>
	/// Leaves the menus entirely instead of switching panels. Mutators are reset and custom levels
	/// are disallowed before the fade, and LoadOnline runs two seconds later by name.
	/// </summary>
	public void LoadOnlineMenu() {
		GameData.gameMode = GameData.GameMode.online;
		
		// No custom levels in online
		GameData.customLevelsAllowed = false;
		
		// Reset mutators
		GameData.ResetMutators();
		
		if(EventSystem.current != null) {
			EventSystem.current.gameObject.SetActive(false);
		}
		
		FadeControl.instance.FadeOut();
		MainMenuControl.instance.FadeMusicOut();
		Invoke("LoadOnline", 2);
	}
	#endregion
	
	#region Singleplayer Mode
	/// <summary>
	/// The matching Exit does not restore teamMode or customLevelsAllowed, so these flags keep
	/// their values until another method changes them.
	/// </summary>
	public void LoadSingleplayerModeMenu() {
		playMenu.SetActive(false);
		singleplayerModeMenu.SetActive(true);
		
		GameData.gameMode = GameData.GameMode.singleplayer;
		
		// No teams in singleplayer mode
		GameData.teamMode = false;
		
		// No custom levels in singleplayer mode
		GameData.customLevelsAllowed = false;
		
		gameLogo.SetActive(false);
	}
	
	public void ExitSingleplayerModeMenu() {
		singleplayerModeMenu.SetActive(false);
		playMenu.SetActive(true);
		
		gameLogo.SetActive(true);
	}
	#endregion
	
	#region Survival Mode
	/// <summary>
	/// Survival counts as a multiplayer mode with match type survival. Player and level select use
	/// that pair to route back through survivalModeSettingsMenu and to skip bot select.
	/// </summary>
	public void LoadSurvivalModeSettingsMenu() {
		playMenu.SetActive(false);
		survivalModeSettingsMenu.SetActive(true);
		
		GameData.gameMode = GameData.GameMode.multiplayer;
		GameData.multiplayerMatchType = GameData.MatchType.survival;
		
		// Reset mutators
		GameData.ResetMutators();
		
		gameLogo.SetActive(false);
	}
	
	public void ExitSurvivalModeSettingsMenu() {
		survivalModeSettingsMenu.SetActive(false);
		playMenu.SetActive(true);
		
		gameLogo.SetActive(true);
	}
	#endregion
	
	#region Minigames Mode
	/// <summary>
	/// Custom levels are switched off for minigames; the specific minigame match type is read later
	/// by level select.
	/// </summary>
	public void LoadMinigamesModeSettingsMenu() {
		playMenu.SetActive(false);
		minigamesModeSettingsMenu.SetActive(true);
		
		GameData.gameMode = GameData.GameMode.minigames;
		
		// No custom levels in minigames mode
		GameData.customLevelsAllowed = false;
		
		gameLogo.SetActive(false);
	}
	
	public void ExitMinigamesModeSettingsMenu() {
		minigamesModeSettingsMenu.SetActive(false);
		playMenu.SetActive(true);
		
		gameLogo.SetActive(true);
	}
	#endregion
	
	#region Practice Mode
	/// <summary>
	/// Practice uses the sandbox game mode, which the mutator, player and level select methods
	/// check.
	/// </summary>
	public void LoadPracticeModeSettings() {
		playMenu.SetActive(false);
		practiceModeSettingsMenu.SetActive(true);
		
		GameData.gameMode = GameData.GameMode.sandbox;
		
		// No custom levels in practice mode
		GameData.customLevelsAllowed = false;
		
		gameLogo.SetActive(false);
	}
	
	public void ExitPracticeModeSettingsMenu() {
		practiceModeSettingsMenu.SetActive(false);
		playMenu.SetActive(true);
		
		gameLogo.SetActive(true);
	}
	#endregion
	
	#region Mutator Settings
	/// <summary>
	/// The panel hidden depends on the mode: sandbox hides practice, multiplayer hides versus,
	/// minigames hides the minigames panel. Any other mode hides nothing and only opens the mutator
	/// panel on top.
	/// </summary>
	public void LoadMutatorSettingsMenu() {
		if(GameData.gameMode == GameData.GameMode.sandbox) {
			practiceModeSettingsMenu.SetActive(false);
		}else if(GameData.gameMode == GameData.GameMode.multiplayer) {
			versusModeSettingsMenu.SetActive(false);
		}else if(GameData.gameMode == GameData.GameMode.minigames) {
			minigamesModeSettingsMenu.SetActive(false);
		}
		
		mutatorSettingsMenu.SetActive(true);
	}
	
	/// <summary>
	/// Mirrors LoadMutatorSettingsMenu, so the same mode-to-panel mapping must be kept in both
	/// methods.
	/// </summary>
	public void ExitMutatorSettingsMenu() {
		mutatorSettingsMenu.SetActive(false);
		
		if (GameData.gameMode == GameData.GameMode.sandbox) {
			practiceModeSettingsMenu.SetActive(true);
		} else if (GameData.gameMode == GameData.GameMode.multiplayer) {
			versusModeSettingsMenu.SetActive(true);
		} else if (GameData.gameMode == GameData.GameMode.minigames) {
			minigamesModeSettingsMenu.SetActive(true);
		}
	}
	#endregion
	
	#region Multiplayer Player Select
	/// <summary>
	/// The settings panel to hide follows mode and match type. The seven versus match types hide
	/// versus settings, survival hides survival settings, minigames and sandbox hide their own
	/// panels, and anything else only logs an error. Level select is also hidden because
	/// ExitMultiplayerLevelSelectMenu calls this method to step back.
	/// </summary>
	public void LoadMultiplayerPlayerSelectMenu() {
		if(GameData.gameMode == GameData.GameMode.multiplayer) {
			// Become inactive depending on match type
			if(GameData.multiplayerMatchType == GameData.MatchType.score || GameData.multiplayerMatchType == GameData.MatchType.scoreHardcore ||
				GameData.multiplayerMatchType == GameData.MatchType.stock || GameData.multiplayerMatchType == GameData.MatchType.juggernaut ||
				GameData.multiplayerMatchType == GameData.MatchType.kingOfTheHill || GameData.multiplayerMatchType == GameData.MatchType.captureTheFlag ||
				GameData.multiplayerMatchType == GameData.MatchType.arenaGods) {
				versusModeSettingsMenu.SetActive(false);
			}else if(GameData.multiplayerMatchType == GameData.MatchType.survival) {
				survivalModeSettingsMenu.SetActive(false);
			}else {
				Debug.LogError("This code should not be reached");
			}
		}else if(GameData.gameMode == GameData.GameMode.minigames) {
			minigamesModeSettingsMenu.SetActive(false);
		}else if(GameData.gameMode == GameData.GameMode.sandbox) {
			practiceModeSettingsMenu.SetActive(false);
		}else {
			Debug.LogError("This code should not be reached");
		}
		
		multiplayerLevelSelectMenu.SetActive(false);
		multiplayerPlayerSelectMenu.SetActive(true);
	}
	
	/// <summary>
	/// Mirrors the load branches. For a combination they don't cover, only an error is logged,
	/// player select is hidden and no settings panel is shown.
	/// </summary>
	public void ExitMultiplayerPlayerSelectMenu() {
		multiplayerPlayerSelectMenu.SetActive(false);
		
		if (GameData.gameMode == GameData.GameMode.multiplayer) {
			if (GameData.multiplayerMatchType == GameData.MatchType.score || GameData.multiplayerMatchType == GameData.MatchType.scoreHardcore ||
				GameData.multiplayerMatchType == GameData.MatchType.stock || GameData.multiplayerMatchType == GameData.MatchType.juggernaut ||
				GameData.multiplayerMatchType == GameData.MatchType.kingOfTheHill || GameData.multiplayerMatchType == GameData.MatchType.captureTheFlag ||
				GameData.multiplayerMatchType == GameData.MatchType.arenaGods) {
				versusModeSettingsMenu.SetActive(true);
			} else if (GameData.multiplayerMatchType == GameData.MatchType.survival) {
				survivalModeSettingsMenu.SetActive(true);
			} else {
				Debug.LogError("This code should not be reached");
			}
		} else if (GameData.gameMode == GameData.GameMode.minigames) {
			minigamesModeSettingsMenu.SetActive(true);
		} else if (GameData.gameMode == GameData.GameMode.sandbox) {
			practiceModeSettingsMenu.SetActive(true);
		} else {
			Debug.LogError("This code should not be reached");
		}
	}
	#endregion
	
	#region Multiplayer Bot Select
	/// <summary>
	/// Both player and level select are hidden because this panel is entered forward from player
	/// select and backward from level select.
	/// </summary>
	public void LoadMultiplayerBotSelectMenu() {
		multiplayerPlayerSelectMenu.SetActive(false);
		multiplayerLevelSelectMenu.SetActive(false);
		multiplayerBotSelectMenu.SetActive(true);
	}
	
	/// <summary>
	/// Going back always returns to player select.
	/// </summary>
	public void ExitMultiplayerBotSelectMenu() {
		multiplayerBotSelectMenu.SetActive(false);
		multiplayerPlayerSelectMenu.SetActive(true);
	}
	#endregion
	
	#region Multiplayer Level Select
	/// <summary>
	/// Versus match types hide both player and bot select, since level select can follow either
	/// one. Survival hides only player select because it has no bot step. The five minigame types
	/// and sandbox hide both. Other combinations log an error but still show level select.
	/// </summary>
	public void LoadMultiplayerLevelSelectMenu() {
		if(GameData.gameMode == GameData.GameMode.multiplayer) {
			// Become inactive depending on match type
			if(GameData.multiplayerMatchType == GameData.MatchType.score ||
				GameData.multiplayerMatchType == GameData.MatchType.scoreHardcore ||
				GameData.multiplayerMatchType == GameData.MatchType.stock ||
				GameData.multiplayerMatchType == GameData.MatchType.juggernaut ||
				GameData.multiplayerMatchType == GameData.MatchType.kingOfTheHill ||
				GameData.multiplayerMatchType == GameData.MatchType.captureTheFlag ||
				GameData.multiplayerMatchType == GameData.MatchType.arenaGods) {
				multiplayerPlayerSelectMenu.SetActive(false);
				multiplayerBotSelectMenu.SetActive(false);
			}else if(GameData.multiplayerMatchType == GameData.MatchType.survival) {
				multiplayerPlayerSelectMenu.SetActive(false);
			}else {
				Debug.LogError("This code should not be reached");
			}
		}else if(GameData.gameMode == GameData.GameMode.minigames) {
			// Become inactive depending on match type
			if(GameData.multiplayerMatchType == GameData.MatchType.soccer ||
				GameData.multiplayerMatchType == GameData.MatchType.targets ||
				GameData.multiplayerMatchType == GameData.MatchType.akuto ||
				GameData.multiplayerMatchType == GameData.MatchType.melee ||
				GameData.multiplayerMatchType == GameData.MatchType.starboy) {
				multiplayerPlayerSelectMenu.SetActive(false);
				multiplayerBotSelectMenu.SetActive(false);
			}else {
				Debug.LogError("This code should not be reached");
			}
		}else if(GameData.gameMode == GameData.GameMode.sandbox) {
			multiplayerPlayerSelectMenu.SetActive(false);
			multiplayerBotSelectMenu.SetActive(false);
		}else {
			Debug.LogError("This code should not be reached");
		}
		
		multiplayerLevelSelectMenu.SetActive(true);
	}
	
	/// <summary>
	/// This method does not hide level select itself; both LoadMultiplayerBotSelectMenu and
	/// LoadMultiplayerPlayerSelectMenu do. For arenaGods in multiplayer, or soccer and starboy in
	/// minigames, only an error is logged and level select stays open.
	/// </summary>
	public void ExitMultiplayerLevelSelectMenu() {
		
		if(GameData.gameMode == GameData.GameMode.multiplayer) {
			if(GameData.multiplayerMatchType == GameData.MatchType.score ||
				GameData.multiplayerMatchType == GameData.MatchType.scoreHardcore ||
				GameData.multiplayerMatchType == GameData.MatchType.stock ||
				GameData.multiplayerMatchType == GameData.MatchType.juggernaut ||
				GameData.multiplayerMatchType == GameData.MatchType.kingOfTheHill ||
				GameData.multiplayerMatchType == GameData.MatchType.captureTheFlag) {
				
				// The first four playersActive entries are scanned, and any inactive slot sends
				// the player back to bot select. For example, {true, true, false, true} stops at i
				// = 2 and opens bot select, while all true finishes the loop and opens player
				// select. The array needs at least four entries.
				for(int i=0; i<4; i++) {
					// If a bot spot exists, go to bot select
					if(!GameData.playersActive[i]) {
						LoadMultiplayerBotSelectMenu();
						return;
					}
				}
				// Otherwise, go to player select
				LoadMultiplayerPlayerSelectMenu();
				
			}else if(GameData.multiplayerMatchType == GameData.MatchType.arenaGods) {
				Debug.LogError("This code should not be reached");
			}else if(GameData.multiplayerMatchType == GameData.MatchType.survival) {
				LoadMultiplayerPlayerSelectMenu();
			}else {
				Debug.LogError("This code should not be reached");
			}
		}else if(GameData.gameMode == GameData.GameMode.minigames) {
			if(GameData.multiplayerMatchType == GameData.MatchType.soccer ||
				GameData.multiplayerMatchType == GameData.MatchType.starboy) {
				Debug.LogError("This code should not be reached");
			}else {
				
				// Same slot scan as in the multiplayer branch, used for the minigame types not
				// excluded above.
				for(int i=0; i<4; i++) {
					// If a bot spot exists, go to bot select
					if(!GameData.playersActive[i]) {
						LoadMultiplayerBotSelectMenu();
						return;
					}
				}
				// Otherwise, go to player select
				LoadMultiplayerPlayerSelectMenu();
			}
		}else if(GameData.gameMode == GameData.GameMode.sandbox) {
			// Sandbox always runs the slot scan, regardless of match type.
			for(int i=0; i<4; i++) {
				// If a bot spot exists, go to bot select
				if(!GameData.playersActive[i]) {
					LoadMultiplayerBotSelectMenu();
					return;
				}
			}
			// Otherwise, go to player select
			LoadMultiplayerPlayerSelectMenu();
		}else {
			Debug.LogError("This code should not be reached");
		}
	}
	#endregion
	
	#region Level Editor Menu
	/// <summary>
	/// The level editor panel sets its own game mode and hides the logo until ExitLevelEditorMenu.
	/// </summary>
	public void LoadLevelEditorMenu() {
		mainMenu.SetActive(false);
		levelEditorMenu.SetActive(true);
		
		GameData.gameMode = GameData.GameMode.levelEditor;
		
		gameLogo.SetActive(false);
	}
	
	public void ExitLevelEditorMenu() {
		levelEditorMenu.SetActive(false);
		mainMenu.SetActive(true);
		
		gameLogo.SetActive(true);
	}
	#endregion
	
	#region Level Editor
	/// <summary>
	/// Clearing the custom-level flag and both names makes the editor open without loading a saved
	/// level. loadScene is written here and again in LoadLevelEditor with the same value.
	/// </summary>
	public void LoadNewLevelEditorLevel() {
		GameData.loadCustomLevel = false;
		GameData.customLevelNameLE = string.Empty;
		GameData.customFileNameLE = string.Empty;
		
		GameData.loadScene = "LevelEditor_Laboratory";
		
		if(EventSystem.current != null) {
			EventSystem.current.gameObject.SetActive(false);
		}
		
		FadeControl.instance.FadeOut();
		MainMenuControl.instance.FadeMusicOut();
		Invoke("LoadLevelEditor", 2);
	}
	
	public void LoadLevelEditorLoadLevelsMenu() {
		levelEditorMenu.SetActive(false);
		levelEditorLoadLevelsMenu.SetActive(true);
	}
	
	public void ExitLevelEditorLoadLevelsMenu() {
		levelEditorLoadLevelsMenu.SetActive(false);
		levelEditorMenu.SetActive(true);
	}
	
	/// <summary>
	/// Same transition as a new level, but loadCustomLevel is true and both strings are stored in
	/// GameData exactly as passed.
	/// </summary>
	public void LoadCustomLevelEditorLevel(string levelName, string fileName) {
		GameData.loadCustomLevel = true;
		GameData.customLevelNameLE = levelName;
		GameData.customFileNameLE = fileName;
		
		GameData.loadScene = "LevelEditor_Laboratory";
		
		if(EventSystem.current != null) {
			EventSystem.current.gameObject.SetActive(false);
		}
		
		FadeControl.instance.FadeOut();
		MainMenuControl.instance.FadeMusicOut();
		Invoke("LoadLevelEditor", 2);
	}
	
	public void LoadLevelEditorDeleteLevelsMenu() {
		levelEditorMenu.SetActive(false);
		levelEditorDeleteLevelsMenu.SetActive(true);
	}
	
	public void ExitLevelEditorDeleteLevelsMenu() {
		levelEditorDeleteLevelsMenu.SetActive(false);
		levelEditorMenu.SetActive(true);
	}
	#endregion
	
	#region Steam Workshop
	/// <summary>
	/// When SteamManager is not initialized, the method returns with no change, so the level editor
	/// panel stays shown.
	/// </summary>
	public void LoadSteamWorkshopMenu() {
		// If SteamAPI wasn't initialized, do not allow the menu to open
		if(!SteamManager.Initialized) {
			return;
		}
		
		levelEditorMenu.SetActive(false);
		
		steamWorkshopMenu.SetActive(true);
	}
	
	public void ExitSteamWorkshopMenu() {
		steamWorkshopMenu.SetActive(false);
		
		levelEditorMenu.SetActive(true);
	}
	#endregion
	
	#region Gameplay Settings
	public void LoadGameplaySettingsMenu() {
		optionsMenu.SetActive(false);
		gameplaySettingsMenu.SetActive(true);
		
		gameLogo.SetActive(false);
	}
	
	public void ExitGameplaySettingsMenu() {
		gameplaySettingsMenu.SetActive(false);
		optionsMenu.SetActive(true);
		
		gameLogo.SetActive(true);
	}
	#endregion
	
	#region Display Settings
	public void LoadDisplaySettingsMenu() {
		optionsMenu.SetActive(false);
		displaySettingsMenu.SetActive(true);
		
		gameLogo.SetActive(false);
	}
	
	public void ExitDisplaySettingsMenu() {
		displaySettingsMenu.SetActive(false);
		optionsMenu.SetActive(true);
		
		gameLogo.SetActive(true);
	}
	
	/// <summary>
	/// The confirm panel replaces display settings; the logo was already hidden by
	/// LoadDisplaySettingsMenu.
	/// </summary>
	public void LoadDisplayConfirmMenu() {
		displaySettingsMenu.SetActive(false);
		displayConfirmMenu.SetActive(true);
		
		gameLogo.SetActive(false);
	}
	
	/// <summary>
	/// Accepting skips display settings and returns straight to the options panel, showing the logo
	/// again.
	/// </summary>
	public void ExitAcceptDisplayConfirmMenu() {
		displayConfirmMenu.SetActive(false);
		optionsMenu.SetActive(true);
		
		gameLogo.SetActive(true);
	}
	
	/// <summary>
	/// Cancelling returns to display settings, so the logo stays hidden to match that panel.
	/// </summary>
	public void ExitCancelDisplayConfirmMenu() {
		displayConfirmMenu.SetActive(false);
		displaySettingsMenu.SetActive(true);
		
		gameLogo.SetActive(false);
	}
	#endregion
	
	#region Graphics Settings
	public void LoadGraphicsSettingsMenu() {
		optionsMenu.SetActive(false);
		graphicsSettingsMenu.SetActive(true);
		
		gameLogo.SetActive(false);
	}
	
	public void ExitGraphicsSettingsMenu() {
		graphicsSettingsMenu.SetActive(false);
		optionsMenu.SetActive(true);
		
		gameLogo.SetActive(true);
	}
	#endregion
	
	#region Post Processing Effects Settings
	public void LoadPostProcessingEffectsSettingsMenu() {
		optionsMenu.SetActive(false);
		postProcessingEffectsSettingsMenu.SetActive(true);
		
		gameLogo.SetActive(false);
	}
	
	public void ExitPostProcessingEffectsSettingsMenu() {
		postProcessingEffectsSettingsMenu.SetActive(false);
		optionsMenu.SetActive(true);
		
		gameLogo.SetActive(true);
	}
	#endregion
	
	#region Audio/Language Settings
	public void LoadAudioLanguageSettingsMenu() {
		optionsMenu.SetActive(false);
		audioLanguageSettingsMenu.SetActive(true);
		
		gameLogo.SetActive(false);
	}
	
	public void ExitAudioLanguageSettingsMenu() {
		audioLanguageSettingsMenu.SetActive(false);
		optionsMenu.SetActive(true);
		
		gameLogo.SetActive(true);
	}
	#endregion
	
	#region Controls Settings
	public void LoadControlsMenu() {
		optionsMenu.SetActive(false);
		controlsMenu.SetActive(true);
		
		gameLogo.SetActive(false);
	}
	
	/// <summary>
	/// Saves Rewired's user data before the panel closes, so any changes made in the controls panel
	/// are stored every time this Exit runs.
	/// </summary>
	public void ExitControlsMenu() {
		ReInput.userDataStore.Save();
		
		controlsMenu.SetActive(false);
		optionsMenu.SetActive(true);
		
		gameLogo.SetActive(true);
	}
	#endregion
	
	#region Delete Game Data
	public void LoadDeleteDataMenu() {
		optionsMenu.SetActive(false);
		deleteDataMenu.SetActive(true);
		
		gameLogo.SetActive(false);
	}
	
	public void ExitDeleteDataMenu() {
		deleteDataMenu.SetActive(false);
		optionsMenu.SetActive(true);
		
		gameLogo.SetActive(true);
	}
	#endregion
	
	#region Leaderboards
	/// <summary>
	/// The leaderboards panel keeps the logo; each leaderboard sub-panel hides it and its Exit
	/// restores it.
	/// </summary>
	public void LoadLeaderboardsMenu() {
		mainMenu.SetActive(false);
		leaderboardsMenu.SetActive(true);
	}
	
	public void ExitLeaderboardsMenu() {
		leaderboardsMenu.SetActive(false);
		mainMenu.SetActive(true);
	}
	#endregion
	
	#region Singleplayer Score Leaderboards
	public void LoadSingleplayerScoreLeaderboardsMenu() {
		leaderboardsMenu.SetActive(false);
		singleplayerScoreLeaderboardsMenu.SetActive(true);
		
		gameLogo.SetActive(false);
	}
	
	public void ExitSingleplayerScoreLeaderboardsMenu() {
		singleplayerScoreLeaderboardsMenu.SetActive(false);
		leaderboardsMenu.SetActive(true);
		
		gameLogo.SetActive(true);
	}
	#endregion
	
	#region Singleplayer Time Leaderboards
	public void LoadSingleplayerTimeLeaderboardsMenu() {
		leaderboardsMenu.SetActive(false);
		singleplayerTimeLeaderboardsMenu.SetActive(true);
		
		gameLogo.SetActive(false);
	}
	
	public void ExitSingleplayerTimeLeaderboardsMenu() {
		singleplayerTimeLeaderboardsMenu.SetActive(false);
		leaderboardsMenu.SetActive(true);
		
		gameLogo.SetActive(true);
	}
	#endregion
	
	#region Survival Leaderboards
	public void LoadSurvivalLeaderboardsMenu() {
		leaderboardsMenu.SetActive(false);
		survivalLeaderboardsMenu.SetActive(true);
		
		gameLogo.SetActive(false);
	}
	
	public void ExitSurvivalLeaderboardsMenu() {
		survivalLeaderboardsMenu.SetActive(false);
		leaderboardsMenu.SetActive(true);
		
		gameLogo.SetActive(true);
	}
	#endregion
	
	#region Load Scene
	/// <summary>
	/// Runs from the Invoke in LoadOnlineMenu. CancelInvoke clears any other pending Invoke on this
	/// component. The scene name is stored in GameData.loadScene, and then the scene named Load
	/// replaces the menu scene.
	/// </summary>
	private void LoadOnline() {
		CancelInvoke();
		
		GameData.loadScene = "Network_Main";
		
		SceneManager.LoadScene("Load");
	}
	
	/// <summary>
	/// Runs from the Invoke in the level editor load methods; it rewrites the same loadScene value
	/// and then switches to the Load scene.
	/// </summary>
	private void LoadLevelEditor() {
		CancelInvoke();
		
		GameData.loadScene = "LevelEditor_Laboratory";
		
		SceneManager.LoadScene("Load");
	}
	#endregion
	
	#region Website Links
	/// <summary>
	/// Opens the game's store page in the system's default handler through Application.OpenURL.
	/// </summary>
	public void OpenSteamStorePage() {
		Application.OpenURL("http://store.steampowered.com/app/530130/Akuto_Mad_World/");
	}
	#endregion
	
	/// <summary>
	/// Runs two seconds after QuitGame. Pending Invokes are cancelled and the UI input map turned
	/// on in Start is turned off again.
	/// </summary>
	private void ExitGame() {
		CancelInvoke();
		
		// Disable the UI maps
		ReInput.players.GetPlayer(0).controllers.maps.SetMapsEnabled(false, "UI");
		
		// Application.Quit is called only in the Linux, macOS and Windows standalone players. On
		// any other platform, including the editor, the game stays on the faded screen with UI
		// input disabled.
		if (Application.platform == RuntimePlatform.LinuxPlayer ||
			Application.platform == RuntimePlatform.OSXPlayer ||
			Application.platform == RuntimePlatform.WindowsPlayer) {
			Application.Quit();
		}
	}
}
