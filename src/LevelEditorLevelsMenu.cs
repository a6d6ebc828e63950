/*
 * Builds a scrollable list of saved custom levels and acts on the one the user picks, in one of
 * three modes set by public flags. On each enable it finds the levels folder, destroys the old
 * buttons, and makes one button from resultTemplate for each .xml file. It loads each file through
 * LevelEditorData to read the name shown on that button. Update moves the scrollbar so that the
 * selected button stays inside the visible window during keyboard or pad navigation.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections.Generic;
using System.IO;

public class LevelEditorLevelsMenu : MonoBehaviour
{
	/// <summary>
	/// Exactly one of these three flags is expected to be set; OnEnable logs an error when none is.
	/// </summary>
	public bool isLoadMenu;
	public bool isUploadMenu;
	public bool isDeleteMenu;
	[SerializeField]
	private LevelEditorData data = null;
	private string dataPath;
	[SerializeField]
	private GameObject backButton = null;
	[SerializeField]
	private GameObject scrollContentWindow = null;
	[SerializeField]
	private RectTransform scrollContentWindowTransform = null;
	[SerializeField]
	private Scrollbar scrollBar = null;
	[SerializeField]
	private GameObject noResultsFound = null;
	[SerializeField]
	private GameObject resultTemplate = null;
	[SerializeField]
	private Transform menuParent = null;
	/// <summary>
	/// Buttons created by the last scan, kept so the next scan can destroy them.
	/// </summary>
	private List <GameObject> menuItems = new List<GameObject> ();
	// ----------
	void OnEnable ()
	{
		if (!isLoadMenu && !isUploadMenu && !isDeleteMenu)
			Debug.LogError ("This code should not be reached");
		// Points at <dataPath>/User/Levels/User/ with a trailing separator, so file names can be
		// joined to it directly.
		dataPath = Application.dataPath + Path.DirectorySeparatorChar + "User" + Path.DirectorySeparatorChar + "Levels" + Path.DirectorySeparatorChar + "User" + Path.DirectorySeparatorChar;
		CheckForCustomLevels ();
	}
	// ----------
	// ----------
	void Update () 
	{ 
		if (EventSystem.current)   //update the scroll bar according to the child in focus
		{
			if (!EventSystem.current.currentSelectedGameObject)   //nothing is selected. Do nothing
				return;
			if (EventSystem.current.currentSelectedGameObject == backButton)    //back to the top button is selected. Do nothing
				return;
			// Uses a 30-unit margin. While the selected item's top is within 30 units of the
			// window's top, the bar steps up by 0.05 until the item is clear or the bar reaches 1;
			// going from 0 to 1 takes about twenty steps.
			if (EventSystem.current.currentSelectedGameObject.transform.position.y + 30f > scrollContentWindow.transform.position.y - 30f && scrollBar.value < 1f)  
			{
				while (EventSystem.current.currentSelectedGameObject.transform.position.y + 30f > scrollContentWindow.transform.position.y - 30f && scrollBar.value < 1f)
				{
					scrollBar.value += 0.05f;
				}
			}
			// Does the same at the bottom edge, where the window's bottom is its position minus
			// its rect height, stepping the bar down toward 0.
			if (EventSystem.current.currentSelectedGameObject.transform.position.y - 30f < scrollContentWindow.transform.position.y - scrollContentWindowTransform.rect.height && scrollBar.value > 0f)
			{
				while (EventSystem.current.currentSelectedGameObject.transform.position.y - 30f < scrollContentWindow.transform.position.y - scrollContentWindowTransform.rect.height && scrollBar.value > 0f)
				{
					scrollBar.value -= 0.05f;
				}
			}
		} 
	}
	// ----------
	// ----------
	private void CheckForCustomLevels ()
	{
		DeleteAllMenuItems ();
		// Directory.GetFiles returns full paths and throws if the folder does not exist.
		string[] files = Directory.GetFiles (dataPath);
		// The no-results message depends on there being any file at all, not on there being .xml
		// files.
		if (files.Length > 0)
		{
			noResultsFound.SetActive (false);
			for (int i = 0; i < files.Length; i++)
			{
				if (Path.GetExtension (dataPath + files[i]) == ".xml")
				{
					//create the new template button and put it in the menu parent
					GameObject newResult = Instantiate (resultTemplate);
					// Passing false keeps the template's local layout instead of its world
					// position and scale.
					newResult.transform.SetParent (menuParent, false);   				//set as child of menuParent and then reset the scale
					newResult.SetActive (true); 								//make the level button active
					menuItems.Add (newResult);								//keep a list of all the current selector buttons so we can delete them 

					//get the levelname
					string fileName = Path.GetFileNameWithoutExtension (dataPath + files[i]);
					// The shared LevelEditorData object is reloaded for each file, so GetLevelName
					// must be read before the next file is loaded.
					data.LoadData (dataPath, fileName); 
					string levelName = data.GetLevelName ();
					newResult.GetComponent <LevelEditorLevelsData> ().SetCustomLevelData (levelName, fileName);
				}
			}
		}
		else
		{
			noResultsFound.SetActive (true);
		}
	}
	// ----------
	// ----------
	private void DeleteAllMenuItems ()
	{
		for (int i = 0; i < menuItems.Count; i++)
		{
			// Destroy takes effect at the end of the frame, but clearing the list at once stops
			// the same objects being destroyed twice.
			Destroy (menuItems [i]);
		}
		menuItems.Clear ();
	}
	// ----------
	// ----------
	public void LoadLevel (string newLevelName, string newFileName)
	{
		MainMenuControl.instance.GetComponent <MainMenuGUI> ().LoadCustomLevelEditorLevel (newLevelName, newFileName);
	}
	// ----------
	public void UploadLevel (string newLevelName, string newFileName) 
	{
		// Only records the choice in GameData; nothing is uploaded here.
		GameData.customLevelNameLE = newLevelName;
		GameData.customFileNameLE = newFileName;
	}
	// ----------
	public void DeleteLevel (string newFileName)
	{
		if (File.Exists (dataPath + newFileName + ".xml"))
		{
			File.Delete (dataPath + newFileName + ".xml");
			// Rebuilds the list after the delete, which destroys the button that was clicked, so
			// selection is moved to the event system's first selected object.
			CheckForCustomLevels ();
			EventSystem.current.SetSelectedGameObject (EventSystem.current.firstSelectedGameObject);
		}
		else
		{
			Debug.LogError ("This code should not be reached");
		}
	}
	// ----------
}
