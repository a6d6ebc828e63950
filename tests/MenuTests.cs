// The main menu as the host builds it: navigation, the options, delete data, stats and the demo mode.
using System;
using System.Collections.Generic;
using System.Reflection;
using Rewired;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.PostProcessing;
using UnityEngine.UI;
using Xunit;

// The main menu up with its start screen left, and the errors logged meanwhile kept.
public abstract class MenuTest : GameTest, IDisposable {

	/// <summary>
	/// Messages of logs at Error or Exception level only. xUnit makes a new instance for each test,
	/// so each test starts with an empty list, which several tests assert stays empty.
	/// </summary>
	protected readonly List<string> errors = new List<string> ();
	/// <summary>
	/// This is null until OpenMainMenu or a test sets it. Call, Menu and every screen lookup depend
	/// on it.
	/// </summary>
	protected MainMenuGUI gui;

	protected MenuTest () {
		// The handler is removed again in Dispose. Without that, an earlier test's instance would
		// keep collecting messages.
		Engine.Logged += OnLogged;
	}

	void OnLogged (LogType type, string message) {
		if (type == LogType.Error || type == LogType.Exception) {
			errors.Add (message);
		}
	}

	/// <summary>
	/// Tests that need the main menu screen itself call this, not StartToMainMenu alone.
	/// </summary>
	protected void OpenMainMenu () {
		StartToMainMenu ();
		gui = MainMenuControl.instance.GetComponent<MainMenuGUI> ();
		// Without this the start screen stays up, as the first MenuTests test shows by not calling
		// it.
		gui.LoadMainMenu ();
	}

	// A button of a player's pad, down for one frame.
	protected static void Press (string action, int player = 0) {
		// The Engine.Step that follows gives the menus one frame to read the press. Asserts right
		// after a Press depend on that frame having run.
		ReInput.players.GetPlayer (player).Press (action);
		Engine.Step ();
	}

	protected static void Select (GameObject button) {
		// Left and Right act on the selected button, so tests call this before stepping a setting
		// through the pad.
		EventSystem.current.SetSelectedGameObject (button);
	}

	// The public method of a menu script, called as its button would, a number of times.
	protected static void Call (object script, string method, int times = 1) {
		for (int i = 0; i < times; i++) {
			// GetMethod finds public methods only, and they are invoked with no arguments. A wrong
			// name makes GetMethod return null and the call throw. With times 0 nothing is called.
			script.GetType ().GetMethod (method).Invoke (script, null);
		}
	}

	// An inspector field of a menu script, also one it keeps private.
	protected static T FieldOf<T> (object script, string field) {
		// Only fields declared on the script's own class are found when they are private, and
		// public ones also from its base classes. The cast throws if the field holds another type.
		return (T)script.GetType ().GetField (field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue (script);
	}

	protected static string TextOf (object script, string field) {
		// The field must hold a UnityEngine.UI.Text.
		return FieldOf<Text> (script, field).text;
	}

	// The screen MainMenuGUI holds in the named field.
	protected GameObject Menu (string field) {
		// Only public fields of MainMenuGUI are found, and the value must be a GameObject.
		return (GameObject)typeof (MainMenuGUI).GetField (field).GetValue (gui);
	}

	// Starts the game again from Init, as a new session does, reading savedata.dat.
	protected void Restart () {
		// Tests change GameData in memory before calling this and expect the saved values back
		// afterwards, which shows the restart loads them.
		GameData.init = true;
		OpenMainMenu ();
	}

	/// <summary>
	/// This hides GameTest.Dispose. Because MenuTest lists IDisposable itself, xUnit calls this
	/// version, which then calls the base one last.
	/// </summary>
	public new void Dispose () {
		Engine.Logged -= OnLogged;
		// Demo mode is static, and two tests turn it on.
		GameData.demoMode = false;
		base.Dispose ();
	}
}

public class MenuTests : MenuTest {

	[Fact]
	public void MenuComesUpOnTheStartScreenWithOneBackgroundAndTheMusicFadedIn () {
		// StartToMainMenu is called without OpenMainMenu, so the start screen is still up. The two
		// seconds give the music time to fade in.
		StartToMainMenu ();
		gui = MainMenuControl.instance.GetComponent<MainMenuGUI> ();
		Engine.Run (2f);

		Assert.True (gui.startMenu.activeSelf);
		Assert.False (gui.mainMenu.activeSelf);
		SceneControl background = UnityEngine.Object.FindObjectOfType<SceneControl> ();
		// Exactly one background, counted across both arrays, may be active.
		Assert.Equal (1, Array.FindAll (background.specialScenes, s => s.activeSelf).Length + Array.FindAll (background.scenes, s => s.activeSelf).Length);
		MenuRagdollController ragdoll = UnityEngine.Object.FindObjectOfType<MenuRagdollController> ();
		// The ragdoll is expected to hold body part 5 kinematic while body part 1 moves freely.
		Assert.True (ragdoll.bodyParts [5].GetComponent<Rigidbody> ().isKinematic);
		Assert.False (ragdoll.bodyParts [1].GetComponent<Rigidbody> ().isKinematic);
		MainMenuControl control = MainMenuControl.instance;
		// The mixer is reached through snapshot 0. Its current snapshot must be the one indexed by
		// the saved music volume.
		Assert.Same (control.musicAudioSnapshots [GameData.musicVolume], control.musicAudioSnapshots [0].audioMixer.currentSnapshot);
		Assert.Empty (errors);
	}

	[Theory]
	[InlineData (null, "LoadPlayMenu", "ExitPlayMenu")]
	[InlineData (null, "LoadStatsMenu", "ExitStatsMenu")]
	[InlineData (null, "LoadHelpMenu", "ExitHelpMenu")]
	[InlineData (null, "LoadCreditsMenu", "ExitCreditsMenu")]
	[InlineData (null, "LoadGalleryMenu", "ExitGalleryMenu")]
	[InlineData (null, "LoadLevelEditorMenu", "ExitLevelEditorMenu")]
	[InlineData (null, "LoadLeaderboardsMenu", "ExitLeaderboardsMenu")]
	[InlineData ("LoadOptionsMenu", "LoadGameplaySettingsMenu", "ExitGameplaySettingsMenu")]
	[InlineData ("LoadOptionsMenu", "LoadDisplaySettingsMenu", "ExitDisplaySettingsMenu")]
	[InlineData ("LoadOptionsMenu", "LoadGraphicsSettingsMenu", "ExitGraphicsSettingsMenu")]
	[InlineData ("LoadOptionsMenu", "LoadPostProcessingEffectsSettingsMenu", "ExitPostProcessingEffectsSettingsMenu")]
	[InlineData ("LoadOptionsMenu", "LoadAudioLanguageSettingsMenu", "ExitAudioLanguageSettingsMenu")]
	[InlineData ("LoadOptionsMenu", "LoadControlsMenu", "ExitControlsMenu")]
	[InlineData ("LoadOptionsMenu", "LoadDeleteDataMenu", "ExitDeleteDataMenu")]
	[InlineData ("LoadLeaderboardsMenu", "LoadSingleplayerScoreLeaderboardsMenu", "ExitSingleplayerScoreLeaderboardsMenu")]
	[InlineData ("LoadLeaderboardsMenu", "LoadSingleplayerTimeLeaderboardsMenu", "ExitSingleplayerTimeLeaderboardsMenu")]
	[InlineData ("LoadLeaderboardsMenu", "LoadSurvivalLeaderboardsMenu", "ExitSurvivalLeaderboardsMenu")]
	[InlineData ("LoadLevelEditorMenu", "LoadLevelEditorLoadLevelsMenu", "ExitLevelEditorLoadLevelsMenu")]
	[InlineData ("LoadLevelEditorMenu", "LoadLevelEditorDeleteLevelsMenu", "ExitLevelEditorDeleteLevelsMenu")]
	[InlineData ("LoadLevelEditorMenu", "LoadSteamWorkshopMenu", "ExitSteamWorkshopMenu")]
	public void EachMenuGoesBackToTheScreenItWasOpenedFrom (string via, string load, string exit) {
		OpenMainMenu ();
		if (via != null) {
			Call (gui, via);
			Engine.Step ();
		}
		List<string> before = ActiveScreens ();
		bool logo = gui.gameLogo.activeSelf;

		Call (gui, load);
		Engine.Step ();
		// Requiring a change after loading keeps the final equality from passing when the load
		// does nothing.
		Assert.NotEqual (before, ActiveScreens ());
		Call (gui, exit);
		Engine.Step ();

		// GetFields is used both times in the same order, so comparing the lists checks the exact
		// set of shown screens.
		Assert.Equal (before, ActiveScreens ());
		Assert.Equal (logo, gui.gameLogo.activeSelf);
		Assert.Empty (errors);
	}

	// The screens of MainMenuGUI that are shown.
	List<string> ActiveScreens () {
		List<string> active = new List<string> ();
		// This assumes every public field of MainMenuGUI other than gameGUI and gameLogo holds a
		// GameObject. A field of another type makes the cast throw.
		foreach (FieldInfo f in typeof (MainMenuGUI).GetFields ()) {
			if (f.Name != "gameGUI" && f.Name != "gameLogo" && ((GameObject)f.GetValue (gui)).activeSelf) {
				active.Add (f.Name);
			}
		}
		return active;
	}

	[Fact]
	public void QuitFadesOutThenEndsTheGameWithThePlayTimeSaved () {
		OpenMainMenu ();
		// Five seconds of play give the saved play time a value to check.
		Engine.Run (5f);

		gui.QuitGame ();
		// Quitting clears the current EventSystem at once. The game then only ends after between
		// 1.9 and 2.1 seconds.
		Assert.Null (EventSystem.current);
		Engine.Run (1.9f);
		Assert.False (Engine.quitRequested);
		Engine.Run (0.2f);

		Assert.True (Engine.quitRequested);
		// Play time is zeroed and reloaded from the save, so the assert proves it was written on
		// quit.
		GameData.playTime = 0;
		GameData.LoadGameData ();
		Assert.True (GameData.playTime > 5f);
	}

	[Fact]
	public void GraphicsChangedAndAppliedDriveTheQualitySettingsAndOutliveARestart () {
		OpenMainMenu ();
		gui.LoadOptionsMenu ();
		gui.LoadGraphicsSettingsMenu ();
		OptionsGraphics graphics = gui.graphicsSettingsMenu.GetComponent<OptionsGraphics> ();
		Select (graphics.levelOfDetailButton);
		// One Left sets level of detail to MEDIUM, stored as 1, and
		// QualitySettings.maximumLODLevel to 1. One Left on shadow cascades gives 2.
		Press ("Left");
		Select (graphics.shadowCascadesButton);
		Press ("Left");

		graphics.ApplySettings ();
		gui.ExitGraphicsSettingsMenu ();

		Assert.Equal ("MEDIUM", graphics.levelOfDetailText.text);
		Assert.Equal (1, GameData.levelOfDetail);
		Assert.Equal (1, QualitySettings.maximumLODLevel);
		Assert.Equal (2, QualitySettings.shadowCascades);
		// These values are overwritten in memory so that only the save file can bring 1 and 2 back
		// after the restart.
		GameData.levelOfDetail = 2;
		GameData.shadowCascades = 4;
		Restart ();
		Assert.Equal (1, GameData.levelOfDetail);
		Assert.Equal (2, GameData.shadowCascades);
	}

	[Fact]
	public void GameplayShowsTheFPSAtOnceAndCancelPutsEverythingBack () {
		OpenMainMenu ();
		gui.LoadOptionsMenu ();
		gui.LoadGameplaySettingsMenu ();
		OptionsGameplay gameplay = gui.gameplaySettingsMenu.GetComponent<OptionsGameplay> ();
		GameObject fps = GameControl.instance.fps;
		Select (gameplay.fpsButton);
		// The FPS counter shows as soon as the option is stepped, before anything is applied. One
		// Right raises screen shake from 80% to 90%.
		Press ("Right");
		Select (gameplay.screenShakeButton);
		Press ("Right");
		Assert.True (fps.activeSelf);
		Assert.Equal ("90%", gameplay.screenShakeText.text);

		// Cancel puts back both the counter and the stored 0.8.
		gameplay.CancelSettings ();
		gui.ExitGameplaySettingsMenu ();
		Assert.False (fps.activeSelf);
		Assert.False (GameData.fps);
		Assert.Equal (0.8f, GameData.screenShake);

		gui.LoadGameplaySettingsMenu ();
		Assert.Equal ("80%", gameplay.screenShakeText.text);
		// Direct calls turn FPS on and blood mode off. Both are saved only by ApplySettings.
		gameplay.UpdateFPS ();
		gameplay.UpdateBloodMode ();
		gameplay.ApplySettings ();
		Assert.True (GameData.fps);
		Assert.False (GameData.bloodMode);
		Assert.True (fps.activeSelf);
	}

	[Fact]
	public void PostProcessingTogglesShowOnTheCameraAndCancelRestoresThem () {
		OpenMainMenu ();
		gui.LoadOptionsMenu ();
		gui.LoadPostProcessingEffectsSettingsMenu ();
		OptionsPostProcessingEffects effects = gui.postProcessingEffectsSettingsMenu.GetComponent<OptionsPostProcessingEffects> ();
		PostProcessingProfile profile = Camera.main.GetComponent<PostProcessingBehaviour> ().profile;
		Select (effects.bloomButton);
		// Bloom switches off on the camera profile, and anti-aliasing moves from TAA to FXAA,
		// while the options are still being chosen.
		Press ("Right");
		Select (effects.antiAliasingTypeButton);
		Press ("Left");
		Assert.False (profile.bloom.enabled);
		Assert.Equal (AntialiasingModel.Method.Fxaa, profile.antialiasing.settings.method);

		effects.CancelSettings ();
		gui.ExitPostProcessingEffectsSettingsMenu ();
		Assert.True (profile.bloom.enabled);
		Assert.Equal (AntialiasingModel.Method.Taa, profile.antialiasing.settings.method);

		gui.LoadPostProcessingEffectsSettingsMenu ();
		effects.UpdateBloomPostProcessingEffect ();
		effects.ApplySettings ();
		Assert.False (GameData.bloomPostProcessingEffect);
		Assert.False (profile.bloom.enabled);
	}

	[Fact]
	public void AudioIsHeardWhileChosenAndLanguageChangesOnApply () {
		OpenMainMenu ();
		gui.LoadOptionsMenu ();
		gui.LoadAudioLanguageSettingsMenu ();
		OptionsAudioLanguage audio = gui.audioLanguageSettingsMenu.GetComponent<OptionsAudioLanguage> ();
		MainMenuControl control = MainMenuControl.instance;
		Select (audio.musicVolumeButton);
		// Two Lefts take the music volume from 10 to 8, and the mixer switches to snapshot 8 at
		// once. Cancel goes back to 10, and the language stays English.
		Press ("Left");
		Press ("Left");
		Select (audio.languagebutton);
		Press ("Right");
		Assert.Same (control.musicAudioSnapshots [8], control.musicAudioSnapshots [0].audioMixer.currentSnapshot);
		Assert.Equal ("NEDERLANDS", audio.languageText.text);

		audio.CancelSettings ();
		gui.ExitAudioLanguageSettingsMenu ();
		Assert.Same (control.musicAudioSnapshots [10], control.musicAudioSnapshots [0].audioMixer.currentSnapshot);
		Assert.Equal ("English", I2.Loc.LocalizationManager.CurrentLanguage);

		gui.LoadAudioLanguageSettingsMenu ();
		// One step down takes the SFX volume from 10 to 9. The language change reaches the
		// localization manager only on ApplySettings.
		audio.DecreaseSFXVolume ();
		audio.IncreaseLanguage ();
		audio.ApplySettings ();
		Assert.Equal (9, GameData.sfxVolume);
		Assert.Same (control.sfxAudioSnapshots [9], control.sfxAudioSnapshots [0].audioMixer.currentSnapshot);
		Assert.Equal (GameData.Languages.Dutch, GameData.language);
		Assert.Equal ("Dutch", I2.Loc.LocalizationManager.CurrentLanguage);
	}

	[Fact]
	public void DisplayConfirmRevertsWhenItsTimerRunsOutAndKeepsWhatIsAccepted () {
		OpenMainMenu ();
		gui.LoadOptionsMenu ();
		gui.LoadDisplaySettingsMenu ();
		OptionsDisplay display = gui.displaySettingsMenu.GetComponent<OptionsDisplay> ();
		OptionsDisplayConfirm confirm = gui.displayConfirmMenu.GetComponent<OptionsDisplayConfirm> ();
		Select (display.resolutionButton);
		// One Right moves the resolution from index 13 (1920 wide) to index 0 (1024 wide). The
		// width changes after ApplySettings and one frame.
		Press ("Right");
		display.ApplySettings ();
		gui.LoadDisplayConfirmMenu ();
		Engine.Step ();
		Assert.Equal (1024, Screen.width);

		// Without confirming, the confirm timer runs out within 10.5 seconds. The display then
		// goes back to 1920 wide and index 13, and the settings screen shows again.
		Engine.Run (10.5f);
		Assert.Equal (1920, Screen.width);
		Assert.True (gui.displaySettingsMenu.activeSelf);
		Assert.False (gui.displayConfirmMenu.activeSelf);
		Assert.Equal (13, GameData.resolution);

		display.IncreaseResolution ();
		display.UpdateWindowMode ();
		display.ApplySettings ();
		gui.LoadDisplayConfirmMenu ();
		confirm.ApplySetings ();
		gui.ExitAcceptDisplayConfirmMenu ();
		// After accepting, eleven seconds pass without any revert, and windowed mode stays as
		// chosen.
		Engine.Run (11f);
		Assert.Equal (1024, Screen.width);
		Assert.False (Screen.fullScreen);
		Assert.Equal (0, GameData.resolution);
		Assert.False (GameData.fullscreen);
		Assert.Empty (errors);
	}

	[Theory]
	[InlineData ("graphicsSettingsMenu", "IncreaseLevelOfDetail", 3, "levelOfDetailText", "HIGH")]
	[InlineData ("graphicsSettingsMenu", "DecreaseLevelOfDetail", 3, "levelOfDetailText", "LOW")]
	[InlineData ("graphicsSettingsMenu", "IncreaseVSync", 3, "vSyncText", "2X")]
	[InlineData ("graphicsSettingsMenu", "DecreaseVSync", 3, "vSyncText", "OFF")]
	[InlineData ("graphicsSettingsMenu", "IncreaseTextureQuality", 3, "textureQualityText", "HIGH")]
	[InlineData ("graphicsSettingsMenu", "DecreaseTextureQuality", 3, "textureQualityText", "LOW")]
	[InlineData ("graphicsSettingsMenu", "IncreaseAnisotropicFiltering", 3, "anisotropicFilteringText", "ENABLED FOR ALL TEXTURES")]
	[InlineData ("graphicsSettingsMenu", "DecreaseAnisotropicFiltering", 3, "anisotropicFilteringText", "DISABLED")]
	[InlineData ("graphicsSettingsMenu", "IncreaseShadowCascades", 3, "shadowCascadesText", "4")]
	[InlineData ("graphicsSettingsMenu", "DecreaseShadowCascades", 3, "shadowCascadesText", "0")]
	[InlineData ("audioLanguageSettingsMenu", "IncreaseMusicVolume", 2, "musicVolumeText", "100%")]
	[InlineData ("audioLanguageSettingsMenu", "DecreaseMusicVolume", 12, "musicVolumeText", "0%")]
	[InlineData ("audioLanguageSettingsMenu", "IncreaseSFXVolume", 2, "sfxVolumeText", "100%")]
	[InlineData ("audioLanguageSettingsMenu", "DecreaseSFXVolume", 12, "sfxVolumeText", "0%")]
	[InlineData ("audioLanguageSettingsMenu", "IncreaseLanguage", 8, "languageText", "ENGLISH")]
	[InlineData ("audioLanguageSettingsMenu", "DecreaseLanguage", 1, "languageText", "한국어")]
	[InlineData ("gameplaySettingsMenu", "IncreaseScreenShake", 12, "screenShakeText", "0%")]
	[InlineData ("gameplaySettingsMenu", "DecreaseScreenShake", 9, "screenShakeText", "1000%")]
	[InlineData ("displaySettingsMenu", "IncreaseResolution", 1, "resolutionText", "1024 x 768")]
	[InlineData ("displaySettingsMenu", "DecreaseResolution", 14, "resolutionText", "1920 x 1080")]
	public void OptionStepsStopAtTheirEndsOrWrapAround (string menu, string step, int times, string text, string shown) {
		OpenMainMenu ();
		gui.LoadOptionsMenu ();
		// The screen is shown through its field, not through its Load method, so the step methods
		// act on an active object.
		Menu (menu).SetActive (true);
		MonoBehaviour options = Menu (menu).GetComponent<MonoBehaviour> ();

		Call (options, step, times);

		Assert.Equal (shown, TextOf (options, text));
	}

	[Fact]
	public void ControlsShowTheLayoutOfTheChosenPad () {
		OpenMainMenu ();
		gui.LoadOptionsMenu ();
		gui.LoadControlsMenu ();
		ControlsUI controls = gui.controlsMenu.GetComponent<ControlsUI> ();
		Assert.True (controls.gamepadControlsUI.activeSelf);
		Assert.False (controls.keyboardControlsUI.activeSelf);
		gui.ExitControlsMenu ();

		// The layout shown is decided by GameData.gamepadControlsUI when the screen opens, so the
		// flag is changed before reopening.
		GameData.gamepadControlsUI = false;
		gui.LoadControlsMenu ();
		Assert.False (controls.gamepadControlsUI.activeSelf);
		Assert.True (controls.keyboardControlsUI.activeSelf);
	}

	[Fact]
	public void DeleteDataBringsBackTheFirstRunDefaults () {
		OpenMainMenu ();
		// Non-default values are saved, and the camera is refreshed to match, before deleting.
		// Each assert then shows the default coming back.
		GameData.musicVolume = 3;
		GameData.bloomPostProcessingEffect = false;
		GameData.playerKills [2] = 17;
		GameData.versusMatchesPlayed = 4;
		GameData.SaveGameData ();
		CameraController.instance.UpdateCameraPostProcessingEffects ();
		gui.LoadOptionsMenu ();
		gui.LoadDeleteDataMenu ();

		gui.deleteDataMenu.GetComponent<OptionsDeleteData> ().DeleteData ();

		Assert.Equal (10, GameData.musicVolume);
		Assert.Equal (0, GameData.playerKills [2]);
		Assert.Equal (0, GameData.versusMatchesPlayed);
		Assert.True (Camera.main.GetComponent<PostProcessingBehaviour> ().profile.bloom.enabled);
		Assert.Same (MainMenuControl.instance.musicAudioSnapshots [10], MainMenuControl.instance.musicAudioSnapshots [0].audioMixer.currentSnapshot);
		// Overwriting and reloading shows the save file itself was reset, not just memory.
		GameData.musicVolume = 3;
		GameData.LoadGameData ();
		Assert.Equal (10, GameData.musicVolume);
		Assert.Empty (errors);
	}

	[Fact]
	public void StatsPagesShowTheValuesInGameData () {
		OpenMainMenu ();
		// 90000 seconds is 25 hours, which shows as "25:00:". The total of 9 kills is 3 + 2 + 4.
		// Kill slot 5 shows as survival kills of slot 1.
		GameData.playTime = 90000;
		GameData.playerKills [1] = 3;
		GameData.playerKills [5] = 2;
		GameData.botKills [0] = 4;
		GameData.playerVersusMatchesWon [2] = 6;
		GameData.numberOfTimesSingleplayerCompleted = 1;
		// 83.456 seconds shows as "01 : 23.456".
		GameData.fastestSingleplayerCompletionTime = 83.456f;
		GameData.playerHighestWaveSurvived [3] = 12;

		gui.LoadStatsMenu ();
		Stats stats = gui.statsMenu.GetComponent<Stats> ();

		Assert.StartsWith ("25:00:", stats.playTime.text);
		Assert.Equal ("5", stats.playerKills [1].text);
		Assert.Equal ("2", stats.survivalModeKills [1].text);
		Assert.Equal ("9", stats.totalKills.text);
		Assert.Equal ("6", stats.totalVersusMatchesWinsPlayer.text);
		Assert.Equal ("01 : 23.456", stats.singleplayerFastestCompletionTime.text);
		Assert.Equal ("12", stats.highestWaveSurvived [3].text);
		Assert.True (stats.generalStatsMenu.activeSelf);
		stats.LoadSurvivalModeStatsMenu ();
		Assert.False (stats.generalStatsMenu.activeSelf);
		Assert.True (stats.survivalModeStatsMenu.activeSelf);
	}

	[Fact]
	public void DemoBuildStartsItsAttractModeAfterThirtyIdleSeconds () {
		StartToMainMenu ();
		GameData.demoMode = true;
		// The Main scene is loaded again after demo mode is turned on, so the menu starts in demo
		// mode.
		Engine.LoadScene ("Main");
		DemoVideo video = UnityEngine.Object.FindObjectOfType<DemoVideo> ();
		Engine.Run (25f);
		Player player = ReInput.players.GetPlayer (0);
		// One frame of input after 25 idle seconds restarts the idle timer. The video is still off
		// 25 seconds later and on 31 seconds after the input.
		player.SetAxis ("UIVertical", 1f);
		Engine.Step ();
		player.SetAxis ("UIVertical", 0f);
		Engine.Run (25f);
		Assert.False (video.videoHolder.activeSelf);
		Assert.NotEqual (GameData.GameMode.demo, GameData.gameMode);

		Engine.Run (6f);
		Assert.True (video.videoHolder.activeSelf);
		Assert.Equal (GameData.GameMode.demo, GameData.gameMode);
		// The attract mode runs four bots and no players, and goes through "Load" within three
		// seconds to a Level_ scene.
		Assert.Equal (new [] { false, false, false, false }, GameData.playersActive);
		Assert.Equal (new [] { true, true, true, true }, GameData.botsActive);
		Assert.True (Engine.RunUntil (() => SceneName == "Load", 3f));
		Assert.StartsWith ("Level_", GameData.loadScene);
	}
}
