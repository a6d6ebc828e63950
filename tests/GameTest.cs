// The base of every test: a fresh engine with the game's scenes registered, and a data folder of its own.
using System;
using System.IO;
using Rewired;
using Steamworks;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

public abstract class GameTest : IDisposable {

	protected readonly string dataPath = Path.Combine (Path.GetTempPath (), "game-test-" + Guid.NewGuid ().ToString ("N"));

	protected GameTest () {
		Directory.CreateDirectory (dataPath);
		GameData.init = true;
		Engine.Reset ();
		ReInput.Reset ();
		SteamLocal.Reset ();
		UnityEngine.Networking.NetworkManager.Reset ();
		Application.dataPath = dataPath;
		Application.platform = RuntimePlatform.LinuxPlayer;
		Scenes.Register ();
	}

	protected string SaveFile {
		get { return Path.Combine (dataPath, "User", "Data", "savedata.dat"); }
	}

	// Starts the game from the "Init" scene, as the host does, and runs until the main menu is up.
	protected void StartToMainMenu () {
		Scenes.Start (dataPath);
		Assert.True (Engine.RunUntil (() => SceneName == "Main" && MainMenuControl.instance != null, 15f));
		Engine.Step ();
	}

	protected static string SceneName {
		get { return UnityEngine.SceneManagement.SceneManager.GetActiveScene ().name; }
	}

	public void Dispose () {
		Engine.Reset ();
		try {
			Directory.Delete (dataPath, true);
		} catch (IOException) {
		}
	}
}
