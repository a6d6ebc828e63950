// The builder of the "Main" scene: the main menu with its menus, the menu camera and the background.
using System.Reflection;
using Moments;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.EventSystems;
using UnityEngine.PostProcessing;
using UnityEngine.UI;

public static partial class Scenes {

	/// <summary>
	/// Builds the menu scene in a fixed order. The event system, camera and background come first.
	/// Then comes the MainMenu object, whose MainMenuGUI fields receive every screen built below
	/// under the GameGUI object. The eventSystem local is kept so the gallery can be handed it near
	/// the end.
	/// </summary>
	static void BuildMain () {
		EventSystem eventSystem = Obj<EventSystem> ("EventSystem");
		BuildMenuCamera ();
		BuildMenuBackground ();

		GameObject menu = Obj ("MainMenu");
		// Music and effects have a mixer each, so that their volumes are set apart.
		AudioMixer music = new AudioMixer ();
		MainMenuControl control = menu.AddComponent<MainMenuControl> ();
		// The silent master snapshot is taken from the music mixer. The effects snapshots come
		// from a second mixer made inline below.
		control.masterSilentAudioSnapshot = music.AddSnapshot ("MasterSilent");
		control.musicAudioSnapshots = VolumeSnapshots (music, "Music");
		control.sfxAudioSnapshots = VolumeSnapshots (new AudioMixer (), "SFX");
		MainMenuGUI gui = menu.AddComponent<MainMenuGUI> ();
		menu.AddComponent<DemoMode> ();

		DemoVideo video = Fill (Obj<DemoVideo> ("DemoVideo", menu.transform));
		// The demo video sits under the menu object and is tagged through PlatformSpecificObject
		// with demoPlatform set.
		video.gameObject.AddComponent<PlatformSpecificObject> ().demoPlatform = true;

		gui.gameGUI = Obj ("GameGUI", menu.transform);
		Transform ui = gui.gameGUI.transform;
		Obj<Text> ("BuildInformation", ui).gameObject.AddComponent<BuildInformation> ();
		Obj ("EditorGuide", ui).AddComponent<DisableObject> ();

		gui.mainMenu = Obj ("MainMenu", ui);
		Button quit = Obj<Button> ("QuitButton", gui.mainMenu.transform);
		quit.onClick.AddListener (gui.QuitGame);
		PlatformSpecificObject desktop = quit.gameObject.AddComponent<PlatformSpecificObject> ();
		// The chained assignment sets the Windows, Mac and Linux flags all to true, so the quit
		// button is tagged for the three desktop platforms. The store button below is tagged for
		// the demo platform instead.
		desktop.windowsPlatform = desktop.macPlatform = desktop.linuxPlatform = true;
		Button store = Obj<Button> ("StoreButton", gui.mainMenu.transform);
		store.onClick.AddListener (gui.OpenSteamStorePage);
		store.gameObject.AddComponent<PlatformSpecificObject> ().demoPlatform = true;
		SteamWorkshopPopup popup = Obj<SteamWorkshopPopup> ("SteamWorkshopPopup", gui.mainMenu.transform);
		// The popup's parentMenu is its own game object, not the main menu object it sits under.
		SetField (popup, "parentMenu", popup.gameObject);

		gui.playMenu = Obj ("PlayMenu", ui);
		Button online = Obj<Button> ("OnlineButton", gui.playMenu.transform);
		online.onClick.AddListener (gui.LoadOnlineMenu);
		// The online button carries both an EventSpecificObject with disableButton and the same
		// three desktop flags as the quit button. The desktop variable is reused to hold the new
		// component.
		online.gameObject.AddComponent<EventSpecificObject> ().disableButton = true;
		desktop = online.gameObject.AddComponent<PlatformSpecificObject> ();
		desktop.windowsPlatform = desktop.macPlatform = desktop.linuxPlatform = true;

		// The play and option screens are built by the two helpers under the same GameGUI parent
		// and written straight into gui's fields.
		BuildPlayMenus (gui, ui);
		BuildOptionMenus (gui, ui);

		Stats stats = MenuScreen<Stats> ("StatsMenu", ui);
		gui.statsMenu = stats.gameObject;
		Transform page = stats.transform;
		// Each stats row is four Texts named from the row name and index, for example PlayerKills0
		// to PlayerKills3. All of them are direct children of the stats page.
		stats.playerKills = MenuTexts ("PlayerKills", page, 4);
		stats.playerDeaths = MenuTexts ("PlayerDeaths", page, 4);
		stats.botKills = MenuTexts ("BotKills", page, 4);
		stats.botDeaths = MenuTexts ("BotDeaths", page, 4);
		stats.versusMatchesWinsPlayer = MenuTexts ("VersusWinsPlayer", page, 4);
		stats.versusMatchesWinsBot = MenuTexts ("VersusWinsBot", page, 4);
		stats.versusMatchesWinsTeam = MenuTexts ("VersusWinsTeam", page, 4);
		stats.highestWaveSurvived = MenuTexts ("HighestWave", page, 4);
		stats.survivalModeKills = MenuTexts ("SurvivalKills", page, 4);
		stats.minigameMatchesWinsPlayer = MenuTexts ("MinigameWinsPlayer", page, 4);
		stats.minigameMatchesWinsBot = MenuTexts ("MinigameWinsBot", page, 4);
		stats.minigameMatchesWinsTeam = MenuTexts ("MinigameWinsTeam", page, 4);

		Gallery gallery = Obj<Gallery> ("GalleryMenu", ui);
		gui.galleryMenu = gallery.gameObject;
		SetField (gallery, "galleryEventSystem", eventSystem);
		// The GIF button is a template. It is wired to the gallery and given a Text child and a
		// Button whose click calls GIFClicked. It is then deactivated before the gallery takes it
		// as resultTemplate, so the template itself never shows.
		GalleryGIFData gif = Obj<GalleryGIFData> ("GIFButton", gallery.transform);
		SetField (gif, "galleryMenu", gallery);
		SetField (gif, "gifText", Obj<Text> ("Text", gif.transform));
		gif.gameObject.AddComponent<Button> ().onClick.AddListener (gif.GIFClicked);
		gif.gameObject.SetActive (false);
		SetField (gallery, "resultTemplate", gif.gameObject);
		SetField (gallery, "gifPlayerComp", Obj<OldMoatGames.AnimatedGifPlayer> ("GIFPlayerComp", gallery.transform));
		// MenuFillSerialized runs after the SetField calls above. Fields that already hold a live
		// object, such as galleryEventSystem, resultTemplate and gifPlayerComp, are skipped; only
		// serialized private fields still empty get a blank. The gallery is then hidden like the
		// MenuScreen screens.
		MenuFillSerialized (gallery).gameObject.SetActive (false);

		// The leaderboards hub is a bare object, while each of its three boards is a separate
		// hidden screen directly under GameGUI.
		gui.leaderboardsMenu = Obj ("LeaderboardsMenu", ui);
		gui.singleplayerScoreLeaderboardsMenu = MenuLeaderboard<SingleplayerScoreLeaderboards> ("SingleplayerScoreLeaderboardsMenu", ui).gameObject;
		gui.singleplayerTimeLeaderboardsMenu = MenuLeaderboard<SingleplayerTimeLeaderboards> ("SingleplayerTimeLeaderboardsMenu", ui).gameObject;
		gui.survivalLeaderboardsMenu = MenuLeaderboard<SurvivalLeaderboards> ("SurvivalLeaderboardsMenu", ui).gameObject;

		gui.levelEditorMenu = Obj ("LevelEditorMenu", ui);
		gui.levelEditorLoadLevelsMenu = MenuLevelsList ("LevelEditorLoadLevelsMenu", ui).gameObject;
		// MenuLevelsList always builds a load list, so the delete list turns isLoadMenu back off
		// and isDeleteMenu on. The load list keeps the defaults.
		LevelEditorLevelsMenu delete = MenuLevelsList ("LevelEditorDeleteLevelsMenu", ui);
		delete.isLoadMenu = false;
		delete.isDeleteMenu = true;
		gui.levelEditorDeleteLevelsMenu = delete.gameObject;

		// Fill runs on gui only after every menu field above has been assigned.
		Fill (gui);
	}

	// The camera the options reach through CameraController.instance: post processing, GIF capture and
	// screenshot mode.
	static void BuildMenuCamera () {
		GameObject camera = Obj ("Main Camera");
		// The MainCamera tag lets Camera.main find this camera.
		camera.tag = "MainCamera";
		camera.AddComponent<Camera> ();
		Fill (camera.AddComponent<PostProcessingBehaviour> ());
		CameraController cameraController = camera.AddComponent<CameraController> ();
		GifController gif = camera.AddComponent<GifController> ();
		// The CaptureGIF press reaches the GifController through the camera controller.
		SetField (cameraController, "gifComp", gif);
		// The Recorder is added to the camera itself and set as recorderComp before
		// MenuFillSerialized runs. Because that method skips fields already holding a live object,
		// it leaves the Recorder in place.
		SetField (gif, "recorderComp", camera.AddComponent<Recorder> ());
		MenuFillSerialized (gif);
		camera.AddComponent<ScreenshotController> ();
	}

	// The turning backgrounds that SceneControl picks from (four dated ones, then the regular ones) and
	// the ragdoll lying in front of them.
	static void BuildMenuBackground () {
		SceneControl background = Obj<SceneControl> ("Background");
		// Four special slots and three regular scene slots are bare objects under the background.
		// Only the regular ones get a prop below.
		background.specialScenes = MenuSlots ("SpecialScene", background.transform, 4, null);
		background.scenes = MenuSlots ("Scene", background.transform, 3, null);
		foreach (GameObject scene in background.scenes) {
			// Each regular scene gets a Prop whose UpdateColor drives a MeshRenderer on the same
			// object, with gray as its color.
			UpdateColor prop = Obj<UpdateColor> ("Prop", scene.transform);
			prop.mesh = prop.gameObject.AddComponent<MeshRenderer> ();
			prop.color = Color.gray;
		}
		MenuRagdollController ragdoll = Obj<MenuRagdollController> ("Ragdoll", background.transform);
		// The six body parts each carry a Rigidbody. Only the first gets UpdateCharacterColor,
		// with a SkinnedMeshRenderer and the color GameData.GetColor(0).
		ragdoll.bodyParts = MenuSlots ("BodyPart", ragdoll.transform, 6, typeof (Rigidbody));
		UpdateCharacterColor body = ragdoll.bodyParts [0].AddComponent<UpdateCharacterColor> ();
		body.mesh = body.gameObject.AddComponent<SkinnedMeshRenderer> ();
		body.color = GameData.GetColor (0);
	}

	/// <summary>
	/// Builds the game setup screens into gui's fields. Screens whose slot arrays must be in place
	/// before Fill are made with Obj, given their slots, then filled and hidden by hand. The rest
	/// go through MenuScreen, which fills them straight away.
	/// </summary>
	static void BuildPlayMenus (MainMenuGUI gui, Transform ui) {
		gui.versusModeSettingsMenu = MenuScreen<VersusModeSettings> ("VersusModeSettingsMenu", ui).gameObject;
		gui.survivalModeSettingsMenu = MenuScreen<SurvivalModeSettings> ("SurvivalModeSettingsMenu", ui).gameObject;
		gui.practiceModeSettingsMenu = MenuScreen<PracticeModeSettings> ("PracticeModeSettingsMenu", ui).gameObject;

		MinigamesModeSettings minigames = MenuScreen<MinigamesModeSettings> ("MinigamesModeSettingsMenu", ui);
		// These lines need matchLimitButton and teamModeButton to hold objects once MenuScreen has
		// filled the screen; a null field would throw a NullReferenceException here. Each object
		// then gets a Button.
		minigames.matchLimitButton.AddComponent<Button> ();
		minigames.teamModeButton.AddComponent<Button> ();
		gui.minigamesModeSettingsMenu = minigames.gameObject;

		MutatorSettings mutators = MenuScreen<MutatorSettings> ("MutatorSettingsMenu", ui);
		// The six mutator option objects each get a Button the same way, so each must hold an
		// object after MenuScreen returns.
		foreach (GameObject option in new [] { mutators.characterMoveSpeedButton, mutators.botDifficultyButton, mutators.maxAmmoButton,
			mutators.weaponPickUpsButton, mutators.weaponPickUpsRespawnTimeButton, mutators.dropMineOnDeathButton }) {
			option.AddComponent<Button> ();
		}
		gui.mutatorSettingsMenu = mutators.gameObject;

		SingleplayerPlayerSelect single = MenuScreen<SingleplayerPlayerSelect> ("SingleplayerModeMenu", ui);
		// The character body object gets an Image and the color text object gets a Text, added
		// after MenuScreen has filled the screen.
		single.playerCharacterBody.AddComponent<Image> ();
		single.playerCharacterColorText.AddComponent<Text> ();
		gui.singleplayerModeMenu = single.gameObject;

		MultiplayerPlayerSelect players = Obj<MultiplayerPlayerSelect> ("MultiplayerPlayerSelectMenu", ui);
		Transform slots = players.transform;
		// Every array here has four slots, one per player, and slot i of each array uses the same
		// index in its name, such as SelectBox2 and JoinText2. Slots made with a type carry that
		// component; the others are bare objects.
		players.playerSelectBoxes = MenuSlots ("SelectBox", slots, 4, null);
		players.playerJoinText = MenuSlots ("JoinText", slots, 4, null);
		players.playerCharacterBody = MenuSlots ("CharacterBody", slots, 4, typeof (Image));
		players.playerCharacterEyes = MenuSlots ("CharacterEyes", slots, 4, null);
		players.playerCharacterColorText = MenuSlots ("CharacterColorText", slots, 4, typeof (Text));
		players.playerTeamColor = MenuSlots ("TeamColor", slots, 4, typeof (Image));
		players.playerTeamText = MenuSlots ("TeamText", slots, 4, typeof (Text));
		players.playerChooseCharacterColorText = MenuSlots ("ChooseColorText", slots, 4, null);
		players.playerChooseTeamText = MenuSlots ("ChooseTeamText", slots, 4, null);
		players.playerReadyText = MenuSlots ("ReadyText", slots, 4, null);
		// Fill runs only once every slot array is set, and then the screen is hidden.
		Fill (players).gameObject.SetActive (false);
		gui.multiplayerPlayerSelectMenu = players.gameObject;

		MultiplayerBotSelect bots = Obj<MultiplayerBotSelect> ("MultiplayerBotSelectMenu", ui);
		slots = bots.transform;
		bots.characterSelectBoxes = MenuSlots ("SelectBox", slots, 4, null);
		bots.characterNameText = MenuSlots ("NameText", slots, 4, typeof (Text));
		bots.characterBody = MenuSlots ("CharacterBody", slots, 4, typeof (Image));
		bots.characterEyes = MenuSlots ("CharacterEyes", slots, 4, null);
		bots.characterTeamColor = MenuSlots ("TeamColor", slots, 4, typeof (Image));
		bots.characterTeamText = MenuSlots ("TeamText", slots, 4, typeof (Text));
		bots.characterChooseTeamText = MenuSlots ("ChooseTeamText", slots, 4, null);
		bots.characterReadyText = MenuSlots ("ReadyText", slots, 4, null);
		Fill (bots).gameObject.SetActive (false);
		gui.multiplayerBotSelectMenu = bots.gameObject;

		// The ten built-in levels, the random one, then the panel that every custom level shares.
		MultiplayerLevelSelect levels = Obj<MultiplayerLevelSelect> ("MultiplayerLevelSelectMenu", ui);
		// The twelve slots are named Level0 to Level11, all direct children of the screen.
		levels.levels = MenuSlots ("Level", levels.transform, 12, null);
		SetField (levels, "data", levels.gameObject.AddComponent<LevelEditorData> ());
		SetField (levels, "laboratoryOriginalImage", new Sprite { name = "Laboratory" });
		// Fill runs first, then MenuFillSerialized. The latter skips data, because data already
		// holds the live LevelEditorData component added above.
		MenuFillSerialized (Fill (levels)).gameObject.SetActive (false);
		gui.multiplayerLevelSelectMenu = levels.gameObject;
	}

	/// <summary>
	/// Builds the options hub and its settings screens into gui's fields. The display confirm
	/// screen is made before the display screen so the latter can be pointed at it.
	/// </summary>
	static void BuildOptionMenus (MainMenuGUI gui, Transform ui) {
		gui.optionsMenu = Obj ("OptionsMenu", ui);
		gui.gameplaySettingsMenu = MenuScreen<OptionsGameplay> ("GameplaySettingsMenu", ui).gameObject;
		gui.graphicsSettingsMenu = MenuScreen<OptionsGraphics> ("GraphicsSettingsMenu", ui).gameObject;
		gui.postProcessingEffectsSettingsMenu = MenuScreen<OptionsPostProcessingEffects> ("PostProcessingEffectsSettingsMenu", ui).gameObject;
		gui.audioLanguageSettingsMenu = MenuScreen<OptionsAudioLanguage> ("AudioLanguageSettingsMenu", ui).gameObject;
		gui.controlsMenu = MenuScreen<ControlsUI> ("ControlsMenu", ui).gameObject;
		gui.deleteDataMenu = MenuScreen<OptionsDeleteData> ("DeleteDataMenu", ui).gameObject;

		// The confirm screen reverts through its Cancel button, which goes back to the display screen.
		OptionsDisplayConfirm confirm = MenuScreen<OptionsDisplayConfirm> ("DisplayConfirmMenu", ui);
		// UnityEvent listeners run in the order they were added. A click on Cancel therefore first
		// runs CancelSettings on the confirm screen and only then leaves it through
		// ExitCancelDisplayConfirmMenu. This needs cancelButton to hold a Button after
		// MenuScreen's Fill.
		confirm.cancelButton.onClick.AddListener (confirm.CancelSettings);
		confirm.cancelButton.onClick.AddListener (gui.ExitCancelDisplayConfirmMenu);
		gui.displayConfirmMenu = confirm.gameObject;
		OptionsDisplay display = MenuScreen<OptionsDisplay> ("DisplaySettingsMenu", ui);
		display.confirmMenu = confirm;
		gui.displaySettingsMenu = display.gameObject;
	}

	// A menu screen carrying its script with its placeholders, built hidden: MainMenuGUI shows it.
	static T MenuScreen<T> (string name, Transform parent) where T : Component {
		// Fill runs before the screen is hidden. The component is returned rather than its object,
		// so callers can set fields on it before taking gameObject.
		T screen = Fill (Obj<T> (name, parent));
		screen.gameObject.SetActive (false);
		return screen;
	}

	// A leaderboard screen with its ten rows.
	static T MenuLeaderboard<T> (string name, Transform parent) where T : Component {
		T board = Obj<T> (name, parent);
		// Each field name doubles as the Text name prefix. For example, rankings gets rankings0 to
		// rankings9, and likewise players and scores, all direct children of the board. The three
		// arrays are set before Fill runs.
		foreach (string rows in new [] { "rankings", "players", "scores" }) {
			SetField (board, rows, MenuTexts (rows, board.transform, 10));
		}
		Fill (board).gameObject.SetActive (false);
		return board;
	}

	// A list of the saved custom levels of the level editor menu, with the button template it copies.
	static LevelEditorLevelsMenu MenuLevelsList (string name, Transform parent) {
		LevelEditorLevelsMenu list = Obj<LevelEditorLevelsMenu> (name, parent);
		// Every list starts as a load list; a caller that wants another kind flips the flags
		// afterwards.
		list.isLoadMenu = true;
		SetField (list, "data", list.gameObject.AddComponent<LevelEditorData> ());
		// The level button template is wired back to its list and given a Text child. It is then
		// deactivated before becoming resultTemplate, so only its copies show.
		LevelEditorLevelsData entry = Obj<LevelEditorLevelsData> ("LevelButton", list.transform);
		SetField (entry, "levelsMenu", list);
		SetField (entry, "levelText", Obj<Text> ("Text", entry.transform));
		entry.gameObject.SetActive (false);
		SetField (list, "resultTemplate", entry.gameObject);
		// MenuFillSerialized skips data and resultTemplate, which already hold live objects, and
		// blanks the other empty serialized private fields.
		MenuFillSerialized (list).gameObject.SetActive (false);
		return list;
	}

	static Text[] MenuTexts (string name, Transform parent, int count) {
		// Makes count Texts named name plus index under parent. For example, ("BotKills", page, 4)
		// gives BotKills0 to BotKills3. A count of zero gives an empty array.
		Text[] texts = new Text[count];
		for (int i = 0; i < count; i++) {
			texts [i] = Obj<Text> (name + i, parent);
		}
		return texts;
	}

	// Placeholders for an array field, each carrying the given part (an Image, a Text, ...) if any.
	static GameObject[] MenuSlots (string name, Transform parent, int count, System.Type part) {
		GameObject[] slots = new GameObject[count];
		// Slot names follow the same name-plus-index rule as MenuTexts. With part null each slot
		// stays a bare object; otherwise AddComponent(part) adds one component of that type to
		// each slot.
		for (int i = 0; i < count; i++) {
			slots [i] = Obj (name + i, parent);
			if (part != null) {
				slots [i].AddComponent (part);
			}
		}
		return slots;
	}

	// Fill for the private [SerializeField] fields.
	static T MenuFillSerialized<T> (T owner) where T : Component {
		// GetFields with Instance and NonPublic returns the non-public fields the runtime type
		// declares, plus inherited protected or internal ones. Private fields of base classes are
		// not returned, so they are never filled here.
		foreach (FieldInfo f in owner.GetType ().GetFields (BindingFlags.Instance | BindingFlags.NonPublic)) {
			// && binds tighter than ||. A field is skipped when it lacks [SerializeField], or when
			// it holds a UnityEngine.Object that converts to true. A destroyed object converts to
			// false and is filled again. Null and non-Object values go on to Blank.
			if (!f.IsDefined (typeof (SerializeField)) || f.GetValue (owner) is Object o && o) {
				continue;
			}
			object value = Blank (f.FieldType, f.Name, owner.transform);
			// When Blank gives null, for a type it has nothing for, the field keeps its value.
			if (value != null) {
				f.SetValue (owner, value);
			}
		}
		return owner;
	}
}
