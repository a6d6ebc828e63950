// The match setup screens from the play menu to the level's scene load through "Load".
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using Steamworks;
using UnityEngine;
using Xunit;

/// <summary>
/// Every test drives the real menus through the MenuTest helpers and then reads the GameData
/// statics the menus wrote. Presses go to player 0's pad unless a player is given.
/// </summary>
public class MatchSetupTests : MenuTest {

	/// <summary>
	/// The ten level scenes a random pick may land on. They are used as the allowed set in the
	/// practice test and as the exact expected set in the random level test.
	/// </summary>
	static readonly string[] builtInLevels = { "Level_Acme_Corporation", "Level_Ancient_Ruins", "Level_BIC", "Level_Construction_Site",
		"Level_Dojo", "Level_Finale", "Level_Maze", "Level_Next_Stop", "Level_Pier_2", "Level_Robot_Factory" };

	// A player joins and picks a colour, stepping right from the one offered.
	static void Join (int player, int steps) {
		// The pad of that player joins the player select screen. Every test joins player 0 before
		// any other player, so later players are offered colours that are still free.
		Press ("Join", player);
		// Each Right moves the colour one step. In the versus test, player 1 takes one step and
		// ends on colour 2, which suggests it was offered colour 1.
		for (int i = 0; i < steps; i++) {
			Press ("Right", player);
		}
		// Accept confirms the colour. Pressing Accept again on player 0's pad is what moves the
		// flow on to the next screen.
		Press ("Accept", player);
	}

	// The end of every path: the "Load" scene, which then asks for the level GameData.loadScene names
	// (its builder may not be registered yet; then the engine says so).
	void AssertLoadsThroughLoad () {
		// This fails unless the "Load" scene becomes current within five seconds of engine time.
		Assert.True (Engine.RunUntil (() => SceneName == "Load", 5f));
		// Any error or exception logged up to here fails the test. It also leaves the list empty,
		// so errors[0] below can only be a message logged after "Load" came up.
		Assert.Empty (errors);
		// The level name is read after "Load" is up, because the next wait compares the scene name
		// against it.
		string level = GameData.loadScene;
		// The result is not asserted here. The wait ends early on either outcome and simply gives
		// up after one second, and the branch below decides which outcome counts.
		Engine.RunUntil (() => SceneName == level || errors.Count > 0, 1f);
		// A level the engine has a builder for must actually become the current scene. Otherwise
		// the first logged error must name that level.
		if (Engine.HasScene (level)) {
			Assert.Equal (level, SceneName);
		} else {
			Assert.Contains ("'" + level + "' couldn't be loaded", errors [0]);
		}
	}

	/// <summary>
	/// This is the shared path from the start screen into the versus settings. Callers use the
	/// returned script to change settings and then call ApplyMatchSettings before opening player
	/// select.
	/// </summary>
	VersusModeSettings OpenVersus () {
		OpenMainMenu ();
		gui.LoadPlayMenu ();
		gui.LoadVersusModeSettingsMenu ();
		return gui.versusModeSettingsMenu.GetComponent<VersusModeSettings> ();
	}

	[Fact]
	public void VersusWithTwoPlayersAndABotLoadsTheChosenLevel () {
		VersusModeSettings versus = OpenVersus ();
		// A single Right on the match type button moves versus to scoreHardcore, as asserted
		// below. The limit button then steps the limit to 11.
		Select (versus.matchTypeButton);
		Press ("Right");
		Select (versus.matchLimitButton);
		Press ("Right");
		// The values shown on the buttons only reach GameData through ApplyMatchSettings. Skip
		// this call and the match type and limit asserts read older values.
		versus.ApplyMatchSettings ();
		gui.LoadMultiplayerPlayerSelectMenu ();
		Join (0, 0);
		Join (1, 1);
		// Player 0 presses Accept with both players ready, which leaves player select for the bot
		// screen.
		Press ("Accept");
		Assert.True (gui.multiplayerBotSelectMenu.activeSelf);
		// One Right adds one bot. It takes slot 2, the first slot no player holds, and gets colour
		// 1, the colour neither player took.
		Press ("Right");
		Press ("Accept");
		Assert.True (gui.multiplayerLevelSelectMenu.activeSelf);
		// Two steps right from the first entry land on Level_BIC, the third name in builtInLevels.
		Press ("Right");
		Press ("Right");
		Press ("Accept");

		AssertLoadsThroughLoad ();
		Assert.Equal ("Level_BIC", GameData.loadScene);
		Assert.Equal (GameData.GameMode.multiplayer, GameData.gameMode);
		Assert.Equal (GameData.MatchType.scoreHardcore, GameData.multiplayerMatchType);
		Assert.Equal (11, GameData.multiplayerMatchLimit);
		Assert.Equal (new [] { true, true, false, false }, GameData.playersActive);
		Assert.Equal (new [] { false, false, true, false }, GameData.botsActive);
		Assert.Equal (new [] { 0, 2, 1 }, GameData.characterColorNumber.Take (3));
	}

	[Fact]
	public void SurvivalGoesFromThePlayersStraightToItsLevel () {
		OpenMainMenu ();
		gui.LoadPlayMenu ();
		gui.LoadSurvivalModeSettingsMenu ();
		SurvivalModeSettings survival = gui.survivalModeSettingsMenu.GetComponent<SurvivalModeSettings> ();
		// One Right from the default starting bullet gives arrow. One Left on friendly fire turns
		// it on.
		Select (survival.rangedWeaponStartingBulletButton);
		Press ("Right");
		Select (survival.friendlyFireButton);
		Press ("Left");
		survival.ApplyMatchSettings ();
		gui.LoadMultiplayerPlayerSelectMenu ();
		Join (0, 0);
		// With survival there is no bot screen. Accept goes from player select straight to level
		// select, and accepting the first entry picks Level_Acme_Corporation.
		Press ("Accept");
		Assert.True (gui.multiplayerLevelSelectMenu.activeSelf);
		Press ("Accept");

		AssertLoadsThroughLoad ();
		Assert.Equal ("Level_Acme_Corporation", GameData.loadScene);
		Assert.Equal (GameData.MatchType.survival, GameData.multiplayerMatchType);
		Assert.Equal (GameData.BulletType.arrow, GameData.multiplayerStartingBullet);
		Assert.True (GameData.friendlyFire);
		Assert.False (GameData.teamMode);
		Assert.Equal (new [] { true, false, false, false }, GameData.playersActive);
		Assert.Equal (new [] { false, false, false, false }, GameData.botsActive);
	}

	[Fact]
	public void SoccerPutsPlayersAndBotsInTeamsAndLoadsThePitch () {
		OpenMainMenu ();
		gui.LoadPlayMenu ();
		gui.LoadMinigamesModeSettingsMenu ();
		MinigamesModeSettings minigames = gui.minigamesModeSettingsMenu.GetComponent<MinigamesModeSettings> ();
		// The minigames menu opens on soccer, so applying it unchanged sets soccer and turns team
		// mode on.
		Assert.Equal ("SOCCER", minigames.matchTypeText.text);
		minigames.ApplyMatchSettings ();
		gui.LoadMultiplayerPlayerSelectMenu ();
		Join (0, 0);
		// The presses after joining leave player 0 in team 1 and one bot in slot 1 in team 0, as
		// the asserts expect. The final Accept picks the pitch.
		Press ("Right");
		Press ("Accept");
		Press ("Accept");
		Press ("Right");
		Press ("Accept");
		Press ("Accept");

		AssertLoadsThroughLoad ();
		Assert.Equal ("Level_Soccer_Pitch", GameData.loadScene);
		Assert.Equal (GameData.GameMode.minigames, GameData.gameMode);
		Assert.Equal (GameData.MatchType.soccer, GameData.multiplayerMatchType);
		Assert.True (GameData.teamMode);
		Assert.Equal (new [] { true, false, false, false }, GameData.playersActive);
		Assert.Equal (new [] { false, true, false, false }, GameData.botsActive);
		Assert.Equal (new [] { 1, 0 }, GameData.characterTeams.Take (2));
	}

	[Fact]
	public void PracticeWithThreeBotsLoadsARandomBuiltInLevel () {
		OpenMainMenu ();
		gui.LoadPlayMenu ();
		gui.LoadPracticeModeSettings ();
		PracticeModeSettings practice = gui.practiceModeSettingsMenu.GetComponent<PracticeModeSettings> ();
		Select (practice.rangedWeaponStartingBulletButton);
		// One Left from the default starting bullet gives none.
		Press ("Left");
		practice.ApplyMatchSettings ();
		gui.LoadMultiplayerPlayerSelectMenu ();
		Join (0, 0);
		Press ("Accept");
		// Four Rights ask for more bots than there are free slots. Only slots 1 to 3 are filled,
		// as the botsActive assert shows.
		for (int i = 0; i < 4; i++) {
			Press ("Right");
		}
		Press ("Accept");
		// The level reached by one Left from the first entry is only checked to be one of the
		// built-in levels, not a particular one.
		Press ("Left");
		Press ("Accept");

		AssertLoadsThroughLoad ();
		Assert.Contains (GameData.loadScene, builtInLevels);
		Assert.Equal (GameData.GameMode.sandbox, GameData.gameMode);
		Assert.Equal (GameData.BulletType.none, GameData.multiplayerStartingBullet);
		Assert.Equal (new [] { false, true, true, true }, GameData.botsActive);
		// The bots take colours 1 to 3, the ones left after player 0 kept colour 0.
		Assert.Equal (new [] { 0, 1, 2, 3 }, GameData.characterColorNumber);
	}

	[Fact]
	public void SingleplayerLoadsTheWastelandWithTheChosenColour () {
		OpenMainMenu ();
		gui.LoadPlayMenu ();
		gui.LoadSingleplayerModeMenu ();
		Press ("Join");
		// One Left from the offered colour gives colour 9 for player 0.
		Press ("Left");
		Press ("Accept");
		Press ("Accept");

		AssertLoadsThroughLoad ();
		Assert.Equal ("Singleplayer_Level_Wasteland", GameData.loadScene);
		Assert.Equal (GameData.GameMode.singleplayer, GameData.gameMode);
		Assert.Equal (new [] { true, false, false, false }, GameData.playersActive);
		Assert.Equal (9, GameData.characterColorNumber [0]);
	}

	[Fact]
	public void CustomAndWorkshopLevelsAreListedWithTheirPreviewsAndLoadTheLaboratory () {
		// This user level folder sits under the test's dataPath. The asserts below expect the
		// chosen level's data path to be this folder plus a trailing separator.
		string user = Path.Combine (dataPath, "User", "Levels", "User");
		// The three saved levels differ in their previews: alpha has one 4 pixels wide, beta has
		// none, and the workshop level gamma has one 8 pixels wide.
		SaveLevel (user, "alpha", "ALPHA", 4);
		SaveLevel (user, "beta", "BETA", 0);
		OpenVersus ().ApplyMatchSettings ();
		SaveLevel (Path.Combine (SteamLocal.workshopFolder, "77"), "gamma", "GAMMA", 8);
		gui.LoadMultiplayerPlayerSelectMenu ();
		Join (0, 0);
		Press ("Accept");
		// One bot is added so the match has two characters. The bot select test shows that Accept
		// with one character stays on the bot screen.
		Press ("Right");
		Press ("Accept");
		MultiplayerLevelSelect select = gui.multiplayerLevelSelectMenu.GetComponent<MultiplayerLevelSelect> ();
		Dictionary<string, Sprite> previews = new Dictionary<string, Sprite> ();
		// Each Left moves to the next laboratory level, and the shown name and preview are
		// recorded under that name. The three asserts need ALPHA, BETA and GAMMA each to appear
		// within the three steps.
		for (int i = 0; i < 3; i++) {
			Press ("Left");
			previews [TextOf (select, "laboratoryLevelText")] = FieldOf<UnityEngine.UI.Image> (select, "laboratoryImage").sprite;
		}
		Assert.Equal (4, previews ["ALPHA"].texture.width);
		// A level without a png shows the sprite named "Laboratory" instead of a loaded preview.
		Assert.Equal ("Laboratory", previews ["BETA"].name);
		Assert.Equal (8, previews ["GAMMA"].texture.width);
		// The level on show after the three steps must be a user level, because its data path is
		// asserted to be the user folder.
		string shown = TextOf (select, "laboratoryLevelText");
		Press ("Accept");

		AssertLoadsThroughLoad ();
		Assert.Equal ("Level_Laboratory", GameData.loadScene);
		Assert.Equal (shown, GameData.customLevelNameLE);
		// The file name is the display name in lower case, which matches how SaveLevel is called
		// ("alpha" for "ALPHA").
		Assert.Equal (shown.ToLowerInvariant (), GameData.customFileNameLE);
		Assert.Equal (user + Path.DirectorySeparatorChar, GameData.customDataPathLE);
	}

	// A custom level file as the level editor saves it (the name in a trailing "_" entry), with a preview
	// of the given width (none for 0).
	static void SaveLevel (string folder, string file, string name, int preview) {
		// CreateDirectory does nothing if the folder exists, so several levels can share one
		// folder.
		Directory.CreateDirectory (folder);
		LevelEditorObjectDatabase level = new LevelEditorObjectDatabase ();
		// The database holds a single entry of type _, which carries the name the level select
		// shows.
		level.databaseList.Add (new LevelEditorObjectData { name = name, objectType = GameData.LevelEditorObjects._ });
		// File.Create replaces any file of the same name. Saving twice under one name leaves only
		// the last level.
		using (FileStream stream = File.Create (Path.Combine (folder, file + ".xml"))) {
			new XmlSerializer (typeof (LevelEditorObjectDatabase)).Serialize (stream, level);
		}
		if (preview > 0) {
			// The preview is 2 pixels high and as wide as asked. The tests tell previews apart by
			// texture width alone.
			File.WriteAllBytes (Path.Combine (folder, file + ".png"), new Texture2D (preview, 2).EncodeToPNG ());
		}
	}

	/// <summary>
	/// Each row gives the GUI method that opens the menu, the MainMenuGUI field holding that menu,
	/// a step method, how often to call it, the Text field to read and the label expected. For
	/// example, IncreaseMatchLimit called 11 times wraps round to "1 POINT".
	/// </summary>
	[Theory]
	[InlineData ("LoadVersusModeSettingsMenu", "versusModeSettingsMenu", "DecreaseMatchType", 1, "matchTypeText", "ARENA GODS")]
	[InlineData ("LoadVersusModeSettingsMenu", "versusModeSettingsMenu", "IncreaseMatchType", 8, "matchTypeText", "SCORE HARDCORE")]
	[InlineData ("LoadVersusModeSettingsMenu", "versusModeSettingsMenu", "IncreaseMatchLimit", 11, "matchLimitText", "1 POINT")]
	[InlineData ("LoadVersusModeSettingsMenu", "versusModeSettingsMenu", "DecreaseMatchLimit", 10, "matchLimitText", "20 POINTS")]
	[InlineData ("LoadVersusModeSettingsMenu", "versusModeSettingsMenu", "IncreaseRangedWeaponBullet", 8, "rangedWeaponStartingBulletText", "NONE")]
	[InlineData ("LoadVersusModeSettingsMenu", "versusModeSettingsMenu", "DecreaseRangedWeaponBullet", 2, "rangedWeaponStartingBulletText", "RANDOM")]
	[InlineData ("LoadSurvivalModeSettingsMenu", "survivalModeSettingsMenu", "IncreaseRangedWeaponBullet", 8, "rangedWeaponStartingBulletText", "NONE")]
	[InlineData ("LoadSurvivalModeSettingsMenu", "survivalModeSettingsMenu", "DecreaseRangedWeaponBullet", 2, "rangedWeaponStartingBulletText", "RANDOM")]
	[InlineData ("LoadPracticeModeSettings", "practiceModeSettingsMenu", "IncreaseRangedWeaponBullet", 8, "rangedWeaponStartingBulletText", "NONE")]
	[InlineData ("LoadPracticeModeSettings", "practiceModeSettingsMenu", "DecreaseRangedWeaponBullet", 2, "rangedWeaponStartingBulletText", "RANDOM")]
	[InlineData ("LoadMinigamesModeSettingsMenu", "minigamesModeSettingsMenu", "DecreaseMatchType", 1, "matchTypeText", "STARBOY")]
	[InlineData ("LoadMinigamesModeSettingsMenu", "minigamesModeSettingsMenu", "IncreaseMatchType", 6, "matchTypeText", "TARGETS")]
	[InlineData ("LoadMinigamesModeSettingsMenu", "minigamesModeSettingsMenu", "IncreaseMatchLimit", 11, "matchLimitText", "1 GOAL")]
	[InlineData ("LoadMinigamesModeSettingsMenu", "minigamesModeSettingsMenu", "DecreaseMatchLimit", 10, "matchLimitText", "20 GOALS")]
	[InlineData ("LoadMinigamesModeSettingsMenu", "minigamesModeSettingsMenu", "IncreaseRangedWeaponBullet", 8, "rangedWeaponStartingBulletText", "NONE")]
	[InlineData ("LoadMinigamesModeSettingsMenu", "minigamesModeSettingsMenu", "DecreaseRangedWeaponBullet", 2, "rangedWeaponStartingBulletText", "RANDOM")]
	[InlineData ("LoadMutatorSettingsMenu", "mutatorSettingsMenu", "IncreaseCharacterMoveSpeed", 11, "characterMoveSpeedText", "0.9x")]
	[InlineData ("LoadMutatorSettingsMenu", "mutatorSettingsMenu", "DecreaseCharacterMoveSpeed", 2, "characterMoveSpeedText", "2x")]
	[InlineData ("LoadMutatorSettingsMenu", "mutatorSettingsMenu", "IncreaseBotDifficulty", 4, "botDifficultyText", "1x")]
	[InlineData ("LoadMutatorSettingsMenu", "mutatorSettingsMenu", "DecreaseBotDifficulty", 1, "botDifficultyText", "4x")]
	[InlineData ("LoadMutatorSettingsMenu", "mutatorSettingsMenu", "IncreaseMaxAmmo", 8, "maxAmmoText", "0 BULLETS")]
	[InlineData ("LoadMutatorSettingsMenu", "mutatorSettingsMenu", "DecreaseMaxAmmo", 4, "maxAmmoText", "10 BULLETS")]
	[InlineData ("LoadMutatorSettingsMenu", "mutatorSettingsMenu", "IncreaseWeaponPickUpsRespawnTime", 11, "weaponPickUpsRespawnTimeText", "2 SECONDS")]
	[InlineData ("LoadMutatorSettingsMenu", "mutatorSettingsMenu", "DecreaseWeaponPickUpsRespawnTime", 9, "weaponPickUpsRespawnTimeText", "20 SECONDS")]
	public void SettingStepsWrapAround (string load, string menu, string step, int times, string text, string shown) {
		OpenMainMenu ();
		gui.LoadPlayMenu ();
		// Call and Menu both look members up by name through reflection. A renamed method or field
		// fails here as a null reference rather than at compile time.
		Call (gui, load);
		// GetComponent<MonoBehaviour> returns the first MonoBehaviour on the object. The settings
		// script has to come first, or the step method and text field are looked up on the wrong
		// type.
		MonoBehaviour settings = Menu (menu).GetComponent<MonoBehaviour> ();

		Call (settings, step, times);

		Assert.Equal (shown, TextOf (settings, text));
	}

	[Fact]
	public void DemoBuildOffersOnlyScoreHardcoreAndStock () {
		VersusModeSettings versus = OpenVersus ();
		// The flag is set after the menu is open and is cleared again in MenuTest.Dispose, so it
		// does not leak into other tests.
		GameData.demoMode = true;

		// With demo mode on, three increases end on "SCORE" and one decrease from there ends on
		// "STOCK".
		versus.IncreaseMatchType ();
		versus.IncreaseMatchType ();
		versus.IncreaseMatchType ();
		Assert.Equal ("SCORE", versus.matchTypeText.text);
		versus.DecreaseMatchType ();
		Assert.Equal ("STOCK", versus.matchTypeText.text);
	}

	[Fact]
	public void MutatorsAreKeptOnlyWhenAppliedAndGoBackToTheirDefaultsWhenTurnedOff () {
		OpenVersus ();
		gui.LoadMutatorSettingsMenu ();
		MutatorSettings mutators = gui.mutatorSettingsMenu.GetComponent<MutatorSettings> ();
		// While mutators are off, the max ammo button cannot be used.
		Assert.False (mutators.maxAmmoButton.GetComponent<UnityEngine.UI.Button> ().interactable);
		Select (mutators.mutatorsButton);
		Press ("Right");
		Select (mutators.maxAmmoButton);
		// One Right moves max ammo from its default of 3 to 4. Leaving without ApplySettings drops
		// the change, so the menu shows 3 again when reopened.
		Press ("Right");
		Assert.True (mutators.maxAmmoButton.GetComponent<UnityEngine.UI.Button> ().interactable);
		Assert.Equal ("4 BULLETS", mutators.maxAmmoText.text);
		gui.ExitMutatorSettingsMenu ();
		Assert.True (gui.versusModeSettingsMenu.activeSelf);
		Assert.False (GameData.mutators);

		gui.LoadMutatorSettingsMenu ();
		Assert.Equal ("3 BULLETS", mutators.maxAmmoText.text);
		// These are the methods the buttons call. UpdateMutators turns mutators on,
		// IncreaseMaxAmmo goes from 3 to 4 and UpdateDropMineOnDeath turns it on, and all of it
		// reaches GameData only on ApplySettings.
		mutators.UpdateMutators ();
		mutators.IncreaseMaxAmmo ();
		mutators.UpdateDropMineOnDeath ();
		mutators.ApplySettings ();
		Assert.True (GameData.mutators);
		Assert.Equal (4, GameData.maxAmmoMutator);
		Assert.True (GameData.dropMineOnDeathMutator);

		// Turning mutators off and applying resets max ammo to 3 and drop mine on death to off,
		// not just the on/off flag.
		mutators.UpdateMutators ();
		mutators.ApplySettings ();
		Assert.False (GameData.mutators);
		Assert.Equal (3, GameData.maxAmmoMutator);
		Assert.False (GameData.dropMineOnDeathMutator);
	}

	[Fact]
	public void MinigameTypesLockTheLimitAndTeamsTheyDoNotUse () {
		OpenMainMenu ();
		gui.LoadPlayMenu ();
		gui.LoadMinigamesModeSettingsMenu ();
		MinigamesModeSettings minigames = gui.minigamesModeSettingsMenu.GetComponent<MinigamesModeSettings> ();
		// For the default type, soccer, team mode reads ON and the toggle leaves it ON.
		Assert.Equal ("ON", minigames.teamModeText.text);
		minigames.UpdateTeamMode ();
		Assert.Equal ("ON", minigames.teamModeText.text);

		// Two increases reach akuto. Its limit shows "A-K-U-T-O" instead of a number and is stored
		// as 10, and its team toggle now turns team mode off.
		minigames.IncreaseMatchType ();
		minigames.IncreaseMatchType ();
		minigames.IncreaseMatchLimit ();
		minigames.UpdateTeamMode ();
		Assert.Equal ("A-K-U-T-O", minigames.matchLimitText.text);
		Assert.Equal ("OFF", minigames.teamModeText.text);
		minigames.ApplyMatchSettings ();
		Assert.Equal (GameData.MatchType.akuto, GameData.multiplayerMatchType);
		Assert.Equal (10, GameData.multiplayerMatchLimit);
		Assert.False (GameData.teamMode);

		// A saved team mode that the type allows is shown again when the menu is opened again.
		minigames.DecreaseMatchType ();
		// One step back gives targets, where the toggle turns team mode on again. That saved ON is
		// what the reopened menu must show.
		minigames.UpdateTeamMode ();
		minigames.ApplyMatchSettings ();
		gui.ExitMinigamesModeSettingsMenu ();
		gui.LoadMinigamesModeSettingsMenu ();
		Assert.Equal ("TARGETS", minigames.matchTypeText.text);
		Assert.Equal ("ON", minigames.teamModeText.text);
	}

	[Fact]
	public void ColourHeldByAnotherPlayerCannotBeTaken () {
		OpenVersus ().ApplyMatchSettings ();
		gui.LoadMultiplayerPlayerSelectMenu ();
		MultiplayerPlayerSelect select = gui.multiplayerPlayerSelectMenu.GetComponent<MultiplayerPlayerSelect> ();
		Join (0, 0);
		Press ("Join", 1);
		Press ("Left", 1);
		Press ("Accept", 1);
		// Player 1's first Left reaches colour 0, which player 0 holds, so Accept leaves them not
		// ready. The second Left reaches colour 9, which is free, so they are accepted.
		Assert.False (select.playerReadyText [1].activeSelf);
		Press ("Left", 1);
		Press ("Accept", 1);
		Assert.True (select.playerReadyText [1].activeSelf);
		Press ("Accept");

		Assert.Equal (new [] { 0, 9 }, GameData.characterColorNumber.Take (2));
	}

	[Theory]
	[InlineData (false, 3)]
	[InlineData (true, 1)]
	public void TeamsWrapWithinTheTeamsTheModeHas (bool soccer, int team) {
		if (soccer) {
			OpenMainMenu ();
			gui.LoadPlayMenu ();
			gui.LoadMinigamesModeSettingsMenu ();
			gui.minigamesModeSettingsMenu.GetComponent<MinigamesModeSettings> ().ApplyMatchSettings ();
		} else {
			VersusModeSettings versus = OpenVersus ();
			// Versus starts with team mode off. The toggle turns it on before the settings are
			// applied.
			versus.UpdateTeamMode ();
			versus.ApplyMatchSettings ();
		}
		gui.LoadMultiplayerPlayerSelectMenu ();
		Join (0, 0);
		Press ("Left");
		Press ("Accept");
		Press ("Accept");
		Press ("Right");
		Press ("Accept");
		Press ("Left");
		Press ("Accept");

		Assert.Equal (new [] { team, team }, GameData.characterTeams.Take (2));
	}

	[Fact]
	public void BotsFillOnlyTheFreeSlotsAndAMatchNeedsTwoCharacters () {
		OpenVersus ().ApplyMatchSettings ();
		gui.LoadMultiplayerPlayerSelectMenu ();
		Join (0, 0);
		Press ("Accept");
		MultiplayerBotSelect bots = gui.multiplayerBotSelectMenu.GetComponent<MultiplayerBotSelect> ();
		// Left with no bots keeps the count at "0". Accept then does not leave the bot screen,
		// because one character is not enough for a match.
		Press ("Left");
		Press ("Accept");
		Assert.Equal ("0", bots.numberOfBotsJoined.text);
		Assert.True (gui.multiplayerBotSelectMenu.activeSelf);

		// Five Rights stop at 3 bots, one for each slot player 0 does not hold. One Left then
		// leaves 2, in slots 1 and 2.
		for (int i = 0; i < 5; i++) {
			Press ("Right");
		}
		Assert.Equal ("3", bots.numberOfBotsJoined.text);
		Press ("Left");
		Press ("Accept");
		Assert.Equal (new [] { false, true, true, false }, GameData.botsActive);
	}

	[Theory]
	[InlineData (0, true)]
	[InlineData (1, true)]
	[InlineData (2, true)]
	[InlineData (3, false)]
	[InlineData (4, false)]
	[InlineData (5, false)]
	[InlineData (6, false)]
	public void OnlyScoreAndStockMatchesAllowCustomLevels (int type, bool allowed) {
		VersusModeSettings versus = OpenVersus ();
		// The flag starts out opposite to the expected result, so the assert can only pass if
		// ApplyMatchSettings wrote it.
		GameData.customLevelsAllowed = !allowed;

		// The type is stepped from the default that many times. Row 0 keeps the default.
		Call (versus, "IncreaseMatchType", type);
		versus.ApplyMatchSettings ();

		Assert.Equal (allowed, GameData.customLevelsAllowed);
	}

	[Fact]
	public void RandomLevelIsAlwaysOneOfTheTenBuiltInLevels () {
		OpenMainMenu ();
		HashSet<string> picked = new HashSet<string> ();
		// 300 picks are collected into a set. Both sides are sorted because HashSet order is not
		// defined, so every built-in level must come up at least once and no other name may
		// appear.
		for (int i = 0; i < 300; i++) {
			GameData.ChooseRandomLevel ();
			picked.Add (GameData.loadScene);
		}
		Assert.Equal (builtInLevels.OrderBy (l => l), picked.OrderBy (l => l));
	}
}
