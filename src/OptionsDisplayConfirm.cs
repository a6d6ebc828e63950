using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

/// <summary>
/// Applies the new display mode at once and reverts it by pressing Cancel if nothing is confirmed
/// within 10 seconds.
/// </summary>
public class OptionsDisplayConfirm : MonoBehaviour {

	// References
	public Button cancelButton;
	public Text timerText;
	[HideInInspector]
	public int resolution;
	[HideInInspector]
	public bool windowMode;

	// Variables
	private float timer;






	void OnEnable () {
		// Set game display until Yes button is pressed (or it reverts back to original settings)
		GameData.SetGameDisplay (resolution, windowMode);
		// Start timer for cancel if no action is taken
		timer = 10;
		timerText.text = "REVERTING BACK IN " + timer.ToString("F0") + " SECONDS";
	}

	void Update () {
		if (timer > 0) {
			timer -= Time.deltaTime;
			timerText.text = "REVERTING BACK IN " + timer.ToString("F0") + " SECONDS";
		} else {
			timer = 0;
			// Revert through the Cancel button's onClick so the same handlers run as for a manual
			// cancel; this fires every frame while the object stays active.
			cancelButton.onClick.Invoke ();
		}
	}

	public void ApplySetings () {
		// Apply settings
		GameData.resolution = resolution;
		GameData.fullscreen = windowMode;
		// Save data
		GameData.SaveGameData ();
	}

	public void CancelSettings () {
		// Cancel display settings
		GameData.SetGameDisplay (GameData.resolution, GameData.fullscreen);
	}
}
