/*
 * Drives the level editor through its menus and Rewired input to check placing, counting and
 * deleting objects, the menu's button rules, play testing, saving with overwrite, loading from the
 * main menu, deleting levels, Workshop upload and playing a custom level in the Laboratory. Each
 * test starts from StartToMainMenu and presses actions on player 0, stepping or running the engine
 * so the game reads them. Place and MoveCursor steer the editor cursor one press at a time and
 * assert that it lands exactly on the target. Errors and exceptions logged through Engine.Logged
 * collect in errors, which most tests assert empty at the end.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using LapinerTools.Steam.UI;
using Rewired;
using Steamworks;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LevelEditorTests : GameTest, IDisposable {

	readonly List<string> errors = new List<string> ();
	readonly Action<LogType, string> onLog;

	public LevelEditorTests () {
		// Only errors and exceptions are kept; warnings and plain log lines pass without failing a
		// test.
		onLog = (t, m) => { if (t == LogType.Error || t == LogType.Exception) errors.Add (m); };
		Engine.Logged += onLog;
	}

	/// <summary>
	/// Because the class lists IDisposable itself, a call through that interface reaches this
	/// method, which hides GameTest's Dispose and then calls it. The log handler is removed first.
	/// </summary>
	public new void Dispose () {
		Engine.Logged -= onLog;
		base.Dispose ();
	}

	[Fact]
	public void PlacedAndDeletedObjectsAreCounted () {
		OpenEditor ();
		Place ("spawn", 2, 0);
		// Three turns of 15 degrees give the crate the 45 degrees checked below; it is child 1
		// because it was placed second.
		Place ("crateSmall", -2, 2, 3);
		Place ("fireTrap", 3, 3);
		Place ("katanaPickUp", -3, -3);
		// Counts come in the order spawns, props, traps, weapons, so each of the four kinds of
		// object is counted once.
		Assert.Equal (new [] { 1, 1, 1, 1 }, Counts ());
		Assert.Equal (45f, Editor.objectsParent.GetChild (1).eulerAngles.y, 3);

		// A spawn is refused on an occupied spot.
		Place ("spawn", 2, 0);
		Assert.Equal (4, Editor.objectsParent.childCount);

		// Each spot placed above in turn: the cursor moves onto it and LECancel deletes what
		// stands there.
		foreach (int[] at in new [] { new [] { 2, 0 }, new [] { -2, 2 }, new [] { 3, 3 }, new [] { -3, -3 } }) {
			MoveCursor (at [0], at [1]);
			Input.Press ("LECancel");
			Engine.Step ();
		}
		Engine.Step ();
		Assert.Equal (0, Editor.objectsParent.childCount);
		Assert.Equal (new [] { 0, 0, 0, 0 }, Counts ());
		Assert.False (Editor.oneSpawnPositionCreated);
		Assert.Empty (errors);
	}

	[Theory]
	[InlineData (0, false, false)]
	[InlineData (1, true, false)]
	[InlineData (4, true, true)]
	public void PlayNeedsASpawnAndSaveOrUploadFour (int spawns, bool play, bool save) {
		OpenEditor ();
		for (int i = 0; i < spawns; i++) {
			Place ("spawn", 2 * i - 3, 0);
		}
		OpenMenu ();
		// GetComponentsInChildren skips inactive objects by default, so Single fails unless each
		// of the three buttons is active.
		Button[] buttons = Editor.guiComp.GetComponentsInChildren<Button> ();
		Assert.Equal (play, buttons.Single (b => b.name == "playButton").interactable);
		Assert.Equal (save, buttons.Single (b => b.name == "saveButton").interactable);
		Assert.Equal (save, buttons.Single (b => b.name == "uploadLevelButton").interactable);
	}

	[Fact]
	public void PlayTestingSpawnsThePlayerAndStoppingReturnsToEditing () {
		OpenEditor ();
		Place ("spawn", 4, 2);
		Place ("crateSmall", 0, 3);
		Place ("bounceBulletPickUp", 0, -3);
		Place ("groundSmall", 4, 5);
		OpenMenu ();
		Editor.guiComp.Play ();
		Engine.Run (1f);
		Assert.True (Editor.isTesting);
		PlayerController player = UnityEngine.Object.FindObjectOfType<PlayerController> ();
		// Scaling by (1, 0, 1) drops the height, so only x and z are compared with the spawn's
		// spot (4, 2).
		Assert.Equal (new Vector3 (4f, 0f, 2f), Vector3.Scale (player.transform.position, new Vector3 (1f, 0f, 1f)));
		// The play copy lists objects in the reverse of the order they were placed, so its child 0
		// is the ground piece.
		Assert.Equal (new [] { "Ground - Small", "Bounce Bullet Pick Up", "Crate - Small", "Spawn" }, Children (Editor.levelObjectsParent).Select (t => t.name));
		// While testing, the editor's own objects are all hidden.
		Assert.All (Children (Editor.objectsParent), t => Assert.False (t.gameObject.activeSelf));

		// A bounce bullet taken from a pick-up bounces back off a floor piece it hits.
		WeaponPickUp bounce = UnityEngine.Object.FindObjectOfType<WeaponPickUp> ();
		// Waits up to 16 seconds for the pick-up to become active before the player is made to
		// touch it.
		Assert.True (Engine.RunUntil (() => bounce.active, 16f));
		// The trigger is sent directly rather than walking the player onto the pick-up.
		Engine.SendPhysicsMessage (player.gameObject, "OnTriggerEnter", bounce.GetComponent<Collider> ());
		Input.Press ("Shoot");
		Engine.Step ();
		Engine.Step ();
		BulletController bullet = UnityEngine.Object.FindObjectsOfType<BulletController> ().Single (b => b.gameObject.activeSelf);
		Assert.Equal (GameData.BulletType.bounce, bullet.bulletType);
		// Child 0 of the play copy is "Ground - Small", following the reverse order checked above.
		Engine.SendPhysicsMessage (bullet.gameObject, "OnTriggerEnter", Editor.levelObjectsParent.GetChild (0).GetComponent<Collider> ());
		Assert.True (bullet.gameObject.activeSelf);
		// The bullet staying active and moving toward negative z is what this test treats as a
		// bounce.
		Assert.True (bullet.GetComponent<Rigidbody> ().velocity.z < 0f);

		OpenMenu ();
		Editor.guiComp.StopPlaying ();
		Engine.Step ();
		// Stopping hides the player, empties the play copy and shows the editor's objects again.
		Assert.False (Editor.isTesting);
		Assert.False (player.gameObject.activeSelf);
		Assert.Equal (0, Editor.levelObjectsParent.childCount);
		Assert.All (Children (Editor.objectsParent), t => Assert.True (t.gameObject.activeSelf));
		Assert.Empty (errors);
	}

	[Fact]
	public void SavingWritesTheLevelAndItsPreviewAndAnExistingFileAsksToOverwrite () {
		OpenEditor ();
		PlaceSpawns ();
		OpenMenu ();
		Editor.guiComp.OpenSaveMenu ();
		// The two-letter name "Ab" is refused. The save menu is still open, so the same component
		// is found again, and no file is written.
		Assert.Same (Editor.guiComp.GetComponentInChildren<LevelEditorSaveMenu> (), SaveAs ("Ab", "arena"));
		Assert.False (File.Exists (LevelFile ("arena.xml")));

		SaveAs ("Arena One", "arena");
		// The file holds the four spawns and then the closing entry, whose type prints as "_" and
		// which carries the level's name.
		Assert.Equal (new [] { "spawn", "spawn", "spawn", "spawn", "_" }, ReadLevel ("arena").Select (o => o.objectType.ToString ()));
		Assert.Equal ("Arena One", ReadLevel ("arena").Last ().name);
		Assert.True (File.Exists (LevelFile ("arena.png")));

		OpenMenu ();
		Editor.guiComp.OpenSaveMenu ();
		// Saving under a file name that already exists opens the overwrite menu instead of
		// writing. The file keeps the old name until SaveFile is called on that menu.
		SaveAs ("Arena Two", "arena");
		LevelEditorOverwriteSaveMenu overwrite = Editor.guiComp.GetComponentInChildren<LevelEditorOverwriteSaveMenu> ();
		Assert.Equal ("Arena One", ReadLevel ("arena").Last ().name);
		overwrite.SaveFile ();
		Assert.Equal ("Arena Two", ReadLevel ("arena").Last ().name);
		Assert.False (overwrite.gameObject.activeSelf);
		Assert.Empty (errors);
	}

	[Fact]
	public void ASavedLevelLoadsBackFromTheMainMenuWithEveryObjectAndItsName () {
		OpenEditor ();
		Place ("spawn", 2, 0);
		Place ("crateSmall", -2, 2, 3);
		// Six turns stand the trap at 90 degrees and the pick-up's 20 turns at 300; Layout records
		// these with the positions before saving.
		Place ("bearTrap", 3, 3, 6);
		Place ("rocketBulletPickUp", -3, -3, 20);
		string[] placed = Layout ();
		OpenMenu ();
		Editor.guiComp.OpenSaveMenu ();
		SaveAs ("Round Trip", "round");

		Editor.guiComp.ExitLevelEditor ();
		// Leaving the editor returns to the Main scene; the test waits up to 10 seconds for it and
		// its menu control.
		Assert.True (Engine.RunUntil (() => SceneName == "Main" && MainMenuControl.instance != null, 10f));
		Engine.Step ();
		MainMenuGUI menu = MainMenuControl.instance.GetComponent<MainMenuGUI> ();
		menu.LoadLevelEditorMenu ();
		menu.LoadLevelEditorLoadLevelsMenu ();
		// The only active entry is the level just saved; clicking it opens that level in the
		// editor.
		LevelEditorLevelsData entry = Entries (menu.levelEditorLoadLevelsMenu).Single ();
		Assert.Equal ("Round Trip", entry.GetComponentInChildren<Text> ().text);
		entry.LevelClicked ();
		WaitForEditor ();

		Assert.Equal (placed, Layout ());
		Assert.Equal (new [] { 1, 1, 1, 1 }, Counts ());
		Assert.Equal ("Round Trip", GameData.customLevelNameLE);
		Assert.Empty (errors);
	}

	[Fact]
	public void TheDeleteListRemovesTheClickedLevel () {
		StartToMainMenu ();
		WriteLevel (LevelFile ("first.xml"), "First Level");
		WriteLevel (LevelFile ("second.xml"), "Second Level");
		MainMenuGUI menu = MainMenuControl.instance.GetComponent<MainMenuGUI> ();
		menu.LoadLevelEditorMenu ();
		menu.LoadLevelEditorDeleteLevelsMenu ();
		GameObject list = menu.levelEditorDeleteLevelsMenu;
		// Sorted, because the order of the list is not part of what is checked.
		Assert.Equal (new [] { "First Level", "Second Level" }, Entries (list).Select (e => e.levelName).OrderBy (n => n));

		// Clicking an entry in this list deletes its file. Afterwards only one active entry
		// remains.
		Entries (list).Single (e => e.fileName == "first").LevelClicked ();
		Engine.Step ();
		Assert.False (File.Exists (LevelFile ("first.xml")));
		Assert.Equal ("Second Level", Entries (list).Single ().levelName);
		Assert.Empty (errors);
	}

	[Fact]
	public void UploadingStagesTheLevelAndPublishesItAndCancellingOrFailingRemovesTheStaging () {
		OpenEditor ();
		PlaceSpawns ();
		OpenMenu ();
		Editor.guiComp.OpenSaveMenuForUpload ();
		SaveAs ("Upload Arena", "upload");
		LevelEditorUpload upload = Editor.guiComp.GetComponentInChildren<LevelEditorUpload> ();
		// Saving for upload copies the level into a new folder under Uploads whose name starts
		// with "Content".
		string staged = Directory.GetDirectories (Uploads).Single ();
		Assert.StartsWith ("Content", Path.GetFileName (staged));
		Assert.True (File.Exists (Path.Combine (staged, "upload.xml")));
		SteamWorkshopUIUpload steam = upload.GetComponentInChildren<SteamWorkshopUIUpload> ();
		steam.NAME_INPUT.text = "Upload Arena";
		// Publishing through the local Steam copies the staged level into a single new item folder
		// under its Workshop folder.
		steam.OnUploadButtonClick ();
		Engine.Step ();
		LevelEditorUploadComplete complete = Editor.guiComp.GetComponentInChildren<LevelEditorUploadComplete> ();
		Assert.Contains ("uploaded", complete.GetComponentInChildren<Text> ().text);
		Assert.True (File.Exists (Path.Combine (Directory.GetDirectories (SteamLocal.workshopFolder).Single (), "upload.xml")));
		Editor.guiComp.UploadComplete ();

		// The file exists by now, so the save goes through the overwrite menu on to the upload menu.
		UploadAgain ();
		// The second save for upload made a second staging folder; cancelling removes only that
		// one and leaves the first.
		Assert.Equal (2, Directory.GetDirectories (Uploads).Length);
		upload.CancelLevelUpload ();
		Assert.Equal (new [] { staged }, Directory.GetDirectories (Uploads));

		// With no Workshop folder, publishing fails: the complete screen reports it, and this
		// attempt's staging folder is removed, so only the first remains.
		SteamLocal.workshopFolder = null;
		UploadAgain ();
		steam.OnUploadButtonClick ();
		Engine.Step ();
		Assert.Equal ("Upload failed.", complete.GetComponentInChildren<Text> ().text);
		Assert.Equal (new [] { staged }, Directory.GetDirectories (Uploads));
		Assert.Empty (errors);
	}

	[Fact]
	public void TheWorkshopPopupOnTheMainMenuClosesAfterSixSeconds () {
		StartToMainMenu ();
		MainMenuControl.instance.GetComponent<MainMenuGUI> ().LoadMainMenu ();
		Engine.Step ();
		Assert.NotNull (GameObject.Find ("SteamWorkshopPopup"));
		// The extra tenth of a second is a margin past the six seconds.
		Engine.Run (6.1f);
		Assert.Null (GameObject.Find ("SteamWorkshopPopup"));
	}

	[Fact]
	public void ACustomLevelIsListedAndPlayedInTheLaboratory () {
		StartToMainMenu ();
		// Entry puts every object at z = 2, so the spawn stands at (2, 0, 2) turned 90 degrees.
		WriteLevel (LevelFile ("mine.xml"), "My Level", Entry (GameData.LevelEditorObjects.spawn, 2f, 90f),
			Entry (GameData.LevelEditorObjects.pushBlock, -2f, 0f), Entry (GameData.LevelEditorObjects.katanaPickUp, 4f, 0f));
		// A subscribed workshop item: a folder named by its id, in the folder the start gave the local Steam.
		Directory.CreateDirectory (Path.Combine (SteamLocal.workshopFolder, "123"));
		WriteLevel (Path.Combine (SteamLocal.workshopFolder, "123", "shared.xml"), "Shared Level");

		// Sets up a multiplayer score match with custom levels allowed and player 1 active before
		// the level select opens.
		GameData.gameMode = GameData.GameMode.multiplayer;
		GameData.multiplayerMatchType = GameData.MatchType.score;
		GameData.customLevelsAllowed = true;
		GameData.playersActive [0] = true;
		MainMenuGUI menu = MainMenuControl.instance.GetComponent<MainMenuGUI> ();
		menu.LoadMultiplayerLevelSelectMenu ();
		Text levelName = menu.multiplayerLevelSelectMenu.GetComponentsInChildren<Text> (true).Single (t => t.name == "laboratoryLevelText");
		// The first Left shows the Workshop level and the second shows the user's own level, which
		// Accept then loads.
		Input.Press ("Left");
		Engine.Step ();
		Assert.Equal ("Shared Level", levelName.text);
		Input.Press ("Left");
		Engine.Step ();
		Assert.Equal ("My Level", levelName.text);

		Input.Press ("Accept");
		Assert.True (Engine.RunUntil (() => SceneName == "Level_Laboratory", 10f));
		Engine.Step ();
		Transform level = UnityEngine.Object.FindObjectOfType<CreateCustomLevel> ().levelObjectsParent;
		// Here the objects keep the order they were written in, unlike the editor's reversed play
		// copy.
		Assert.Equal (new [] { "Spawn", "Push Block", "Katana Pick Up" }, Children (level).Select (t => t.name));
		Assert.Equal (new Vector3 (2f, 0f, 2f), level.GetChild (0).position);
		Assert.Equal (90f, level.GetChild (0).eulerAngles.y, 3);
		Assert.Equal ("My Level", GameData.customLevelNameLE);
		Assert.Empty (errors);
	}

	// Helpers.

	static Player Input { get { return ReInput.players.GetPlayer (0); } }

	static LevelEditorControl Editor { get { return LevelEditorControl.instance; } }

	/// <summary>
	/// Saves for upload are staged here, beside the folder holding the user's levels.
	/// </summary>
	string Uploads { get { return Path.Combine (dataPath, "User", "Levels", "Uploads"); } }

	string LevelFile (string file) {
		return Path.Combine (dataPath, "User", "Levels", "User", file);
	}

	// From the main menu into a new level, as the level editor menu's button does.
	void OpenEditor () {
		StartToMainMenu ();
		MainMenuGUI menu = MainMenuControl.instance.GetComponent<MainMenuGUI> ();
		menu.LoadLevelEditorMenu ();
		menu.LoadNewLevelEditorLevel ();
		WaitForEditor ();
	}

	void WaitForEditor () {
		Assert.True (Engine.RunUntil (() => SceneName == "LevelEditor_Laboratory" && Editor != null, 10f));
		// After the editor scene and its control appear within 10 seconds, half a second more
		// passes before any input is sent.
		Engine.Run (0.5f);
	}

	static void OpenMenu () {
		Input.Press ("LEMenu");
		Engine.Step ();
	}

	// Chooses the object in the object menu, moves the cursor there, turns it (15 degrees a press) to
	// the given number of steps and places the object.
	static void Place (string objectName, int x, int z, int turns = 0) {
		Input.Press ("LEObjectMenu");
		Engine.Step ();
		Editor.guiComp.SelectObject (objectName);
		Engine.Run (0.2f);
		MoveCursor (x, z);
		// Presses rotate-right until the cursor's y angle is within 0.1 degree of 15 × turns, for
		// at most 60 presses. For example, 3 turns stop at 45 degrees after three presses.
		// DeltaAngle treats 0 and 360 alike, so 0 turns needs no press.
		for (int i = 0; i < 60 && Mathf.Abs (Mathf.DeltaAngle (Editor.cursorLE.eulerAngles.y, 15f * turns)) > 0.1f; i++) {
			Input.Press ("LERotateRight");
			Engine.Run (0.1f);
		}
		Input.Press ("LEAccept");
		Engine.Step ();
	}

	/// <summary>
	/// Four spawns at x = -3, -1, 1, 3, enough for saving and upload.
	/// </summary>
	static void PlaceSpawns () {
		for (int i = 0; i < 4; i++) {
			Place ("spawn", 2 * i - 3, 0);
		}
	}

	// Moves the cursor a unit a press, with thrust held.
	static void MoveCursor (int x, int z) {
		Input.Hold ("LEThrust", true);
		// Moves along x first and then along z, one press per step, for at most 60 presses. From
		// (0, 0) to (-2, 2) that is two presses left, then two forward. The final assert fails if
		// the target is not reached exactly.
		for (int i = 0; i < 60 && (Editor.cursorLE.position.x != x || Editor.cursorLE.position.z != z); i++) {
			Vector3 p = Editor.cursorLE.position;
			Input.Press (p.x < x ? "LEMoveRight" : p.x > x ? "LEMoveLeft" : p.z < z ? "LEMoveForward" : "LEMoveBackward");
			Engine.Run (0.1f);
		}
		Input.Hold ("LEThrust", false);
		Engine.Step ();
		Assert.Equal (new Vector3 (x, 0f, z), Editor.cursorLE.position);
	}

	// Fills in the open save menu and saves; gives back the menu.
	static LevelEditorSaveMenu SaveAs (string levelName, string fileName) {
		LevelEditorSaveMenu save = Editor.guiComp.GetComponentInChildren<LevelEditorSaveMenu> ();
		save.transform.Find ("levelNameText").GetComponent<InputField> ().text = levelName;
		save.transform.Find ("fileNameText").GetComponent<InputField> ().text = fileName;
		save.SaveFile ();
		// Searched again after saving: if the menu closed, GetComponentInChildren skips it and
		// gives null.
		return Editor.guiComp.GetComponentInChildren<LevelEditorSaveMenu> ();
	}

	static void UploadAgain () {
		Editor.guiComp.OpenSaveMenuForUpload ();
		SaveAs ("Upload Arena", "upload");
		// The file already exists, so the save goes through the overwrite menu, and confirming it
		// there finishes the save.
		Editor.guiComp.GetComponentInChildren<LevelEditorOverwriteSaveMenu> ().SaveFile ();
	}

	static int[] Counts () {
		// Same order as the editor's categories: spawns, props, traps, weapons.
		return new [] { Editor.numberOfSpawns, Editor.numberOfProps, Editor.numberOfTraps, Editor.numberOfWeapons };
	}

	static IEnumerable<Transform> Children (Transform parent) {
		for (int i = 0; i < parent.childCount; i++) {
			yield return parent.GetChild (i);
		}
	}

	// Each placed object's type, position and turn.
	static string[] Layout () {
		// Two decimals for positions and one for the angle, so small float differences after a
		// reload do not fail the comparison.
		return Children (Editor.objectsParent).Select (t => string.Format ("{0} {1:0.00} {2:0.00} {3:0.00} {4:0.0}", t.GetComponent<LevelEditorObject> ().objectType,
			t.position.x, t.position.y, t.position.z, t.eulerAngles.y)).ToArray ();
	}

	static IEnumerable<LevelEditorLevelsData> Entries (GameObject list) {
		// Only active entries count; the lists may hold inactive ones.
		return list.GetComponentsInChildren<LevelEditorLevelsData> ().Where (e => e.gameObject.activeSelf);
	}

	List<LevelEditorObjectData> ReadLevel (string file) {
		using (FileStream stream = File.OpenRead (LevelFile (file + ".xml"))) {
			// Reads the saved XML back with the same serializer type that WriteLevel uses.
			return ((LevelEditorObjectDatabase)new XmlSerializer (typeof (LevelEditorObjectDatabase)).Deserialize (stream)).databaseList;
		}
	}

	static LevelEditorObjectData Entry (GameData.LevelEditorObjects type, float x, float turn) {
		return new LevelEditorObjectData { objectType = type, posX = x, posZ = 2f, rotY = turn };
	}

	// A saved level as the editor writes it: the objects, then the "_" entry with the level's name.
	static void WriteLevel (string path, string levelName, params LevelEditorObjectData[] objects) {
		LevelEditorObjectDatabase level = new LevelEditorObjectDatabase ();
		level.databaseList.AddRange (objects);
		level.databaseList.Add (new LevelEditorObjectData { name = levelName });
		using (FileStream stream = File.Create (path)) {
			new XmlSerializer (typeof (LevelEditorObjectDatabase)).Serialize (stream, level);
		}
	}
}
