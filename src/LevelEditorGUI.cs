/*
 * Drives every menu panel of the level editor's in-game UI and hands control back and forth with
 * the LevelEditorControl singleton. Each Open method first calls HideAllMenus, which also hides
 * the two on-screen information panels, and then turns on exactly one panel, so only one panel is
 * visible at a time. The methods that return to editing or play turn the information panels back
 * on and hide the cursor on mouse platforms. The main menu reads the editor's object counts and
 * spawn flags each time it opens, and uses them to decide which buttons work. Leaving the editor
 * fades out, then saves game data and loads the main menu two seconds later.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class LevelEditorGUI : MonoBehaviour 
{
	/// <summary>
	/// Information panels shown while editing; every menu hides them and only CloseMainMenu,
	/// StopPlaying and Start show them again.
	/// </summary>
	[SerializeField]
	[Header ("Game GUI")]
	private GameObject controlInformation = null;
	[SerializeField]
	private GameObject objectInformation = null;
	[SerializeField]
	[Header ("Main Menus")]
	private GameObject mainMenu = null;
	[SerializeField]
	private GameObject exitMenu = null;
	[Header ("Edit Level Menus")]
	[SerializeField]
	private GameObject editLevelMenu = null;
	[SerializeField]
	private GameObject coreMenu = null;
	[SerializeField]
	private GameObject props1Menu = null;
	[SerializeField]
	private GameObject props2Menu = null;
	[SerializeField]
	private GameObject props3Menu = null;
	[SerializeField]
	private GameObject trapsMenu = null;
	[SerializeField]
	private GameObject weaponsMenu = null;
	[SerializeField]
	[Header ("Save Menus")]
	private GameObject saveMenu = null;
	[SerializeField]
	private GameObject overwriteFileSaveMenu = null;
	[SerializeField]
	[Header ("Upload Menus")]
	private GameObject uploadLevelMenu = null;
	[SerializeField]
	private GameObject uploadCompleteMenu = null;
	[SerializeField]
	[Header ("Options Menus")]
	private GameObject optionsMenu = null;
	[SerializeField]
	private GameObject gameplayMenu = null;
	[SerializeField]
	private GameObject postProcessingEffectsMenu = null;
	[SerializeField]
	private GameObject audioLanguageMenu = null;
	[SerializeField]
	[Header ("Stats")]
	private Text spawnsText = null;
	[SerializeField]
	private Text propsText = null;
	[SerializeField]
	private Text trapsText = null;
	[SerializeField]
	private Text weaponsText = null;
	[Header ("Text")]
	[SerializeField]
	private GameObject oneSpawnNeeded = null;
	[SerializeField]
	private GameObject fourSpawnsNeeded = null;
	[SerializeField]
	[Header ("Buttons")]
	private Button playButton = null;
	[SerializeField]
	private GameObject stopPlayingButton = null;
	[SerializeField]
	private Button saveButton = null;
	[SerializeField]
	private Button uploadLevelButton = null;
	/// <summary>
	/// Set true only by OpenSaveMenuForUpload, and false by Start and OpenSaveMenu, so other
	/// components can tell which button opened the shared save menu.
	/// </summary>
	[HideInInspector]
	public bool uploadLevelSave;
	// ----------
	void Start () 
	{
		uploadLevelSave = false;
		// HideAllMenus also hides the information panels, so they are turned back on right after.
		HideAllMenus ();
		stopPlayingButton.SetActive (false);
		controlInformation.SetActive (true);
		objectInformation.SetActive (true);
	}
	// ----------
	public void OpenMainMenu ()
	{
		HideAllMenus ();
		controlInformation.SetActive (false);
		objectInformation.SetActive (false);
		mainMenu.SetActive (true);
		if (GameData.mousePlatform)
			Cursor.visible = true;
		// Counts are copied from the editor each time the menu opens, so they are current even
		// though nothing else updates them.
		spawnsText.text = LevelEditorControl.instance.numberOfSpawns.ToString ();
		propsText.text = LevelEditorControl.instance.numberOfProps.ToString ();
		trapsText.text = LevelEditorControl.instance.numberOfTraps.ToString ();
		weaponsText.text = LevelEditorControl.instance.numberOfWeapons.ToString ();
		oneSpawnNeeded.SetActive (!LevelEditorControl.instance.oneSpawnPositionCreated);
		fourSpawnsNeeded.SetActive (!LevelEditorControl.instance.fourSpawnPositionsCreated);
		// Playing needs one spawn, while saving and uploading need four. For example, with two
		// spawns Play is enabled, Save and Upload are disabled, and the four-spawns message is
		// shown.
		playButton.interactable = LevelEditorControl.instance.oneSpawnPositionCreated;
		saveButton.interactable = LevelEditorControl.instance.fourSpawnPositionsCreated;
		uploadLevelButton.interactable = LevelEditorControl.instance.fourSpawnPositionsCreated;
		// During a test play all three buttons are disabled whatever the spawn counts, and only
		// the stop button is offered.
		if (LevelEditorControl.instance.isTesting)
		{
			playButton.interactable = false;
			saveButton.interactable = false;
			uploadLevelButton.interactable = false;
			stopPlayingButton.SetActive (true);
		}
		else
		{
			stopPlayingButton.SetActive (false);
		}
	}
	// ----------
	public void CloseMainMenu ()
	{
		HideAllMenus ();
		controlInformation.SetActive (true);
		objectInformation.SetActive (true);
		if (GameData.mousePlatform)
			Cursor.visible = false;
		// Hands input back to the editor after the menu UI has been hidden.
		LevelEditorControl.instance.MenuContinue ();
	}
	// ----------
	// ----------
	public void OpenExitMenu ()
	{
		HideAllMenus ();
		exitMenu.SetActive (true);
	}
	// ----------
	public void ExitLevelEditor ()
	{
		if (GameData.mousePlatform)
			Cursor.visible = false;
		// Invoke runs on scaled time, so if the game were paused with timeScale 0 the delayed
		// LoadMainMenu would never fire.
		Time.timeScale = 1;
		// Turning off the event system blocks further UI clicks while the fade and the two-second
		// wait run.
		if (EventSystem.current != null)
			EventSystem.current.gameObject.SetActive (false);
		FadeControl.instance.FadeOut ();
		LevelEditorControl.instance.FadeMusicOut ();
		Invoke ("LoadMainMenu", 2f);
	}
	// ----------
	// ----------
	public void OpenSaveMenu ()
	{
		LevelEditorControl.instance.ResetCursorPosRot ();
		uploadLevelSave = false;
		HideAllMenus ();
		saveMenu.SetActive (true);
	}
	// ----------
	public void OpenSaveMenuForUpload ()
	{
		// Without Steam the upload button does nothing and the current menu stays open.
		if (!SteamManager.Initialized)
			return;
		// Uses the same save panel as OpenSaveMenu; only the uploadLevelSave flag differs.
		LevelEditorControl.instance.ResetCursorPosRot ();
		uploadLevelSave = true;
		HideAllMenus ();
		saveMenu.SetActive (true);
	}
	// ----------
	public void OpenOverwriteFileMenu ()
	{
		HideAllMenus ();
		overwriteFileSaveMenu.SetActive (true);
	}
	// ----------
	public void LoadUploadMenu ()
	{
		LevelEditorControl.instance.ResetCursorPosRot ();
		// Hides the editor's placement cursor while the upload form is open; ExitUploadMenu and
		// the upload-complete paths turn it back on.
		LevelEditorControl.instance.UpdateCursorVisibility (false);
		HideAllMenus ();
		uploadLevelMenu.SetActive (true);
	}
	// ----------
	public void UpdateUploadInfoText (string newText)
	{
		// GetComponent finds the component even when the upload menu object is inactive.
		uploadLevelMenu.GetComponent <LevelEditorUpload> ().UpdateInfoBox (newText);
	}
	// ----------
	public void ExitUploadMenu ()
	{
		LevelEditorControl.instance.UpdateCursorVisibility (true);
		HideAllMenus ();
		// OpenMainMenu calls HideAllMenus again and refreshes the stats and buttons.
		OpenMainMenu ();
	}
	// ----------
	public void UploadComplete ()
	{
		LevelEditorControl.instance.UpdateCursorVisibility (true);
		HideAllMenus ();
		OpenMainMenu ();
	}
	// ----------
	public void LoadUploadCompleteMenu (string uploadCompleteText)
	{
		LevelEditorControl.instance.UpdateCursorVisibility (true);
		HideAllMenus ();
		uploadCompleteMenu.SetActive (true);
		uploadCompleteMenu.GetComponent<LevelEditorUploadComplete> ().UpdateText (uploadCompleteText);
	}
	// ----------
	public void LoadUploadCompleteMenu (string uploadCompleteText, bool uploadError)
	{
		// On a failed upload, the upload component's working directory is removed before the
		// result text is shown; apart from that, this matches the one-argument overload.
		if (uploadError)
			uploadLevelMenu.GetComponent<LevelEditorUpload> ().DeleteCurrentDirectory ();
		LevelEditorControl.instance.UpdateCursorVisibility (true);
		HideAllMenus ();
		uploadCompleteMenu.SetActive (true);
		uploadCompleteMenu.GetComponent<LevelEditorUploadComplete> ().UpdateText (uploadCompleteText);
	}
	// ----------
	// ----------
	public void OpenEditLevelMenu ()
	{
		HideAllMenus ();
		controlInformation.SetActive (false);
		objectInformation.SetActive (false);
		editLevelMenu.SetActive (true);
		// The information panels stay hidden while the edit menu or its category menus are open.
		if (GameData.mousePlatform)
			Cursor.visible = true;
	}
	// ----------
	public void CloseEditLevelMenu ()
	{
		HideAllMenus ();
		OpenMainMenu ();
	}
	// -----------
	public void OpenCoreMenu ()
	{
		// The category menus below each replace the edit menu in place; none of them shows the
		// cursor again, because OpenEditLevelMenu already did.
		HideAllMenus ();
		coreMenu.SetActive (true);
	}
	// ----------
	public void OpenProps1Menu ()
	{
		HideAllMenus ();
		props1Menu.SetActive (true);
	}
	// ----------
	public void OpenProps2Menu ()
	{
		HideAllMenus ();
		props2Menu.SetActive (true);
	}
	// ----------
	public void OpenProps3Menu ()
	{
		HideAllMenus ();
		props3Menu.SetActive (true);
	}
	// ----------
	public void OpenTrapsMenu ()
	{
		HideAllMenus ();
		trapsMenu.SetActive (true);
	}
	// ----------
	public void OpenWeaponsMenu ()
	{
		HideAllMenus ();
		weaponsMenu.SetActive (true);
	}
	// ----------
	public void SelectObject (string newObject)
	{
		// The editor receives the chosen object's name first; closing the menu then resumes
		// editing with that object selected.
		LevelEditorControl.instance.UpdateSelectedObject (newObject);
		CloseMainMenu ();
	}
	// ----------
	// ----------
	public void Play ()
	{
		if (GameData.mousePlatform)
			Cursor.visible = false;
		// The information panels stay hidden for the whole test play because HideAllMenus clears
		// them and Play does not turn them back on.
		HideAllMenus ();
		LevelEditorControl.instance.PlayLevel ();
	}
	// ----------
	public void StopPlaying ()
	{
		if (GameData.mousePlatform)
			Cursor.visible = false;
		HideAllMenus ();
		// The panels hidden by Play are restored before the editor leaves test mode.
		controlInformation.SetActive (true);
		objectInformation.SetActive (true);
		LevelEditorControl.instance.StopPlayingLevel ();
	}
	// ----------
	// ----------
	public void OpenOptionsMenu ()
	{
		HideAllMenus ();
		optionsMenu.SetActive (true);
	}
	// ----------
	public void CloseOptionsMenu ()
	{
		HideAllMenus ();
		// Returning from options rebuilds the main menu, so its counts and button states are
		// refreshed.
		OpenMainMenu ();
	}
	// ----------
	public void OpenGameplayOptionsMenu ()
	{
		HideAllMenus ();
		gameplayMenu.SetActive (true);
	}
	// ----------
	public void OpenPostProcessingEffectsMenu ()
	{
		HideAllMenus ();
		postProcessingEffectsMenu.SetActive (true);
	}
	// ----------
	public void OpenAudioLanguageMenu ()
	{
		HideAllMenus ();
		audioLanguageMenu.SetActive (true);
	}
	// ----------
	private void HideAllMenus ()
	{
		// Every Open method relies on this reset, so a new panel must be added here or it can stay
		// visible on top of the others.
		controlInformation.SetActive (false);
		objectInformation.SetActive (false);
		mainMenu.SetActive (false);
		exitMenu.SetActive (false);
		editLevelMenu.SetActive (false);
		coreMenu.SetActive (false);
		props1Menu.SetActive (false);
		props2Menu.SetActive (false);
		props3Menu.SetActive (false);
		trapsMenu.SetActive (false);
		weaponsMenu.SetActive (false);
		saveMenu.SetActive (false);
		overwriteFileSaveMenu.SetActive (false);
		uploadLevelMenu.SetActive (false);
		uploadCompleteMenu.SetActive (false);
		optionsMenu.SetActive (false);
		gameplayMenu.SetActive (false);
		postProcessingEffectsMenu.SetActive (false);
		audioLanguageMenu.SetActive (false);
	}
	// ----------
	private void LoadMainMenu ()
	{
		// Clears any other pending scheduled call, so the save and scene load run once.
		CancelInvoke ("LoadMainMenu");
		// Game data is saved before the editor switches scenes.
		GameData.SaveGameData ();
		LevelEditorControl.instance.LoadMainMenu ();
	}
	// ----------
}
