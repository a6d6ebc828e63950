/*
 * Runs the multiplayer level picker. Left and Right move a highlight index through the built-in
 * levels and, when custom levels are allowed and neither event nor demo mode is on, through custom
 * and community levels. Accept fades out and loads the chosen level two seconds later, and Cancel
 * hands control back to whichever menu or level controller is present. Some match types skip the
 * menu and start loading straight away. The chosen level is handed on through static GameData
 * fields, and then the "Load" scene is opened. OnEnable must run before Update, because it caches
 * the Rewired player and builds the custom lists.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System.IO;
using System.Xml.Serialization;

public class MultiplayerLevelSelect : MonoBehaviour {
	public GameObject title;
	public GameObject startButton;
	public GameObject backButton;
	[SerializeField] Text customLevelsText;
	[SerializeField] Text laboratoryLevelText;
	[SerializeField] Image laboratoryImage;
	[SerializeField] Sprite laboratoryOriginalImage;
	/// <summary>
	/// Reused as a parser: each call to LoadData replaces its contents, so GetLevelName is read
	/// straight after each load.
	/// </summary>
	[SerializeField] LevelEditorData data;
	/// <summary>
	/// One panel per built-in index from 0 to numberOfLevels. The element at numberOfLevels + 1 is
	/// a single shared panel whose text and image are rewritten for every custom or community
	/// entry.
	/// </summary>
	public GameObject[] levels;
	
	private bool menuInit;
	private int numberOfLevels;
	/// <summary>
	/// Index space, for example with numberOfLevels 10, 3 custom and 2 community levels: 0 to 10
	/// are built-in, 11 to 13 map to custom arrays 0 to 2 (index minus 11), and 14 to 15 map to
	/// community arrays 0 to 1 (index minus 14). Moving past 15 wraps to 0.
	/// </summary>
	private int highlightedLevel;
	
	/// <summary>
	/// Set only in NextLevel and PreviousLevel, when the index passes numberOfLevels. LoadLevel
	/// checks it before reading the custom or community arrays.
	/// </summary>
	private bool customLevelSelected;
	private int customLevelCount;
	private string[] customLevelFileNames;
	private string[] customLevelNames;
	private string[] customLevelImage;
	
	private int communityLevelCount;
	private string[] communityLevelFilePaths;
	private string[] communityLevelFileNames;
	private string[] communityLevelNames;
	private string[] communityLevelImage;

	/// <summary>
	/// Player 0 from Rewired, cached once by InitMenu. Update and UpdateInputControls need it, so
	/// InitMenu must run first.
	/// </summary>
	private Rewired.Player rewiredPlayer;
	
	void OnEnable () {
		InitMenu ();
		// Reset after InitMenu, so every time the menu opens the highlight starts on level 0.
		highlightedLevel = 0;
		if (GameData.gameMode == GameData.GameMode.multiplayer && GameData.multiplayerMatchType == GameData.MatchType.arenaGods) {
			title.SetActive (false);
			startButton.SetActive (false);
			backButton.SetActive (false);
			UpdateLevelSelectGUI (false);
			// An index that has no named case in LoadLevel falls to ChooseRandomLevel there.
			highlightedLevel = numberOfLevels;
			StartLoadingLevel ();
		} else if (GameData.gameMode == GameData.GameMode.minigames && GameData.multiplayerMatchType == GameData.MatchType.soccer) {
			title.SetActive (false);
			startButton.SetActive (false);
			backButton.SetActive (false);
			UpdateLevelSelectGUI (false);
			// 1001 and 1002 sit far outside the browsable range, so only LoadLevel's named cases
			// for the soccer and starboy scenes can match them.
			highlightedLevel = 1001;
			StartLoadingLevel();
		} else if (GameData.gameMode == GameData.GameMode.minigames && GameData.multiplayerMatchType == GameData.MatchType.starboy) {
			title.SetActive (false);
			startButton.SetActive (false);
			backButton.SetActive (false);
			UpdateLevelSelectGUI (false);
			highlightedLevel = 1002;
			StartLoadingLevel();
		} else {
			UpdateLevelSelectGUI (true);
			UpdateInputControls (true);
			if (!GameData.demoMode) {
				if (GameData.customLevelsAllowed) {
					customLevelsText.text = "CUSTOM LEVELS ENABLED";
					customLevelsText.color = new Color(174f / 255f, 1f, 128f / 255f, 1f);
					customLevelSelected = false;
					// Must be zeroed before CalculateCustomLevels, which only adds to this counter
					// while counting .xml files.
					customLevelCount = 0;
					CalculateCustomLevels ();
				} else {
					customLevelsText.text = "CUSTOM LEVELS DISABLED";
					customLevelsText.color = new Color(1f, 138f / 255f, 128f / 255f, 1f);
					customLevelSelected = false;
					customLevelCount = 0;
				}
			} else {
				customLevelsText.text = "";
			}
		}
	}

	void Update() {
		if (EventSystem.current == null) {
			return;
		}
		
		// Accept wins over Cancel, and both win over Left and Right, so at most one action runs
		// per frame.
		if (rewiredPlayer.GetButtonDown ("Accept")) {
			StartLoadingLevel ();
		} else if (rewiredPlayer.GetButtonDown ("Cancel")) {
			ReturnToPreviousMenu();
		} else {
			if (rewiredPlayer.GetButtonDown ("Right")) {
				NextLevel ();
			} else if (rewiredPlayer.GetButtonDown ("Left")) {
				PreviousLevel ();
			}
		}
	}
	
	public void StartLoadingLevel () {
		// Turns off the Menu input map and the EventSystem object, so no more navigation or a
		// second Accept can happen during the two-second fade.
		UpdateInputControls (false);
		if (GameData.mousePlatform) {
			Cursor.visible = false;
		}
		if (LevelControl.instance) {
			LevelControl.instance.levelChangeMultiplayer.SetActive (false);
			LevelControl.instance.MakeCharactersStandStill ();
		}
		if (EventSystem.current != null) {
			EventSystem.current.gameObject.SetActive (false);
		}
		// Invoke counts scaled time, so a paused timeScale of 0 would hold LoadLevel back for
		// ever. Setting it to 1 lets the delay run out.
		Time.timeScale = 1;
		FadeControl.instance.FadeOut ();
		if (MainMenuControl.instance) {
			MainMenuControl.instance.FadeMusicOut ();
		} else if (LevelControl.instance) {
			LevelControl.instance.FadeMusicOut ();
		}
		// OnDisable cancels this pending call if the object is turned off before the delay ends.
		Invoke ("LoadLevel", 2);
	}
	
	public void ReturnToPreviousMenu () {
		UpdateInputControls (false);
		if (MainMenuControl.instance) {
			MainMenuControl.instance.GetComponent <MainMenuGUI> ().ExitMultiplayerLevelSelectMenu ();
		} else if (LevelControl.instance) {
			LevelControl.instance.ExitMultiplayerLevelChangeMenu ();
		} else {
			Debug.LogError ("This code should not be reached - there should be at least a menu controller or level controller in every scene");
		}
	}
	
	public void NextLevel () {
		// In custom mode, any index past numberOfLevels is shown on the shared panel, so that
		// panel is the one hidden rather than levels[highlightedLevel].
		if (GameData.customLevelsAllowed && !GameData.eventMode && !GameData.demoMode) {
			if (highlightedLevel > numberOfLevels) {
				levels [numberOfLevels + 1].SetActive (false);
			} else {
				levels [highlightedLevel].SetActive (false);
			}
		} else {
			levels [highlightedLevel].SetActive (false);
		}
		// Wrapping is checked after the step. With custom levels on, the top index is
		// numberOfLevels plus both counts. Otherwise it is numberOfLevels.
		highlightedLevel++;
		if (GameData.customLevelsAllowed && !GameData.eventMode && !GameData.demoMode) {
			if (highlightedLevel > (numberOfLevels + customLevelCount + communityLevelCount)) {
				highlightedLevel = 0;
			}
			if (highlightedLevel > numberOfLevels) {
				customLevelSelected = true;
			} else {
				customLevelSelected = false;
			}
		} else {
			if (highlightedLevel > numberOfLevels) {
				highlightedLevel = 0;
			}
		} 
		// Event mode skips to a fixed set. The value just after the increment is remapped, so the
		// cycle goes 0, 2, 7 and back to 0. Any other value logs an error.
		if (GameData.eventMode) {
			switch (highlightedLevel) {
			case 1:
				highlightedLevel = 2;
				break;
			case 3:
				highlightedLevel = 7;
				break;
			case 8:
				highlightedLevel = 0;
				break;
			default:
				Debug.LogError ("This code should not be reached");
				break;
			}
		} else if (GameData.demoMode) {
			// Demo cycle traced from 0: 1 becomes 2, 3 and 4 stay, 5 becomes 7, 8 stays, and 9
			// becomes 0. This gives 0, 2, 3, 4, 7, 8.
			switch (highlightedLevel) {
			case 1:
				highlightedLevel = 2;
				break;
			case 3:
				highlightedLevel = 3;
				break;
			case 4:
				highlightedLevel = 4;
				break;
			case 5:
				highlightedLevel = 7;
				break;
			case 8:
				highlightedLevel = 8;
				break;
			case 9:
				highlightedLevel = 0;
				break;
			default:
				Debug.LogError ("This code should not be reached");
				break;
			}
		}
		if (GameData.customLevelsAllowed && !GameData.eventMode && !GameData.demoMode) {
			if (highlightedLevel > numberOfLevels) {
				levels [numberOfLevels + 1].SetActive (true);
				if (highlightedLevel > numberOfLevels + customLevelCount) {
					// Community entries come after custom ones. With numberOfLevels 10 and 3
					// custom levels, index 14 reads community slot 0.
					laboratoryLevelText.text = communityLevelNames [highlightedLevel - numberOfLevels - customLevelCount - 1];
					// An empty path means no .png was found, so the panel's default sprite is put
					// back.
					if (communityLevelImage [highlightedLevel - numberOfLevels - customLevelCount - 1] != string.Empty) {
						byte[] imageBytes = File.ReadAllBytes (communityLevelImage [highlightedLevel - numberOfLevels - customLevelCount - 1]);
						// The 480 by 270 size is only a starting size, because LoadImage resizes
						// the texture to the PNG it decodes. That is why the Rect is taken from
						// the texture's width and height after loading. A new texture and sprite
						// are built on every step onto an entry that has an image.
						Texture2D imageTexture = new Texture2D (480, 270, TextureFormat.RGB24, false);
						imageTexture.LoadImage (imageBytes);
						Sprite communityImageSprite = Sprite.Create (imageTexture, new Rect (0, 0, imageTexture.width, imageTexture.height), new Vector2 (0.5f, 0.5f), 100);
						laboratoryImage.sprite = communityImageSprite;
					} else {
						laboratoryImage.sprite = laboratoryOriginalImage;
					}
				} else {
					laboratoryLevelText.text = customLevelNames [highlightedLevel - numberOfLevels - 1];
					if (customLevelImage [highlightedLevel - numberOfLevels - 1] != string.Empty) {
						byte[] imageBytes = File.ReadAllBytes (customLevelImage [highlightedLevel - numberOfLevels - 1]);
						Texture2D imageTexture = new Texture2D (480, 270, TextureFormat.RGB24, false);
						imageTexture.LoadImage (imageBytes);
						Sprite customImageSprite = Sprite.Create (imageTexture, new Rect (0, 0, imageTexture.width, imageTexture.height), new Vector2 (0.5f, 0.5f), 100);
						laboratoryImage.sprite = customImageSprite;
					} else {
						laboratoryImage.sprite = laboratoryOriginalImage;
					}
				}
			} else {
				levels [highlightedLevel].SetActive (true);
			}
		} else {
			levels [highlightedLevel].SetActive (true);
		}
	}
	
	public void PreviousLevel () {
		if (GameData.customLevelsAllowed && !GameData.eventMode && !GameData.demoMode) {
			if (highlightedLevel > numberOfLevels) {
				levels [numberOfLevels + 1].SetActive (false);
			} else {
				levels [highlightedLevel].SetActive (false);
			}
		} else {
			levels [highlightedLevel].SetActive (false);
		}
		// Mirrors NextLevel. Going below 0 wraps to the highest index for the current mode before
		// any event or demo remapping.
		highlightedLevel--;
		if (GameData.customLevelsAllowed && !GameData.eventMode && !GameData.demoMode) {
			if (highlightedLevel <0) {
				highlightedLevel = numberOfLevels + customLevelCount + communityLevelCount;
			}
			if (highlightedLevel > numberOfLevels) {
				customLevelSelected = true;
			} else {
				customLevelSelected = false;
			}
		} else {
			if (highlightedLevel < 0) {
				highlightedLevel = numberOfLevels;
			}
		}
		// Stepping back from 0 wraps to numberOfLevels, which the case 10 entry maps to 7.
		// Stepping back from 7 gives 6, which maps to 2, and from 2 gives 1, which maps to 0. This
		// walks the event cycle in reverse.
		if (GameData.eventMode) {
			switch (highlightedLevel) {
			case 10:
				highlightedLevel = 7;
				break;
			case 1:
				highlightedLevel = 0;
				break;
			case 6:
				highlightedLevel = 2;
				break;
			default:
				Debug.LogError ("This code should not be reached");
				break;
			}
		} else if (GameData.demoMode) {
			// Reverse of the demo cycle: the wrap value 10 becomes 8, 6 becomes 4, 1 becomes 0,
			// and 2, 3 and 7 stay as they are.
			switch (highlightedLevel) {
			case 10:
				highlightedLevel = 8;
				break;
			case 1:
				highlightedLevel = 0;
				break;
			case 2:
				highlightedLevel = 2;
				break;
			case 3:
				highlightedLevel = 3;
				break;
			case 6:
				highlightedLevel = 4;
				break;
			case 7:
				highlightedLevel = 7;
				break;
			default:
				Debug.LogError ("This code should not be reached");
				break;
			}
		}
		if (GameData.customLevelsAllowed && !GameData.eventMode && !GameData.demoMode) {
			if (highlightedLevel > numberOfLevels) {
				levels [numberOfLevels + 1].SetActive (true);
				if (highlightedLevel > numberOfLevels + customLevelCount) {
					laboratoryLevelText.text = communityLevelNames [highlightedLevel - numberOfLevels - customLevelCount - 1];
					if (communityLevelImage [highlightedLevel - numberOfLevels - customLevelCount - 1] != string.Empty) {
						byte[] imageBytes = File.ReadAllBytes (communityLevelImage [highlightedLevel - numberOfLevels - customLevelCount - 1]);
						Texture2D imageTexture = new Texture2D (480, 270, TextureFormat.RGB24, false);
						imageTexture.LoadImage (imageBytes);
						Sprite communityImageSprite = Sprite.Create (imageTexture, new Rect (0, 0, imageTexture.width, imageTexture.height), new Vector2 (0.5f, 0.5f), 100);
						laboratoryImage.sprite = communityImageSprite;
					} else {
						laboratoryImage.sprite = laboratoryOriginalImage;
					}
				} else {
					laboratoryLevelText.text = customLevelNames [highlightedLevel - numberOfLevels - 1];
					if (customLevelImage [highlightedLevel - numberOfLevels - 1] != string.Empty) {
						byte[] imageBytes = File.ReadAllBytes (customLevelImage [highlightedLevel - numberOfLevels - 1]);
						Texture2D imageTexture = new Texture2D (480, 270, TextureFormat.RGB24, false);
						imageTexture.LoadImage (imageBytes);
						Sprite customImageSprite = Sprite.Create (imageTexture, new Rect (0, 0, imageTexture.width, imageTexture.height), new Vector2 (0.5f, 0.5f), 100);
						laboratoryImage.sprite = customImageSprite;
					} else {
						laboratoryImage.sprite = laboratoryOriginalImage;
					}
				}
			} else {
				levels [highlightedLevel].SetActive (true);
			}
		} else {
			levels [highlightedLevel].SetActive (true);
		}
	}
	
	/// <summary>
	/// Scans the user levels folder in two passes. The first counts .xml files so the three arrays
	/// can be sized exactly, and the second fills them in the same order, so slot j of each array
	/// describes the same level. The extension match is case-sensitive, so only ".xml" counts.
	/// </summary>
	void CalculateCustomLevels () {
		string customContentPath = Application.dataPath + Path.DirectorySeparatorChar + "User" + Path.DirectorySeparatorChar + "Levels" + Path.DirectorySeparatorChar + "User" + Path.DirectorySeparatorChar;
		string[] customFilePaths = Directory.GetFiles (customContentPath);

		if (customFilePaths.Length > 0) {
			for (int i = 0; i < customFilePaths.Length; i++) {
				if (Path.GetExtension (customContentPath + customFilePaths [i]) == ".xml") {
					customLevelCount++;
				}
			}
		} else {
			customLevelCount = 0;
		}

		int j = 0;
		customLevelFileNames = new string[customLevelCount];
		customLevelNames = new string[customLevelCount];
		customLevelImage = new string[customLevelCount];
		for (int i = 0; i < customFilePaths.Length; i++) {
			if (Path.GetExtension (customContentPath + customFilePaths [i]) == ".xml") {
				string customFileName = Path.GetFileNameWithoutExtension (customContentPath + customFilePaths [i]);
				customLevelImage [j] = GetCustomLevelImage (customContentPath, customFileName);
				// LoadData overwrites the shared data object, so the name must be read before the
				// next file is loaded.
				data.LoadData (customContentPath, customFileName);
				string customLevelName = data.GetLevelName();
				customLevelNames [j] = customLevelName;
				customLevelFileNames [j] = customFileName;
				j++;
			}
		}
		
		// Community Levels
		communityLevelCount = checked((int)Steamworks.SteamUGC.GetNumSubscribedItems());
		Steamworks.PublishedFileId_t[] subscribedFileIds = new Steamworks.PublishedFileId_t[communityLevelCount];
		uint numSub = Steamworks.SteamUGC.GetSubscribedItems(subscribedFileIds, (uint)subscribedFileIds.Length);

		// If the second Steam call returns a different count from the first, the community list is
		// dropped altogether rather than risk an array that is only partly filled.
		if ((long)numSub != communityLevelCount) {
			communityLevelCount = 0;
		}
		
		communityLevelFilePaths = new string[communityLevelCount];
		communityLevelFileNames = new string[communityLevelCount];
		communityLevelNames = new string[communityLevelCount];
		communityLevelImage = new string[communityLevelCount];
		
		for (int i = 0; i < communityLevelCount; i++) {
			ulong ulSizeOnDisk;
			uint puSecondsSinceUpdate = 0;
			// The largest folder path length GetItemInstallInfo may write.
			uint cchFolderSize = 2048;
			if (Steamworks.SteamUGC.GetItemInstallInfo (subscribedFileIds [i], out ulSizeOnDisk, out communityLevelFilePaths [i], cchFolderSize, out puSecondsSinceUpdate)) {
				communityLevelFilePaths [i] += Path.DirectorySeparatorChar;
				communityLevelFileNames [i] = GetCommunityFileName (communityLevelFilePaths [i]);
				communityLevelImage[i] = GetCommunityLevelImage (communityLevelFilePaths [i]);
				data.LoadData (communityLevelFilePaths [i], communityLevelFileNames [i]);
				communityLevelNames [i] = data.GetLevelName ();
			} else {
				// An item whose install info can't be read gets empty strings, which keeps the
				// arrays aligned with the subscribed IDs.
				communityLevelFilePaths [i] = string.Empty;
				communityLevelFileNames [i] = string.Empty;
				communityLevelNames [i] = string.Empty;
				communityLevelImage [i] = string.Empty;
				Debug.LogError ("This code should not be reached");
			}
		}
	}
	
	/// <summary>
	/// Expects a .png with the same base name beside the level's .xml. Otherwise it returns an
	/// empty string, which the navigation code treats as "use the default sprite".
	/// </summary>
	string GetCustomLevelImage (string contentPath, string imageName) {
		if (File.Exists (contentPath + imageName + ".png")) {
			return contentPath + imageName + ".png";
		}
		return string.Empty;
	}

	/// <summary>
	/// Returns the base name of the first .xml file found in an item folder, or an empty string if
	/// there is none. If there are several, the order Directory.GetFiles returns decides which one
	/// is used.
	/// </summary>
	string GetCommunityFileName (string contentPath) {
		string levelName = string.Empty;
		string[] filePaths = Directory.GetFiles (contentPath);
		for (int i = 0; i < filePaths.Length; i++) {
			if (Path.GetExtension (contentPath + filePaths [i]) == ".xml") {
				levelName = Path.GetFileNameWithoutExtension (contentPath + filePaths [i]);
				break;
			}
		}
		return levelName;
	}
	
	/// <summary>
	/// Unlike the custom lookup, this returns the full path of whichever .png is listed first,
	/// whatever its name.
	/// </summary>
	string GetCommunityLevelImage (string contentPath) {
		string levelImage = string.Empty;
		string[] filePaths = Directory.GetFiles (contentPath);
		for (int i = 0; i < filePaths.Length; i++) {
			if (Path.GetExtension (contentPath + filePaths [i]) == ".png") {
				levelImage = filePaths[i];
				break;
			}
		}
		return levelImage;
	}
	
	void InitMenu () {
		// Runs only on the first enable, because numberOfLevels and the player never change after
		// that.
		if (!menuInit) {
			menuInit = true;
			numberOfLevels = GameData.numberOfLevels;
			rewiredPlayer = Rewired.ReInput.players.GetPlayer(0);
		}
	}
	
	void UpdateInputControls (bool activate) {
		// Turns the "Menu" controller maps for player 0 on or off as a group.
		rewiredPlayer.controllers.maps.SetMapsEnabled (activate, "Menu");
	}

	void LoadLevel () {
		// Clears any other pending Invoke calls on this component once loading has begun.
		CancelInvoke ();
		if (GameData.customLevelsAllowed && !GameData.eventMode && !GameData.demoMode && customLevelSelected) {
			// The same range split as in navigation: indices past numberOfLevels plus
			// customLevelCount read the community arrays, and lower custom indices read the user
			// folder arrays.
			if (highlightedLevel > numberOfLevels + customLevelCount) {
				GameData.customLevelNameLE = communityLevelNames [highlightedLevel - numberOfLevels - customLevelCount - 1];
				GameData.customFileNameLE = communityLevelFileNames [highlightedLevel - numberOfLevels - customLevelCount - 1];
				GameData.customDataPathLE = communityLevelFilePaths [highlightedLevel - numberOfLevels - customLevelCount - 1];
			} else {
				GameData.customLevelNameLE = customLevelNames [highlightedLevel - numberOfLevels - 1];
				GameData.customFileNameLE = customLevelFileNames [highlightedLevel - numberOfLevels - 1];
				GameData.customDataPathLE = Application.dataPath + Path.DirectorySeparatorChar + "User" + Path.DirectorySeparatorChar + "Levels" + Path.DirectorySeparatorChar + "User" + Path.DirectorySeparatorChar;
			}
			// Custom and community levels all play in the laboratory scene, built from the name,
			// file and path set above.
			GameData.loadScene = "Level_Laboratory";
		} else {
			switch (highlightedLevel) {
			case 0:
				GameData.loadScene = "Level_Acme_Corporation";
				break;
			case 1:
				GameData.loadScene = "Level_Ancient_Ruins";
				break;
			case 2:
				GameData.loadScene = "Level_BIC";
				break;
			case 3:
				GameData.loadScene = "Level_Construction_Site";
				break;
			case 4:
				GameData.loadScene = "Level_Dojo";
				break;
			case 5:
				GameData.loadScene = "Level_Finale";
				break;
			case 6:
				GameData.loadScene = "Level_Maze";
				break;
			case 7:
				GameData.loadScene = "Level_Next_Stop";
				break;
			case 8:
				GameData.loadScene = "Level_Pier_2";
				break;
			case 9:
				GameData.loadScene = "Level_Robot_Factory";
				break;
			case 1001:
				GameData.loadScene = "Level_Soccer_Pitch";
				break;
			case 1002:
				GameData.loadScene = "Level_Starboy";
				break;

			default:
				GameData.ChooseRandomLevel();
				break;
			}
		}
		// Every branch sets GameData.loadScene, or calls ChooseRandomLevel, before the "Load"
		// scene opens.
		SceneManager.LoadScene ("Load");
		
	}
	
	/// <summary>
	/// Hides every panel first, so at most one is visible. When showLevelGUI is false, none is
	/// shown.
	/// </summary>
	void UpdateLevelSelectGUI (bool showLevelGUI) {
		for (int i = 0; i < levels.Length; i++) {
			levels [i].SetActive (false);
		}
		if (showLevelGUI) {
			levels [highlightedLevel].SetActive (true);
		}
	}
	
	void OnDisable () {
		// Drops the delayed LoadLevel if the menu is turned off during the fade.
		CancelInvoke ();
	}
}
