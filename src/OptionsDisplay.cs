/*
 * Edits a resolution index and a fullscreen flag on copies taken from GameData on enable. Left and
 * Right change whichever of the two buttons is selected. ApplySettings does not touch the screen;
 * it hands both values to the confirm menu, whose OnEnable applies them. Those values must
 * therefore be set before that menu becomes active.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

public class OptionsDisplay : MonoBehaviour {

	// References
	public GameObject resolutionButton;
	public GameObject windowModeButton;
	public Text resolutionText;
	public Text windowModeText;
	public OptionsDisplayConfirm confirmMenu;
	
	private int resolution;
	/// <summary>
	/// True means fullscreen, as loaded from GameData.fullscreen.
	/// </summary>
	private bool windowMode;

	private Rewired.Player rewiredPlayer;






	void OnEnable () {

		resolution = GameData.resolution;
		windowMode = GameData.fullscreen;
		UpdateResolutionText ();
		UpdateWindowModeText ();
		rewiredPlayer = Rewired.ReInput.players.GetPlayer (0);
		UpdateMenuControls (true);
	}

	void Update () {
		if (rewiredPlayer.GetButtonDown ("Right")) {
			if (EventSystem.current.currentSelectedGameObject == resolutionButton) {
				IncreaseResolution ();
			} else if (EventSystem.current.currentSelectedGameObject == windowModeButton) {
				// Window mode has only two states, so Left and Right both just flip it.
				UpdateWindowMode ();
			}
		} else if (rewiredPlayer.GetButtonDown ("Left")) {
			if (EventSystem.current.currentSelectedGameObject == resolutionButton) {
				DecreaseResolution ();
			} else if (EventSystem.current.currentSelectedGameObject == windowModeButton) {
				UpdateWindowMode ();
			}
		}
	}

	public void IncreaseResolution () {
		resolution++;
		// Cycles through 14 entries, 0 to 13, so 13 + 1 wraps to 0; DecreaseResolution likewise
		// wraps -1 to 13.
		if (resolution > 13) {
			resolution = 0;
		}
		UpdateResolutionText ();
	}

	public void DecreaseResolution () {
		resolution--;
		if (resolution < 0) {
			resolution = 13;
		}
		UpdateResolutionText ();
	}

	public void UpdateWindowMode () {
		windowMode = !windowMode;
		UpdateWindowModeText ();
	}

	public void ApplySettings () {
		confirmMenu.resolution = resolution;
		confirmMenu.windowMode = windowMode;
		UpdateMenuControls (false);
	}

	/// <summary>
	/// Nothing has reached the screen yet, so cancelling only releases the menu controls.
	/// </summary>
	public void CancelSettings () {
		UpdateMenuControls (false);
	}
	

	// Text
	private void UpdateResolutionText () {
		switch (resolution) {
		case 0:
			resolutionText.text = "1024 x 768";
			break;
		case 1:
			resolutionText.text = "1152 x 864";
			break;
		case 2:
			resolutionText.text = "1280 x 720";
			break;
		case 3:
			resolutionText.text = "1280 x 800";
			break;
		case 4:
			resolutionText.text = "1280 x 960";
			break;
		case 5:
			resolutionText.text = "1280 x 1024";
			break;
		case 6:
			resolutionText.text = "1360 x 768";
			break;
		case 7:
			resolutionText.text = "1366 x 768";
			break;
		case 8:
			resolutionText.text = "1440 x 900";
			break;
		case 9:
			resolutionText.text = "1680 x 1050";
			break;
		case 10:
			resolutionText.text = "1920 x 1080";
			break;
		case 11:
			resolutionText.text = "1920 x 1200";
			break;
		case 12:
			resolutionText.text = "2560 x 1440";
			break;
		case 13:
			// The last entry shows the screen's current resolution as Unity reports it, not a
			// fixed size.
			resolutionText.text = Screen.currentResolution.width.ToString () + " x " + Screen.currentResolution.height.ToString ();
			break;
		}
	}

	private void UpdateWindowModeText () {
		if (windowMode) {
			windowModeText.text = "FULLSCREEN";
		} else {
			windowModeText.text = "WINDOWED";
		}
	}

	private void UpdateMenuControls (bool activate) {
		// Enables or disables player 0's Rewired maps in the "Menu" category.
		rewiredPlayer.controllers.maps.SetMapsEnabled (activate, "Menu");
	}
}
