using UnityEngine;
using UnityEngine.SceneManagement;


/// <summary>
/// Runs one-time start-up setup, then waits 4s (Steam platforms) or 2s before moving on to the
/// intro scene.
/// </summary>
public class Init : MonoBehaviour {

	void Start () {
		Initialization ();
	}

	/// <summary>
	/// Guarded by GameData.init, so a second call, or another Init object, changes nothing.
	/// </summary>
	public void Initialization () {
		// If this is the first time that init is being called
		if (GameData.init == true) {
			// Set the initialization boolean to false
			GameData.init = false;

			// Check if playing the game in demo mode
			GameData.demoMode = false;

			// Check for event mode
			GameData.eventMode = false;

			// Check for debug mode... override gameMode to online if true
			GameData.debugMode = false;

			// Get the basic game information
			GameData.version = 0.70f;
			// Physics gravity below is built from this value: 40 becomes a downward vector of (0,
			// -40, 0).
			GameData.build = 77;
			GameData.gravity = 40f;
			GameData.numberOfLevels = 10;

			// Get basic variable values
			GameData.numberOfBullets = 8;
			GameData.multiplayerMatchType = GameData.MatchType.score;
			GameData.multiplayerMatchLimit = 10;
			GameData.teamMode = false;
			GameData.friendlyFire = false;
			GameData.multiplayerStartingBullet = GameData.BulletType.pistol;

			// Set up arrays for various multiplayer things
			GameData.playersActive = new bool[4];
			// Every per-player array holds four slots, one per player index 0 to 3.
			GameData.botsActive = new bool[4];
			GameData.characterColorNumber = new int[4];
			GameData.characterTeams = new int[4];
			GameData.numberOfCharacterColors = 10;



			// Get the single player variables
			GameData.ResetSingleplayerVariables ();

			// Set the custom level variables
			GameData.customLevelsAllowed = false;
			GameData.loadCustomLevel = false;
			GameData.customLevelNameLE = string.Empty;
			GameData.customFileNameLE = string.Empty;

			// Get the mutators
			GameData.ResetMutators ();

			// Set up the color numbers for the various players
			GameData.characterColorNumber [0] = 0;
			// Players start with distinct colors 0 to 3, out of the ten set in
			// numberOfCharacterColors.
			GameData.characterColorNumber [1] = 1;
			GameData.characterColorNumber [2] = 2;
			GameData.characterColorNumber [3] = 3;

			// Create new arrays for the kills and deaths
			GameData.characterKills = new int[4];
			GameData.characterDeaths = new int[4];


			// Get the arena gods mode variables
			GameData.arenaGodsModeActive = false;
			GameData.arenaGodsModeCharacterScores = new int[4];
			GameData.arenaGodsModeTeamScores = new int[4];


			// Set the target Application frame rate
			Application.targetFrameRate = 60;
			// Set before the delayed Invoke calls below, since those run on scaled time.
			Time.timeScale = 1;

			// Load the saved game data
			GameData.LoadGameData ();

			// Apply the quality settings to the game
			GameData.ApplyCustomQualitySettings ();

			// Set the overall volume of the game to be 1
			AudioListener.volume = 1;

			// Set the default gravity for the game
			Physics.gravity = new Vector3 (0, -GameData.gravity, 0);

			// Set the FPS indicator
			GameControl.instance.UpdateFPS (GameData.fps);

			// Set the new language on the I2 localization
			I2.Loc.LocalizationManager.CurrentLanguage = GameData.language.ToString();


			// Check if the platform has a mouse (to set controls properly)
			if (Application.platform == RuntimePlatform.LinuxPlayer || Application.platform == RuntimePlatform.OSXPlayer || Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.WindowsEditor) {
				// Linux, macOS, Windows players and the Windows editor count as mouse platforms;
				// every other platform gets gamepad handling.
				GameData.mousePlatform = true;
				// Make the mouse cursor invisible in the intro level
				Cursor.visible = false;
			} else {
				GameData.mousePlatform = false;

			}

			// Check the current scene
			if (SceneManager.GetActiveScene().name == "Init") {
				// Set up the Steam Logo
				FadeControl.instance.Transparent ();

				// If we're on PC or Mac, then show the Steam logo
				if (Application.platform == RuntimePlatform.LinuxPlayer || Application.platform == RuntimePlatform.OSXPlayer || Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.WindowsEditor) {
					// Wait and go to the intro scene
					Invoke ("SteamInit", 4f);
				
				} else {
				
					// Wait and go to the intro scene
					Invoke ("ContinueToIntroScene", 2f);
				}
			}


			// Runs after the scene checks have queued ContinueToIntroScene, which reads gameMode
			// only when it fires, so this override still takes effect.
			if (GameData.debugMode == true) {
				Debug.LogError ("Debug Mode Active Yo");
				GameData.gameMode = GameData.GameMode.online;
			}
		
		}
	}

	void SteamInit () {
		CancelInvoke ("SteamInit");

		// Steam callbacks are created only when Steam started; otherwise the game continues to the
		// intro without them.
		if (SteamManager.Initialized) {
			GameControl.instance.CreateSteamCallbacks ();
		}

		ContinueToIntroScene ();

	}

	void ContinueToIntroScene () {
		CancelInvoke ("ContinueToIntroScene");
		FadeControl.instance.Opaque ();

		// If we are in debug mode... prevent the intro from happening at all
		if (GameData.debugMode == true && GameData.gameMode == GameData.GameMode.online) {
			// Debug mode with online play points the direct loader at the network scene instead of
			// the intro.
			GameObject.Find ("Load_Scene_Directly").GetComponent<LoadSceneAlt> ().sceneName = "Network_Main";

			Debug.Log ("LOADING DIRECTLY TO NETWORK MAIN SCENE");
		}

		// Needs an object named Load_Scene_Directly carrying LoadSceneAlt in the active scene.
		GameObject.Find ("Load_Scene_Directly").GetComponent<LoadSceneAlt> ().LoadNewScene ();

	}

	// Cancel all pending invokes
	void OnDisable () {
		CancelInvoke ();
	}
	void OnDestroy () {
		CancelInvoke ();
	}

}
