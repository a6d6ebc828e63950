using UnityEngine;

/// <summary>
/// Wipes saved progress and starts the game data again from scratch.
/// </summary>
public class OptionsDeleteData : MonoBehaviour {



	/// <summary>
	/// Time scale is set back to 1 before the reset, in case the game was paused.
	/// </summary>
	public void DeleteData () {
		// Mouse cursor
		if (GameData.mousePlatform) {
			Cursor.visible = false;
		}
		// Time
		Time.timeScale = 1;
		// Load
		ResetData ();
	}

	private void ResetData () {
		// Reset all data
		if (Application.platform == RuntimePlatform.XboxOne) {
			Debug.LogError ("Delete data system for Xbox One not created");
		} else {
			// Delete stored game file
			GameData.DeleteGameData();
			// Setting init before Initialization makes the game rebuild its defaults after the
			// save file is deleted.
			GameData.init = true;
			// Initialize
			GameControl.instance.GetComponent<Init>().Initialization();
			// Music
			MainMenuControl.instance.FadeMusicIn();
			// Camera filter
			CameraController.instance.UpdateCameraPostProcessingEffects ();
			// Mouse cursor
			if (GameData.mousePlatform) {
				Cursor.visible = true;
			}
		}
	}
}
