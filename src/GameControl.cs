/*
 * Holds one static instance that locks the cursor on mouse platforms, runs Steam callbacks each
 * frame, pauses a running level when the Steam overlay opens, and saves play time on quit.
 */
using UnityEngine;
using Steamworks;

public class GameControl : MonoBehaviour{

	public static GameControl instance;

	[Header("GUI")]
	public GameObject fps;

	protected Callback<GameOverlayActivated_t> steamGameOverlayActivated;

	void Awake () {
		// A later copy destroys its own GameObject, so the first one stays the instance.
		if (instance) {
			Debug.LogError ("GameControl already exists");
			Destroy (gameObject);
			return;
		}

		instance = this;
	}

	void Update () {
		if (GameData.mousePlatform) {
			if (Cursor.lockState != CursorLockMode.Locked) {
				Cursor.lockState = CursorLockMode.Locked;
			}
		}

		if(SteamManager.Initialized){
			SteamAPI.RunCallbacks();
		}
	}

	void OnApplicationQuit(){
		GameData.playTime += Time.realtimeSinceStartup;
		GameData.SaveGameData ();
	}

	public void CreateSteamCallbacks(){
		if (SteamManager.Initialized){
			// No callback is registered if Steam has not initialized when this runs.
			steamGameOverlayActivated = Callback<GameOverlayActivated_t>.Create(OnGameOverlayActivated);
		}
	}

	void OnGameOverlayActivated(GameOverlayActivated_t _callback){
		if (_callback.m_bActive != 0) {
			if (LevelControl.instance && LevelControl.instance.levelOngoing && LevelControl.instance.pauseAllowed && !LevelControl.instance.screenshotMode) {
				LevelControl.instance.PauseLevel(0);
			}
		}
	}

	public void UpdateFPS(bool showFPS){
		if (showFPS) {
			fps.SetActive (true);
		} else {
			fps.SetActive (false);
		}
	}

	void OnDestroy () {
		// Only the registered instance clears the static, so destroying a duplicate leaves it set.
		if (instance == this) {
			instance = null;
		}
	}
}
