/*
 * Runs the start of a level, either as a short intro that shows the level's image or straight into
 * play. Both paths chain delayed calls through Invoke on this component and on LevelControl, then
 * end in LevelControl.StartLevel. In the intro path, audio plays at 0.3 s, the image appears at
 * 1.5 s, and the level starts at about 4.0 s. Without the intro, the level starts at 1.25 s.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LevelIntro : MonoBehaviour 
{
	public AudioSource audioComp;
	public GameObject background;
	public GameObject text;
	public Sprite defaultLevelImage;
	// ----------
	public void InitializeLevelIntro ()
	{
		// Cancels any call to itself that is still pending, so a scheduled call cannot run the
		// intro a second time.
		CancelInvoke ("InitializeLevelIntro");
		LevelControl.instance.RestartMusic ();
		if (GameData.levelIntro)
		{
			FadeControl.instance.Transparent ();
			background.SetActive (true);
			text.SetActive (false);
			// The image goes on the Image of the text object, which stays hidden until
			// ShowLevelName.
			if (LevelDesignController.instance.levelImage)
			{
				text.GetComponent<Image> ().sprite = LevelDesignController.instance.levelImage;
			}
			else
			{
				text.GetComponent <Image> ().sprite = defaultLevelImage;
				Debug.LogError ("No level image assigned to " + SceneManager.GetActiveScene().name);
			}
			Invoke ("PlayAudio", 0.3f);
			Invoke ("ShowLevelName", 1.5f);
		}
		else
		{
			FadeControl.instance.FadeIn ();
			background.SetActive (false);
			text.SetActive (false);
			LevelControl.instance.Invoke ("FadeMusicIn", 0.25f);
			CameraController.instance.ActivateDynamicCamera ();
			CameraController.instance.UpdateCameraType (GameData.CameraType.level, null);
			ScoreController.instance.HideStats ();
			// The stats are reset at 1 s, and LevelControl.StartLevel runs 0.25 s later, at 1.25
			// s.
			Invoke ("StartLevelWithoutIntro", 1f);
		}
	}
	// ----------
	// ----------
	public void RestartLevelSurvivalMode ()
	{
		CancelInvoke ("InitializeLevelIntro");
		LevelControl.instance.RestartMusic ();
		FadeControl.instance.FadeIn ();
		LevelControl.instance.Invoke ("FadeMusicIn", 0.25f);
		CameraController.instance.ActivateDynamicCamera ();
		CameraController.instance.UpdateCameraType (GameData.CameraType.level, null);
		ScoreController.instance.ResetStats ();
		// Skips the intro and the hidden-stats step, and reaches LevelControl.StartLevel at 1.25
		// s, the same time as the path without the intro.
		LevelControl.instance.Invoke ("StartLevel", 1.25f);
	}
	// ----------
	// ----------
	private void ShowLevelName ()
	{
		CancelInvoke ("ShowLevelName");
		CameraController.instance.DeactivateDynamicCamera ();
		CameraController.instance.UpdateCameraType (GameData.CameraType.level, null);
		background.SetActive (false);
		text.SetActive (true);
		// Measured from ShowLevelName at 1.5 s: the sound plays again at 2.3 s, the music fades in
		// at 2.7 s, and StartLevel runs at 3.5 s.
		Invoke ("PlayAudio", 0.8f);
		LevelControl.instance.Invoke ("FadeMusicIn", 1.2f);
		Invoke ("StartLevel", 2f);
		ScoreController.instance.ResetStats ();
	}
	// ----------
	private void StartLevel ()
	{
		CancelInvoke ("StartLevel");
		background.SetActive (false);
		text.SetActive (false);
		CameraController.instance.ActivateDynamicCamera ();
		// Measured from 3.5 s, the level itself starts at 4.0 s.
		LevelControl.instance.Invoke ("StartLevel", 0.5f);
	}
	// ----------
	private void StartLevelWithoutIntro ()
	{
		CancelInvoke ("StartLevelWithoutIntro");
		ScoreController.instance.ResetStats ();
		LevelControl.instance.Invoke ("StartLevel", 0.25f);
	}
	// ----------
	// ----------
	private void PlayAudio ()
	{
		CancelInvoke ("PlayAudio");
		audioComp.Stop ();
		audioComp.Play ();
	}
	// ----------
	private void OnDestroy ()
	{
		// Cancels only the calls queued on this component; calls already queued on LevelControl
		// still run.
		CancelInvoke ();
	}
	// ----------
}
