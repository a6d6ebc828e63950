using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Plays a timed intro: fade in at 0.5s, fade out at 2.5s, then load the main menu at 3.7s, 1.2s
/// after the fade out begins.
/// </summary>
public class GameIntro : MonoBehaviour {

	void Start () {
		// Start the fade in/out and switch to the main menu
		Invoke ("StartFadeIn", 0.5f);
		// Invoke delays run on scaled time, so these timings hold only because timeScale is reset
		// to 1 below.
		Invoke ("StartFadeOut", 2.5f);
		Invoke ("LoadMainMenu", 3.7f);

		// Set the timescale to normal
		Time.timeScale = 1;

		// If the mouse is visible, then make it disappear for the intro
		if (GameData.mousePlatform == true) {
			Cursor.visible = false;
		}

		// Make sure the screen is opaque
		FadeControl.instance.Opaque (); 

	}

	void StartFadeIn () {
		CancelInvoke ("StartFadeIn");
		FadeControl.instance.FadeIn ();
	}
	void StartFadeOut () {
		CancelInvoke ("StartFadeOut");
		FadeControl.instance.FadeOut ();
	}
	void LoadMainMenu () {
		// Cancel all pending invokes, make screen opaque, and switch to the main menu scene
		CancelInvoke ();
		FadeControl.instance.Opaque ();
		SceneManager.LoadScene ("Main");
	}

	/// <summary>
	/// Stops pending fades or a scene load from firing after this object is gone.
	/// </summary>
	void OnDestroy () {
		// Cancel all pending invokes
		CancelInvoke ();
	}
}
