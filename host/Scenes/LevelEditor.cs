// The builder of the level editor scene, and the objects the custom-level scene "Level_Laboratory" needs
// to rebuild a saved level: the editor's object pool with an editor and a level version of every object.
using System;
using System.Collections.Generic;
using LapinerTools.Steam.UI;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.EventSystems;

public static partial class Scenes {

	// The layer of the placed editor objects, the only ones the editor's placement and delete boxes see.
	const int EditorObjectLayer = 11;

	static partial void RegisterLevelEditor () {
		Engine.RegisterScene ("LevelEditor_Laboratory", BuildLevelEditor);
	}

	static void BuildLevelEditor () {
		Obj<EventSystem> ("EventSystem");
		BuildMenuCamera ();
		AddObjectPooler ();

		// The laboratory floor, its top at height 0: the cursor stays over it and spawns stand on it.
		BoxCollider floor = Obj<BoxCollider> ("Floor");
		floor.gameObject.layer = SolidLayer;
		floor.center = new Vector3 (0f, -0.5f, 0f);
		floor.size = new Vector3 (26f, 1f, 26f);

		GameObject go = Obj ("LevelEditorControl");
		go.AddComponent<AudioSource> ();
		LevelEditorControl control = go.AddComponent<LevelEditorControl> ();
		control.objects = EditorObjectPooler ();
		control.data = go.AddComponent<LevelEditorData> ();
		// Unity gives a serializable field its object; the save fills it.
		control.data.objectList = new LevelEditorObjectDatabase ();
		// The cursor's reset point, (0, 0, 100) in its parent, is the middle of the floor.
		Transform cursorParent = Obj ("CursorParent").transform;
		cursorParent.position = new Vector3 (0f, 0f, -100f);
		control.cursorLE = Obj ("Cursor", cursorParent).transform;
		SetField (control, "cursorMesh", Obj<MeshRenderer> ("CursorMesh", control.cursorLE));
		SetField (control, "cursorMeshMaterial", new [] { new Material ((Shader)null) { name = "Free" }, new Material ((Shader)null) { name = "Blocked" } });
		control.objectsParent = Obj ("Objects").transform;
		control.levelObjectsParent = Obj ("LevelObjects").transform;
		AudioMixer mixer = new AudioMixer ();
		control.masterSilentAudioSnapshot = mixer.AddSnapshot ("MasterSilent");
		control.musicAudioSnapshots = VolumeSnapshots (mixer, "Music");
		control.sfxAudioSnapshots = VolumeSnapshots (mixer, "SFX");
		control.layerMaskLevelEditorObjects = 1 << EditorObjectLayer;
		control.layerMaskGrounded = 1 << SolidLayer;
		control.layerMaskLevel = 1 << SolidLayer;
		control.layerMaskAim = 1 << CharacterLayer;
		control.layerMaskLevelProps = 1 << PropLayer;
		control.guiComp = LevelEditorMenus ();
		MenuFillSerialized (control);
	}

	// LevelEditorGUI with its menus; the ones with scripts of their own are built hidden, as the GUI
	// shows them.
	static LevelEditorGUI LevelEditorMenus () {
		LevelEditorGUI gui = Obj<LevelEditorGUI> ("LevelEditorGUI");
		Transform ui = gui.transform;
		SetField (gui, "saveMenu", EditorMenu<LevelEditorSaveMenu> ("SaveMenu", ui).gameObject);
		SetField (gui, "overwriteFileSaveMenu", EditorMenu<LevelEditorOverwriteSaveMenu> ("OverwriteFileSaveMenu", ui).gameObject);
		LevelEditorUpload upload = Obj<LevelEditorUpload> ("UploadLevelMenu", ui);
		SetField (upload, "steamWorkshopComp", Fill (Obj<SteamWorkshopUIUpload> ("SteamWorkshopUpload", upload.transform)));
		MenuFillSerialized (upload).gameObject.SetActive (false);
		SetField (gui, "uploadLevelMenu", upload.gameObject);
		SetField (gui, "uploadCompleteMenu", EditorMenu<LevelEditorUploadComplete> ("UploadCompleteMenu", ui).gameObject);
		return MenuFillSerialized (gui);
	}

	static T EditorMenu<T> (string name, Transform parent) where T : Component {
		T menu = MenuFillSerialized (Obj<T> (name, parent));
		menu.gameObject.SetActive (false);
		return menu;
	}

	// What CreateCustomLevel needs in "Level_Laboratory": the level reader, the object pool and the
	// parent of the rebuilt objects. Push blocks are made under the pool's objects, so the ObjectPooler
	// must be made first.
	public static void AddCustomLevelObjects () {
		CreateCustomLevel custom = Obj<CreateCustomLevel> ("CreateCustomLevel");
		custom.data = custom.gameObject.AddComponent<LevelEditorData> ();
		custom.objects = EditorObjectPooler ();
		custom.levelObjectsParent = Obj ("LevelObjects").transform;
	}

	// For every object type, the pool's "le" field holds the editor version and its "l" field the
	// level version.
	static LevelEditorObjectPooler EditorObjectPooler () {
		LevelEditorObjectPooler pooler = Obj<LevelEditorObjectPooler> ("LevelEditorObjectPooler");
		foreach (GameData.LevelEditorObjects type in Enum.GetValues (typeof (GameData.LevelEditorObjects))) {
			if (type == GameData.LevelEditorObjects._) {
				continue;
			}
			string name = type.ToString ();
			name = char.ToUpper (name [0]) + name.Substring (1);
			typeof (LevelEditorObjectPooler).GetField ("le" + name).SetValue (pooler, EditorObjectPrefab (type));
			typeof (LevelEditorObjectPooler).GetField ("l" + name).SetValue (pooler, LevelObjectPrefab (type));
		}
		return pooler;
	}

	// The editor version: a unit box standing on its pivot, on the layer the editor's boxes test.
	static GameObject EditorObjectPrefab (GameData.LevelEditorObjects type) {
		GameObject go = Prefab ("LE " + type);
		go.layer = EditorObjectLayer;
		LevelEditorObject editorObject = go.AddComponent<LevelEditorObject> ();
		editorObject.objectType = type;
		editorObject.objectSize = Vector3.one;
		go.AddComponent<BoxCollider> ().center = new Vector3 (0f, 0.5f, 0f);
		return go;
	}

	// The level props that the editor names otherwise.
	static readonly Dictionary<string, GameData.LevelProps> EditorPropNames = new Dictionary<string, GameData.LevelProps> {
		{ "barricade", GameData.LevelProps.stopBarricade }, { "barrier", GameData.LevelProps.stopBarrier },
		{ "metalBeam", GameData.LevelProps.beam }, { "boulder", GameData.LevelProps.quarryBoulder },
		{ "stoneFenceStraight", GameData.LevelProps.stoneWallStraight }, { "stoneFenceCorner", GameData.LevelProps.stoneWallCorner },
		{ "stoneFenceEnd", GameData.LevelProps.stoneWallEnd }, { "woodenSpikedFenceStraight", GameData.LevelProps.woodenSpikeWall },
		{ "lightStickLong", GameData.LevelProps.mazeLightStickLong }, { "lightStickShort", GameData.LevelProps.mazeLightStickShort },
		{ "metalPillar", GameData.LevelProps.metalPillarSingle }, { "stonePillarLarge", GameData.LevelProps.pillarLarge },
		{ "stonePillarSmall", GameData.LevelProps.pillarSmall }, { "cubeTree", GameData.LevelProps.fieldTree },
		{ "metalWallHighSingle1", GameData.LevelProps.metalWallHighSingle }, { "metalWallHighSingle2", GameData.LevelProps.metalWallHighSingleAlt }
	};

	// The props LevelProp moves by their rigidbody.
	static readonly GameData.LevelProps[] LooseProps = {
		GameData.LevelProps.stopBarricade, GameData.LevelProps.quarryBoulder, GameData.LevelProps.bin, GameData.LevelProps.bucket,
		GameData.LevelProps.chair, GameData.LevelProps.crateLarge, GameData.LevelProps.crateSmall, GameData.LevelProps.shoeRack,
		GameData.LevelProps.tubeLoose, GameData.LevelProps.woodenDummy
	};

	// The level version, made of the classes the level code finds by tag: a spawn position, floor
	// pieces, a LevelProp, a LevelTrap or a WeaponPickUp.
	static GameObject LevelObjectPrefab (GameData.LevelEditorObjects type) {
		string name = type.ToString ();
		GameObject go = Prefab (name);
		BoxCollider box = go.AddComponent<BoxCollider> ();
		box.center = new Vector3 (0f, 0.5f, 0f);
		if (type == GameData.LevelEditorObjects.spawn) {
			go.tag = "SpawnPosition";
			go.AddComponent<SpawnPosition> ().meshes = new [] { Obj ("Mesh", go.transform) };
		} else if (type < GameData.LevelEditorObjects.barricade) {
			go.layer = SolidLayer;
		} else if (type < GameData.LevelEditorObjects.arrowStatue) {
			go.tag = "LevelProp";
			go.layer = PropLayer;
			LevelProp prop = Fill (go.AddComponent<LevelProp> ());
			GameData.LevelProps propType;
			prop.levelProp = EditorPropNames.TryGetValue (name, out propType) ? propType : (GameData.LevelProps)Enum.Parse (typeof (GameData.LevelProps), name);
			if (Array.IndexOf (LooseProps, prop.levelProp) >= 0) {
				go.AddComponent<Rigidbody> ();
			} else if (prop.levelProp == GameData.LevelProps.bush) {
				go.AddComponent<Animator> ();
			}
		} else if (type < GameData.LevelEditorObjects.katanaPickUp) {
			LevelTrapPrefab (go, type);
		} else {
			go.tag = "WeaponPickup";
			box.isTrigger = true;
			go.AddComponent<AudioSource> ();
			WeaponPickUp pickUp = Fill (go.AddComponent<WeaponPickUp> ());
			string kind = name.Replace ("PickUp", "").Replace ("Bullet", "");
			pickUp.type = kind == "pistol" ? GameData.WeaponPickupType.bullet : (GameData.WeaponPickupType)Enum.Parse (typeof (GameData.WeaponPickupType), kind);
		}
		return go;
	}

	// A trap with the parts LevelTrap and its helper fetch for that kind.
	static void LevelTrapPrefab (GameObject go, GameData.LevelEditorObjects type) {
		go.tag = "LevelTrap";
		go.AddComponent<AudioSource> ();
		go.AddComponent<Animator> ();
		LevelTrap trap = Fill (go.AddComponent<LevelTrap> ());
		switch (type) {
		case GameData.LevelEditorObjects.arrowStatue:
			trap.levelTrap = GameData.LevelTraps.arrowTrapStatue;
			go.GetComponent<BoxCollider> ().isTrigger = true;
			Fill (go.AddComponent<ArrowTrapStatue> ()).eyesMaterials = new [] { new Material ((Shader)null) { name = "EyesOff" }, new Material ((Shader)null) { name = "EyesOn" } };
			return;
		case GameData.LevelEditorObjects.explosiveBarrel:
			go.AddComponent<Rigidbody> ();
			break;
		case GameData.LevelEditorObjects.fireTrap:
			Fill (go.AddComponent<FireTrap> ());
			break;
		case GameData.LevelEditorObjects.rockCrusher:
			trap.rockCrusherComp = Fill (go.AddComponent<RockCrusher> ());
			trap.rockCrusherComp.levelTrapComp = trap;
			break;
		}
		trap.levelTrap = (GameData.LevelTraps)Enum.Parse (typeof (GameData.LevelTraps), type.ToString ());
	}
}
