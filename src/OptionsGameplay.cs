/*
 * Edits nine gameplay settings on copies loaded from GameData when the panel is enabled: eight
 * on/off flags and a screen shake strength that steps along a fixed ladder. Left and Right on the
 * selected button change its setting, and for the flags both directions simply toggle. The FPS
 * flag takes effect at once through GameControl, so CancelSettings pushes the stored value back.
 * ApplySettings copies every field into GameData, saves, then refreshes the GIF controls and FPS
 * display. OnEnable must run first to fetch Rewired player 0 and enable its "Menu" maps.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

public class OptionsGameplay : MonoBehaviour {

	// References
	public GameObject bloodModeButton;
	public GameObject screenShakeButton;
	public GameObject pixelatedDeathsButton;
	public GameObject deathEffectSlowMotionButton;
	public GameObject disappearingRagdollsButton;
	public GameObject levelIntroButton;
	public GameObject gifCaptureButton;
	public GameObject updateControlsUIButton;
	public GameObject fpsButton;
	public Text bloodModeText;
	public Text screenShakeText;
	public Text pixelatedDeathsText;
	public Text deathEffectSlowMotionText;
	public Text disappearingRagdollsText;
	public Text levelIntroText;
	public Text gifCaptureText;
	public Text updateControlsUIText;
	public Text fpsText;

	/// <summary>
	/// Edited copies of the GameData settings; they reach GameData only in ApplySettings.
	/// </summary>
	private bool bloodMode;
	/// <summary>
	/// Holds one of 20 values: 0 to 0.9 in steps of 0.1, then 1 to 10 in whole steps.
	/// </summary>
	private float screenShake;
	private bool pixelatedDeaths;
	private bool deathEffectSlowMotion;
	private bool disappearingRagdolls;
	private bool levelIntro;
	private bool gifCapture;
	private bool gamepadControlsUI;
	private bool fps;

	private Rewired.Player rewiredPlayer;






	void OnEnable () {

		// Copies start from GameData each time the panel opens, so edits from an earlier cancelled
		// visit are dropped.
		bloodMode = GameData.bloodMode;
		screenShake = GameData.screenShake;
		pixelatedDeaths = GameData.pixelatedDeaths;
		deathEffectSlowMotion = GameData.deathEffectSlowMotion;
		disappearingRagdolls = GameData.disappearingRagdolls;
		levelIntro = GameData.levelIntro;
		gifCapture = GameData.gifCapture;
		gamepadControlsUI = GameData.gamepadControlsUI;
		fps = GameData.fps;
		UpdateBloodModeText ();
		UpdateScreenShakeText ();
		UpdatePixelatedDeathsText ();
		UpdateDeathEffectSlowMotionText ();
		UpdateDisappearingRagdollsText ();
		UpdateLevelIntroText ();
		UpdateGIFCaptureText ();
		UpdateControlsUIText ();
		UpdateFPSText ();
		// Update reads rewiredPlayer every frame, so this assignment must happen before the first
		// Update.
		rewiredPlayer = Rewired.ReInput.players.GetPlayer (0);
		UpdateMenuControls (true);
	}

	void Update () {
		// Every flag toggles on either direction; only screen shake goes up on Right and down on
		// Left.
		if (rewiredPlayer.GetButtonDown ("Right")) {
			if (EventSystem.current.currentSelectedGameObject == bloodModeButton) {
				UpdateBloodMode ();
			} else if (EventSystem.current.currentSelectedGameObject == screenShakeButton) {
				IncreaseScreenShake ();
			} else if (EventSystem.current.currentSelectedGameObject == pixelatedDeathsButton) {
				UpdatePixelatedDeaths ();
			} else if (EventSystem.current.currentSelectedGameObject == deathEffectSlowMotionButton) {
				UpdateDeathEffectSlowMotion ();
			} else if (EventSystem.current.currentSelectedGameObject == disappearingRagdollsButton) {
				UpdateDisappearingRagdolls ();
			} else if (EventSystem.current.currentSelectedGameObject == levelIntroButton) {
				UpdateLevelIntro ();
			} else if (EventSystem.current.currentSelectedGameObject == gifCaptureButton) {
				UpdateGIFCapture ();
			} else if (EventSystem.current.currentSelectedGameObject == updateControlsUIButton) {
				UpdateControlsUI ();
			} else if (EventSystem.current.currentSelectedGameObject == fpsButton) {
				UpdateFPS ();
			}
		} else if (rewiredPlayer.GetButtonDown ("Left")) {
			if (EventSystem.current.currentSelectedGameObject == bloodModeButton) {
				UpdateBloodMode ();
			} else if (EventSystem.current.currentSelectedGameObject == screenShakeButton) {
				DecreaseScreenShake ();
			} else if (EventSystem.current.currentSelectedGameObject == pixelatedDeathsButton) {
				UpdatePixelatedDeaths ();
			} else if (EventSystem.current.currentSelectedGameObject == deathEffectSlowMotionButton) {
				UpdateDeathEffectSlowMotion ();
			} else if (EventSystem.current.currentSelectedGameObject == disappearingRagdollsButton) {
				UpdateDisappearingRagdolls ();
			} else if (EventSystem.current.currentSelectedGameObject == levelIntroButton) {
				UpdateLevelIntro ();
			} else if (EventSystem.current.currentSelectedGameObject == gifCaptureButton) {
				UpdateGIFCapture ();
			} else if (EventSystem.current.currentSelectedGameObject == updateControlsUIButton) {
				UpdateControlsUI ();
			} else if (EventSystem.current.currentSelectedGameObject == fpsButton) {
				UpdateFPS ();
			}
		}
	}

	public void UpdateBloodMode () {
		bloodMode = !bloodMode;
		UpdateBloodModeText ();
	}

	public void IncreaseScreenShake () {
		// Each branch matches the current value exactly against a ladder literal, so only values
		// from this same ladder are recognized. From 0.9 the next step is 1, because above 100%
		// the ladder moves in whole steps.
		if (screenShake == 0) {
			screenShake = 0.1f;
		} else if (screenShake == 0.1f) {
			screenShake = 0.2f;
		} else if (screenShake == 0.2f) {
			screenShake = 0.3f;
		} else if (screenShake == 0.3f) {
			screenShake = 0.4f;
		} else if (screenShake == 0.4f) {
			screenShake = 0.5f;
		} else if (screenShake == 0.5f) {
			screenShake = 0.6f;
		} else if (screenShake == 0.6f) {
			screenShake = 0.7f;
		} else if (screenShake == 0.7f) {
			screenShake = 0.8f;
		} else if (screenShake == 0.8f) {
			screenShake = 0.9f;
		} else if (screenShake == 0.9f) {
			screenShake = 1;
		} else if (screenShake == 1) {
			screenShake = 2;
		} else if (screenShake == 2) {
			screenShake = 3;
		} else if (screenShake == 3) {
			screenShake = 4;
		} else if (screenShake == 4) {
			screenShake = 5;
		} else if (screenShake == 5) {
			screenShake = 6;
		} else if (screenShake == 6) {
			screenShake = 7;
		} else if (screenShake == 7) {
			screenShake = 8;
		} else if (screenShake == 8) {
			screenShake = 9;
		} else if (screenShake == 9) {
			screenShake = 10;
		} else if (screenShake == 10) {
			// At the top, 10 wraps to 0 instead of clamping.
			screenShake = 0;
		} else {
			// Any value not on the ladder is reset to 1, shown as "100%", and an error is logged.
			screenShake = 1;
			Debug.LogError ("Screen shake strength not found - FIX IMMEDIATELY");
		}
		UpdateScreenShakeText ();
	}

	/// <summary>
	/// Mirrors IncreaseScreenShake step for step, so the two ladders must change together.
	/// </summary>
	public void DecreaseScreenShake () {
		if (screenShake == 0) {
			// Going down from 0 wraps to the maximum of 10.
			screenShake = 10;
		} else if (screenShake == 0.1f) {
			screenShake = 0;
		} else if (screenShake == 0.2f) {
			screenShake = 0.1f;
		} else if (screenShake == 0.3f) {
			screenShake = 0.2f;
		} else if (screenShake == 0.4f) {
			screenShake = 0.3f;
		} else if (screenShake == 0.5f) {
			screenShake = 0.4f;
		} else if (screenShake == 0.6f) {
			screenShake = 0.5f;
		} else if (screenShake == 0.7f) {
			screenShake = 0.6f;
		} else if (screenShake == 0.8f) {
			screenShake = 0.7f;
		} else if (screenShake == 0.9f) {
			screenShake = 0.8f;
		} else if (screenShake == 1) {
			// Below 1 the step shrinks back to 0.1, so 1 becomes 0.9.
			screenShake = 0.9f;
		} else if (screenShake == 2) {
			screenShake = 1;
		} else if (screenShake == 3) {
			screenShake = 2;
		} else if (screenShake == 4) {
			screenShake = 3;
		} else if (screenShake == 5) {
			screenShake = 4;
		} else if (screenShake == 6) {
			screenShake = 5;
		} else if (screenShake == 7) {
			screenShake = 6;
		} else if (screenShake == 8) {
			screenShake = 7;
		} else if (screenShake == 9) {
			screenShake = 8;
		} else if (screenShake == 10) {
			screenShake = 9;
		} else {
			screenShake = 1;
			Debug.LogError ("Screen shake strength not found - FIX IMMEDIATELY");
		}
		UpdateScreenShakeText ();
	}

	public void UpdatePixelatedDeaths () {
		pixelatedDeaths = !pixelatedDeaths;
		UpdatePixelatedDeathsText ();
	}

	public void UpdateDeathEffectSlowMotion () {
		deathEffectSlowMotion = !deathEffectSlowMotion;
		UpdateDeathEffectSlowMotionText ();
	}

	public void UpdateDisappearingRagdolls () {
		disappearingRagdolls = !disappearingRagdolls;
		UpdateDisappearingRagdollsText ();
	}

	public void UpdateLevelIntro () {
		levelIntro = !levelIntro;
		UpdateLevelIntroText ();
	}

	public void UpdateGIFCapture () {
		gifCapture = !gifCapture;
		UpdateGIFCaptureText ();
	}

	public void UpdateControlsUI () {
		gamepadControlsUI = !gamepadControlsUI;
		UpdateControlsUIText ();
	}

	public void UpdateFPS () {
		fps = !fps;
		// Applies the FPS flag to GameControl at once, before anything is saved; CancelSettings
		// depends on this to know what to undo.
		GameControl.instance.UpdateFPS (fps);
		UpdateFPSText ();
	}

	public void ApplySettings () {
		GameData.bloodMode = bloodMode;
		// The exact ladder value is stored, so the next visit's steps still match it.
		GameData.screenShake = screenShake;
		GameData.pixelatedDeaths = pixelatedDeaths;
		GameData.deathEffectSlowMotion = deathEffectSlowMotion;
		GameData.disappearingRagdolls = disappearingRagdolls;
		GameData.levelIntro = levelIntro;
		GameData.gifCapture = gifCapture;
		GameData.gamepadControlsUI = gamepadControlsUI;
		GameData.fps = fps;
		// Saving comes before the GIF refresh and FPS update, so those run with GameData already
		// holding the new values.
		GameData.SaveGameData ();
		// Apply GIF settings
		CameraController.instance.GetComponent<GifController> ().UpdateGIFControls ();
		// Apply FPS setting
		GameControl.instance.UpdateFPS (GameData.fps);
		UpdateMenuControls (false);
	}

	public void CancelSettings () {
		// Reset FPS setting
		GameControl.instance.UpdateFPS (GameData.fps);
		UpdateMenuControls (false);
	}
	

	// Text
	private void UpdateBloodModeText () {
		if (bloodMode) {
			bloodModeText.text = "BLOOD CUBES";
		} else {
			bloodModeText.text = "COLOR CUBES";
		}
	}

	/// <summary>
	/// Labels are the value times 100 as a percentage, e.g. 0.3 reads "30%" and 10 reads "1000%". A
	/// value off the ladder matches no branch and the label keeps its previous text.
	/// </summary>
	private void UpdateScreenShakeText () {
		if (screenShake == 0) {
			screenShakeText.text = "0%";
		} else if (screenShake == 0.1f) {
			screenShakeText.text = "10%";
		} else if (screenShake == 0.2f) {
			screenShakeText.text = "20%";
		} else if (screenShake == 0.3f) {
			screenShakeText.text = "30%";
		} else if (screenShake == 0.4f) {
			screenShakeText.text = "40%";
		} else if (screenShake == 0.5f) {
			screenShakeText.text = "50%";
		} else if (screenShake == 0.6f) {
			screenShakeText.text = "60%";
		} else if (screenShake == 0.7f) {
			screenShakeText.text = "70%";
		} else if (screenShake == 0.8f) {
			screenShakeText.text = "80%";
		} else if (screenShake == 0.9f) {
			screenShakeText.text = "90%";
		} else if (screenShake == 1) {
			screenShakeText.text = "100%";
		} else if (screenShake == 2) {
			screenShakeText.text = "200%";
		} else if (screenShake == 3) {
			screenShakeText.text = "300%";
		} else if (screenShake == 4) {
			screenShakeText.text = "400%";
		} else if (screenShake == 5) {
			screenShakeText.text = "500%";
		} else if (screenShake == 6) {
			screenShakeText.text = "600%";
		} else if (screenShake == 7) {
			screenShakeText.text = "700%";
		} else if (screenShake == 8) {
			screenShakeText.text = "800%";
		} else if (screenShake == 9) {
			screenShakeText.text = "900%";
		} else if (screenShake == 10) {
			screenShakeText.text = "1000%";
		}
	}

	private void UpdatePixelatedDeathsText () {
		if (pixelatedDeaths) {
			pixelatedDeathsText.text = "ON";
		} else {
			pixelatedDeathsText.text = "OFF";
		}
	}

	private void UpdateDeathEffectSlowMotionText () {
		if (deathEffectSlowMotion) {
			deathEffectSlowMotionText.text = "ON";
		} else {
			deathEffectSlowMotionText.text = "OFF";
		}
	}

	private void UpdateDisappearingRagdollsText () {
		if (disappearingRagdolls) {
			disappearingRagdollsText.text = "ON";
		} else {
			disappearingRagdollsText.text = "OFF";
		}
	}

	private void UpdateLevelIntroText () {
		if (levelIntro) {
			levelIntroText.text = "ON";
		} else {
			levelIntroText.text = "OFF";
		}
	}

	private void UpdateGIFCaptureText () {
		if (gifCapture) {
			gifCaptureText.text = "ON";
		} else {
			gifCaptureText.text = "OFF";
		}
	}

	private void UpdateControlsUIText () {
		if (gamepadControlsUI) {
			updateControlsUIText.text = "GAMEPAD";
		} else {
			updateControlsUIText.text = "KEYBOARD";
		}
	}

	private void UpdateFPSText () {
		if (fps) {
			fpsText.text = "ON";
		} else {
			fpsText.text = "OFF";
		}
	}

	private void UpdateMenuControls (bool activate) {
		// Enables or disables player 0's Rewired maps in the "Menu" category.
		rewiredPlayer.controllers.maps.SetMapsEnabled (activate, "Menu");
	}
}
