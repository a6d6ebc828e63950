/*
 * Shows one saved custom level as a button in the levels list and passes clicks back to the list.
 * The list fills in the display name and file name when it creates the button.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class LevelEditorLevelsData : MonoBehaviour 
{
	[SerializeField]
	private LevelEditorLevelsMenu levelsMenu = null;
	[SerializeField]
	private Text levelText = null;
	[HideInInspector]
	public string levelName;
	[HideInInspector]
	public string fileName;
	// ----------
	public void SetCustomLevelData (string newLevelName, string newFileName)
	{
		// The display name goes on the button; the file name, without extension, is what the list
		// uses to find the file.
		levelText.text = newLevelName;
		levelName = newLevelName;
		fileName = newFileName;
	}
	// ----------
	public void LevelClicked ()
	{
		// The first mode flag that is set wins, in the order load, upload, delete; deleting needs
		// only the file name.
		if (levelsMenu.isLoadMenu)
			levelsMenu.LoadLevel (levelName, fileName);
		else if (levelsMenu.isUploadMenu)
			levelsMenu.UploadLevel (levelName, fileName);
		else if (levelsMenu.isDeleteMenu)
			levelsMenu.DeleteLevel (fileName);
		else		
			Debug.LogError ("This code should not be reached");		
	}
	// ----------
}
