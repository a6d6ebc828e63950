/*
 * Tests how the game starts and how its save data works. Scenes.Start with dataPath begins a game,
 * and save and load round-trip values held in GameData's static fields. The Load scene moves on to
 * whichever scene GameData names. After each save the tests overwrite values, so a passing assert
 * shows the value came back from the save.
 */
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class StartTests : GameTest {

	[Fact]
	public void SavedGameDataLoadsBackTheValuesThatWereSet () {
		Scenes.Start (dataPath);
		Engine.Step ();
		GameData.musicVolume = 3;
		GameData.playerKills [2] = 17;
		GameData.SaveGameData ();
		GameData.musicVolume = 9;
		GameData.playerKills [2] = 0;

		GameData.LoadGameData ();

		Assert.Equal (3, GameData.musicVolume);
		Assert.Equal (17, GameData.playerKills [2]);
	}

	[Fact]
	public void FirstStartReachesTheMainMenuAndASecondStartLoadsTheSave () {
		Scenes.Start (dataPath);
		// Init waits 4 s before the intro, which loads the menu 3.7 s after it starts.
		Assert.True (Engine.RunUntil (() => SceneName == "Main", 8f));
		// Reaching the menu takes at least 4 + 3.7 = 7.7 seconds of real time.
		Assert.True (Time.realtimeSinceStartup > 7.7f);
		Engine.Step ();
		Assert.True (GameObject.Find ("MainMenu").GetComponent<MainMenuGUI> ().startMenu.activeSelf);
		Assert.True (File.Exists (SaveFile));
		Assert.Equal (10, GameData.musicVolume);
		Assert.Equal (0, GameData.versusMatchesPlayed);

		GameData.musicVolume = 4;
		GameData.SaveGameData ();
		// Back to the default, so only a load can give 4.
		GameData.musicVolume = 10;
		GameData.init = true;
		Scenes.Start (dataPath);
		Engine.Step ();

		Assert.Equal (4, GameData.musicVolume);
	}

	[Fact]
	public void TheLoadSceneLoadsTheSceneThatGameDataNames () {
		StartToMainMenu ();
		GameData.loadScene = "Intro";
		var loaded = new System.Collections.Generic.List<string> ();
		Engine.SceneLoaded += loaded.Add;

		SceneManager.LoadScene ("Load");
		Engine.Run (1f);

		// Load itself is reported first, then the scene it moves on to.
		Assert.Equal (new [] { "Load", "Intro" }, loaded);
	}
}
