/*
 * Edits music volume, effects volume and language on working copies loaded from GameData when the
 * panel is enabled. Nothing is stored until ApplySettings copies the copies back and saves. Volume
 * changes are heard at once through the main menu's audio snapshots, while the language switches
 * only on apply. CancelSettings sets the snapshots back to the stored GameData volumes. OnEnable
 * must run before Update because it fetches Rewired player 0 and enables its "Menu" maps;
 * ApplySettings and CancelSettings both disable them again.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

public class OptionsAudioLanguage : MonoBehaviour {

	// References
	public GameObject musicVolumeButton;
	public GameObject sfxVolumeButton;
	public GameObject languagebutton;
	public Text musicVolumeText;
	public Text sfxVolumeText;
	public Text languageText;
	public GameObject warningText;

	/// <summary>
	/// Volumes are steps from 0 to 10, and each step reads the snapshot at the same index, so both
	/// snapshot arrays need at least 11 entries.
	/// </summary>
	private int musicVolume;
	private int sfxVolume;
	/// <summary>
	/// Language index from 0 to 7, in the order English, Dutch, Spanish, French, Italian, German,
	/// Russian, Korean. OnEnable, ApplySettings and UpdateLanguageText all rely on this same order.
	/// </summary>
	private int language;

	private Rewired.Player rewiredPlayer;






	void OnEnable () {

		musicVolume = GameData.musicVolume;
		sfxVolume = GameData.sfxVolume;
		// An enum value with no case here leaves language unchanged, which is 0 on a first enable.
		switch (GameData.language) {
			case GameData.Languages.English:
				language = 0;
				break;
			case GameData.Languages.Dutch:
				language = 1;
				break;
			case GameData.Languages.Spanish:
				language = 2;
				break;
			case GameData.Languages.French:
				language = 3;
				break;
			case GameData.Languages.Italian:
				language = 4;
				break;
			case GameData.Languages.German:
				language = 5;
				break;
			case GameData.Languages.Russian:
				language = 6;
				break;
			case GameData.Languages.Korean:
				language = 7;
				break;
		}
		UpdateLanguageText ();
		UpdateMusicVolumeText ();
		UpdateSFXVolumeText ();
		// The warning object is optional; it is shown only while a level or the level editor has a
		// live instance.
		if (warningText) {
			if (LevelControl.instance || LevelEditorControl.instance) {
				warningText.SetActive (true);
			} else {
				warningText.SetActive (false);
			}
		}
		rewiredPlayer = Rewired.ReInput.players.GetPlayer (0);
		UpdateMenuControls (true);
	}

	void Update () {
		// Right and Left act only on the button the UI currently has selected, so that selection
		// decides which setting changes.
		if (rewiredPlayer.GetButtonDown ("Right")) {
			if (EventSystem.current.currentSelectedGameObject == musicVolumeButton) {
				IncreaseMusicVolume ();
			} else if (EventSystem.current.currentSelectedGameObject == sfxVolumeButton) {
				IncreaseSFXVolume ();
			} else if (EventSystem.current.currentSelectedGameObject == languagebutton) {
				IncreaseLanguage ();
			}
		} else if (rewiredPlayer.GetButtonDown ("Left")) {
			if (EventSystem.current.currentSelectedGameObject == musicVolumeButton) {
				DecreaseMusicVolume ();
			} else if (EventSystem.current.currentSelectedGameObject == sfxVolumeButton) {
				DecreaseSFXVolume ();
			} else if (EventSystem.current.currentSelectedGameObject == languagebutton) {
				DecreaseLanguage ();
			}
		}
	}


	public void IncreaseMusicVolume () {
		musicVolume++;
		// Volume clamps at 10 instead of wrapping, unlike the language, which cycles.
		if (musicVolume > 10) {
			musicVolume = 10;
		}
		// Without a main menu instance, only the number changes and no snapshot is played.
		if (MainMenuControl.instance) {
			MainMenuControl.instance.musicAudioSnapshots [musicVolume].TransitionTo (0.1f);
		}
		UpdateMusicVolumeText ();
	}

	public void IncreaseSFXVolume () {
		sfxVolume++;
		if (sfxVolume > 10) {
			sfxVolume = 10;
		}
		if (MainMenuControl.instance) {
			MainMenuControl.instance.sfxAudioSnapshots [sfxVolume].TransitionTo (0.1f);
		}
		UpdateSFXVolumeText ();
	}

	public void IncreaseLanguage () {
		language++;
		// Past Korean the index wraps back to English, e.g. 7 + 1 = 8 becomes 0.
		if (language > 7) {
			language = 0;
		}
		UpdateLanguageText ();
	}

	public void DecreaseMusicVolume () {
		musicVolume--;
		if (musicVolume < 0) {
			musicVolume = 0;
		}
		if (MainMenuControl.instance) {
			MainMenuControl.instance.musicAudioSnapshots [musicVolume].TransitionTo (0.1f);
		}
		UpdateMusicVolumeText ();
	}

	public void DecreaseSFXVolume () {
		sfxVolume--;
		if (sfxVolume < 0) {
			sfxVolume = 0;
		}
		if (MainMenuControl.instance) {
			MainMenuControl.instance.sfxAudioSnapshots [sfxVolume].TransitionTo (0.1f);
		}
		UpdateSFXVolumeText ();
	}

	public void DecreaseLanguage () {
		language--;
		if (language < 0) {
			// Below English the index wraps to Korean, e.g. 0 - 1 = -1 becomes 7.
			language = 7;
		}
		UpdateLanguageText ();
	}

	public void ApplySettings () {
		GameData.musicVolume = musicVolume;
		GameData.sfxVolume = sfxVolume;
		switch (language) {
			case 0:
				GameData.language = GameData.Languages.English;
				break;
			case 1:
				GameData.language = GameData.Languages.Dutch;
				break;
			case 2:
				GameData.language = GameData.Languages.Spanish;
				break;
			case 3:
				GameData.language = GameData.Languages.French;
				break;
			case 4:
				GameData.language = GameData.Languages.Italian;
				break;
			case 5:
				GameData.language = GameData.Languages.German;
				break;
			case 6:
				GameData.language = GameData.Languages.Russian;
				break;
			case 7:
				GameData.language = GameData.Languages.Korean;
				break;
		}
		// By this point GameData holds the edited values, so the snapshot calls and the I2
		// language read the saved choice. The I2 language name is the enum member name, such as
		// "Korean".
		GameData.SaveGameData ();
		// Apply audio
		if (MainMenuControl.instance) {
			MainMenuControl.instance.musicAudioSnapshots [GameData.musicVolume].TransitionTo (0.1f);
		}
		if (MainMenuControl.instance) {
			MainMenuControl.instance.sfxAudioSnapshots [GameData.sfxVolume].TransitionTo (0.1f);
		}
		// Change language
		I2.Loc.LocalizationManager.CurrentLanguage = GameData.language.ToString ();
		UpdateMenuControls (false);
	}

	public void CancelSettings () {
		// Cancel audio changes
		if (MainMenuControl.instance) {
			// Sets any volume heard while editing back to the stored GameData level. The working
			// copies are reloaded on the next OnEnable.
			MainMenuControl.instance.musicAudioSnapshots [GameData.musicVolume].TransitionTo (0.1f);
		}
		if (MainMenuControl.instance) {
			MainMenuControl.instance.sfxAudioSnapshots [GameData.sfxVolume].TransitionTo (0.1f);
		}
		UpdateMenuControls (false);
	}
	

	// Text
	private void UpdateMusicVolumeText () {
		// Shows the step as a percentage, e.g. step 7 becomes "70%".
		musicVolumeText.text = (musicVolume * 10).ToString () + "%";
	}

	private void UpdateSFXVolumeText () {
		sfxVolumeText.text = (sfxVolume * 10).ToString () + "%";
	}

	private void UpdateLanguageText () {
		switch (language) {
			case 0:
				languageText.text = "ENGLISH";
				break;
			case 1:
				languageText.text = "NEDERLANDS";
				break;
			case 2:
				languageText.text = "ESPAÑOL";
				break;
			case 3:
				languageText.text = "FRANÇAIS";
				break;
			case 4:
				languageText.text = "ITALIANO";
				break;
			case 5:
				languageText.text = "DEUTSCHE";
				break;
			case 6:
				languageText.text = "РУССКИЙ";
				break;
			case 7:
				languageText.text = "한국어";
				break;
		}
	}

	private void UpdateMenuControls (bool activate) {
		// Enables or disables player 0's Rewired maps in the "Menu" category.
		rewiredPlayer.controllers.maps.SetMapsEnabled (activate, "Menu");
	}
}
