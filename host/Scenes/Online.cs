// The builders of the online scenes: "Network_Main", whose NetworkControlChecker creates the network
// controller (NetworkControl, NetworkMenuGUI, CustomLobbyManager, CustomNetworkManager and their menus),
// and the network level "Network_Level_Finale" with its NetworkObjectPooler and start positions.
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Audio;
using UnityEngine.EventSystems;
using UnityEngine.Networking;
using UnityEngine.PostProcessing;
using UnityEngine.UI;

public static partial class Scenes {

	// The controller and the lobby and game player prefabs it holds live on across scene loads, as
	// prefab assets do: the controller keeps itself through every network scene.
	static GameObject networkControllerPrefab;

	static partial void RegisterOnline () {
		// Each scene name maps to its builder. The same names are set as the lobby manager's
		// lobbyScene, offlineScene and playScene below.
		Engine.RegisterScene ("Network_Main", BuildNetworkMain);
		Engine.RegisterScene ("Network_Level_Finale", BuildNetworkLevel);
	}

	static void BuildNetworkMain () {
		Obj<EventSystem> ("EventSystem");
		// The ! test uses Unity's bool conversion, so the prefab is built on the first run and
		// rebuilt only if it was destroyed. Later runs hand the same object to a new
		// NetworkControlChecker.
		if (!networkControllerPrefab) {
			networkControllerPrefab = NetworkControllerPrefab ();
		}
		Obj<NetworkControlChecker> ("NetworkControlChecker").networkController = networkControllerPrefab;
	}

	static GameObject NetworkControllerPrefab () {
		GameObject root = Obj ("NetworkPrefabs");
		// The root is deactivated before any child is added. The controller and player prefabs
		// under it are therefore inactive in the hierarchy, and their components get no Awake or
		// Start while they sit there. DontDestroyOnLoad then keeps the root and everything under
		// it across scene loads.
		root.SetActive (false);
		Object.DontDestroyOnLoad (root);
		GameObject go = Obj ("NetworkController", root.transform);
		Transform t = go.transform;

		NetworkControl control = go.AddComponent<NetworkControl> ();
		// One mixer supplies all four snapshot sets here, unlike the menu scene's separate music
		// and effects mixers.
		AudioMixer mixer = new AudioMixer ();
		control.masterSilentAudioSnapshot = mixer.AddSnapshot ("MasterSilent");
		control.musicAudioSnapshots = VolumeSnapshots (mixer, "Music");
		control.levelAudioSnapshots = VolumeSnapshots (mixer, "Level");
		control.sfxAudioSnapshots = VolumeSnapshots (mixer, "SFX");
		Fill (control);

		NetworkMenuGUI gui = go.AddComponent<NetworkMenuGUI> ();
		control.guiComp = gui;
		gui.manualConnectionMenu = Obj ("ManualConnectionMenu", t);
		gui.lobbyListMenu = Obj ("LobbyListMenu", t);
		gui.lobbyMenu = Obj ("LobbyMenu", t);
		// Five lobby list rows of three Texts each. The Button and LobbyId are components on the
		// row itself, not children, so the texts stay the row's children 0 to 2.
		gui.lobbyListEntries = new GameObject[5];
		for (int i = 0; i < gui.lobbyListEntries.Length; i++) {
			gui.lobbyListEntries [i] = NetworkRow ("LobbyEntry" + i, gui.lobbyListMenu.transform, 3);
			gui.lobbyListEntries [i].AddComponent<Button> ();
			gui.lobbyListEntries [i].AddComponent<LobbyId> ();
		}
		// Four lobby character rows of four Texts each, with no extra components.
		gui.lobbyCharacters = new GameObject[4];
		for (int i = 0; i < gui.lobbyCharacters.Length; i++) {
			gui.lobbyCharacters [i] = NetworkRow ("LobbyCharacter" + i, gui.lobbyMenu.transform, 4);
		}
		Fill (gui);
		// The manual connection screen is built under its menu only after gui is filled, and is
		// filled on its own.
		Fill (Obj<NetworkManualConnection> ("ManualConnection", gui.manualConnectionMenu.transform));

		CustomLobbyManager lobby = go.AddComponent<CustomLobbyManager> ();
		// The lobby gets the gui and the control gets the lobby, so each side can reach the other.
		SetField (lobby, "guiComp", gui);
		SetField (control, "lobbyComp", lobby);
		lobby.hostMenu = Obj ("HostMenu", gui.lobbyMenu.transform);
		lobby.playerMenu = Obj ("PlayerMenu", gui.lobbyMenu.transform);
		// The host's start and the guest's ready button: a click marks this player ready, publishes
		// it to the lobby and sends the local lobby player's ready message, which the countdown waits for.
		lobby.hostStartButton = Obj ("StartButton", lobby.hostMenu.transform);
		lobby.playerReadyButton = Obj ("ReadyButton", lobby.playerMenu.transform);
		foreach (GameObject button in new [] { lobby.hostStartButton, lobby.playerReadyButton }) {
			// The listener finds the local lobby player with Enumerable.First, and the predicate
			// skips null slots. If no slot holds a local player, First throws
			// InvalidOperationException after playerReady and UpdatePlayerReady have already run,
			// and no ready message is sent.
			button.AddComponent<Button> ().onClick.AddListener (() => {
				NetworkControl.instance.playerReady = true;
				CustomLobbyManager.instance.UpdatePlayerReady ();
				CustomLobbyManager.instance.lobbySlots.First (p => p != null && p.isLocalPlayer).SendReadyToBeginMessage ();
			});
		}
		// Fill for the fields the class declares; the inherited manager fields (prefabs, match maker)
		// are set below or stay empty.
		foreach (FieldInfo f in typeof (CustomLobbyManager).GetFields (BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly)) {
			if (f.GetValue (lobby) == null) {
				f.SetValue (lobby, Blank (f.FieldType, f.Name, t));
			}
		}
		// The three scene names match those registered in RegisterOnline, so the lobby and offline
		// scene is Network_Main and a match loads Network_Level_Finale.
		lobby.lobbyScene = "Network_Main";
		lobby.offlineScene = "Network_Main";
		lobby.playScene = "Network_Level_Finale";
		// The lobby player prefab sits under the inactive root with a NetworkIdentity beside its
		// NetworkLobbyPlayer. The game player prefab is built under the same root.
		GameObject lobbyPlayer = Obj ("LobbyPlayer", root.transform);
		lobbyPlayer.AddComponent<NetworkIdentity> ();
		lobby.lobbyPlayerPrefab = lobbyPlayer.AddComponent<NetworkLobbyPlayer> ();
		lobby.gamePlayerPrefab = NetworkPlayerPrefab (root.transform);

		// CustomNetworkManager is added last, on the same object as the control, gui and lobby
		// manager.
		go.AddComponent<CustomNetworkManager> ();
		return go;
	}

	// An entry of a menu list: the texts the code reads as its children 0, 1, ...
	static GameObject NetworkRow (string name, Transform parent, int texts) {
		GameObject row = Obj (name, parent);
		for (int i = 0; i < texts; i++) {
			Obj<Text> ("Text" + i, row.transform);
		}
		return row;
	}

	// The network player: body, animator states with the network hooks, weapons in their holders.
	static GameObject NetworkPlayerPrefab (Transform parent) {
		GameObject go = Obj ("NetworkPlayer", parent);
		Transform t = go.transform;
		go.tag = "Player";
		go.AddComponent<NetworkIdentity> ();
		// Each clip string is a trigger followed by the states it plays. "attack attack" means the
		// attack trigger plays the attack state once and then returns to idle, and each hook is
		// attached to the state of the same name. Unlike the local character, there is no throw
		// clip.
		Animator anim = AnimatorWith (go, new [] { "attack attack", "defend defend", "rangedAttack rangedAttack", "roll roll" },
			("attack", ScriptableObject.CreateInstance<NetworkCharacterAttackAnim> ()),
			("defend", ScriptableObject.CreateInstance<NetworkCharacterDefendAnim> ()),
			("rangedAttack", ScriptableObject.CreateInstance<NetworkCharacterRangedAttackAnim> ()),
			("roll", ScriptableObject.CreateInstance<NetworkCharacterRollAnimComplete> ()));
		// NetworkAnimator is pointed at the animator made just above on the same object.
		go.AddComponent<NetworkAnimator> ().animator = anim;
		go.AddComponent<CharacterController> ();
		go.AddComponent<CapsuleCollider> ();
		go.AddComponent<NavMeshAgent> ();
		go.AddComponent<AudioSource> ();

		NetworkPlayerController player = go.AddComponent<NetworkPlayerController> ();
		SetField (player, "mesh", Obj<SkinnedMeshRenderer> ("Mesh", t));
		// bodyParts is an empty array and dashEffect holds a single trail.
		SetField (player, "bodyParts", new GameObject[0]);
		SetField (player, "dashEffect", new [] { Obj<TrailRenderer> ("DashEffect", t) });
		ParticleSystem dust = Obj<ParticleSystem> ("WalkingDust", t);
		dust.gameObject.AddComponent<ParticleSystemRenderer> ();
		SetField (player, "walkingDustParticles", dust);
		Transform meleeHolder = Obj ("MeleeWeaponHolder", t).transform;
		Transform rangedHolder = Obj ("RangedWeaponHolder", t).transform;
		SetField (player, "meleeWeaponHand", Obj ("MeleeWeaponHand", t).transform);
		SetField (player, "rangedWeaponHand", Obj ("RangedWeaponHand", t).transform);
		SetField (player, "meleeWeaponHolder", meleeHolder);
		SetField (player, "rangedWeaponHolder", rangedHolder);
		SetField (player, "playerCape", Obj ("Cape", t));
		GameObject canvas = Obj ("PlayerCanvas", t);
		SetField (player, "playerCanvas", canvas);
		SetField (player, "playerNameText", Obj<Text> ("Name", canvas.transform));
		SetField (player, "playerScoreText", Obj<Text> ("Score", canvas.transform));

		// The katana is a child of the melee holder. Its two BoxColliders sit on one object and
		// are told apart only by the field each is assigned to. Its weaponHolder is the player
		// root.
		GameObject katana = Obj ("Katana", meleeHolder);
		katana.tag = "MeleeWeapon";
		katana.AddComponent<Animator> ();
		katana.AddComponent<Rigidbody> ();
		katana.AddComponent<AudioSource> ();
		NetworkMeleeWeaponController melee = katana.AddComponent<NetworkMeleeWeaponController> ();
		melee.weaponType = GameData.MeleeWeaponType.katana;
		melee.triggerCollider = katana.AddComponent<BoxCollider> ();
		melee.normalCollider = katana.AddComponent<BoxCollider> ();
		melee.weaponHolder = go;
		Fill (melee);
		// The katana reaches the player twice: as the public meleeWeapon object and, through
		// SetField, as the meleeWeaponController component.
		player.meleeWeapon = katana;
		SetField (player, "meleeWeaponController", melee);

		// The gun sits in the ranged holder with its own AudioSource as audioComp, and its
		// weaponHolder points back at the player root.
		NetworkRangedWeaponController gun = Obj<NetworkRangedWeaponController> ("RangedWeapon", rangedHolder);
		gun.tag = "RangedWeapon";
		SetField (gun, "audioComp", gun.gameObject.AddComponent<AudioSource> ());
		gun.weaponHolder = go;
		Fill (gun);
		SetField (player, "rangedWeapon", gun);
		return go;
	}

	static void BuildNetworkLevel () {
		Camera cam = Obj<Camera> ("Main Camera");
		cam.tag = "MainCamera";
		cam.gameObject.AddComponent<PostProcessingBehaviour> ().profile = ScriptableObject.CreateInstance<PostProcessingProfile> ();
		// The ScreenshotController is present but added disabled.
		cam.gameObject.AddComponent<ScreenshotController> ().enabled = false;
		cam.gameObject.AddComponent<CameraController> ();

		for (int i = 0; i < 4; i++) {
			// Four start positions sit on a circle of radius 8 around the origin, a quarter turn
			// apart. Rotating (0, 0, 8) about y by 0, 90, 180 and 270 degrees gives (0, 0, 8), (8,
			// 0, 0), (0, 0, -8) and (-8, 0, 0).
			Obj<NetworkStartPosition> ("StartPosition" + i).transform.position = Quaternion.Euler (0f, 90f * i, 0f) * new Vector3 (0f, 0f, 8f);
		}

		NetworkObjectPooler pooler = Obj<NetworkObjectPooler> ("NetworkObjectPooler");
		pooler.pooledObjects = Obj ("PooledObjects", pooler.transform).transform;
		// Seven server bullet prefabs are made, one per bullet type, each named after its field.
		pooler.serverPistolBullet = NetworkBulletPrefab ("ServerPistolBullet", GameData.BulletType.pistol);
		pooler.serverArrowBullet = NetworkBulletPrefab ("ServerArrowBullet", GameData.BulletType.arrow);
		pooler.serverDiscBullet = NetworkBulletPrefab ("ServerDiscBullet", GameData.BulletType.disc);
		pooler.serverMineBullet = NetworkBulletPrefab ("ServerMineBullet", GameData.BulletType.mine);
		pooler.serverBounceBullet = NetworkBulletPrefab ("ServerBounceBullet", GameData.BulletType.bounce);
		pooler.serverGrenadeBullet = NetworkBulletPrefab ("ServerGrenadeBullet", GameData.BulletType.grenade);
		pooler.serverRocketBullet = NetworkBulletPrefab ("ServerRocketBullet", GameData.BulletType.rocket);

		// The effects are the local level's.
		GameObject ragdoll = Prefab ("Ragdoll");
		RagdollController ragdollComp = ragdoll.AddComponent<RagdollController> ();
		ragdollComp.mesh = Obj<SkinnedMeshRenderer> ("Mesh", ragdoll.transform);
		ragdollComp.metarig = Obj ("Metarig", ragdoll.transform);
		// The network ragdoll gets Mesh and Metarig children but an empty bodyParts array.
		ragdollComp.bodyParts = new GameObject[0];
		pooler.ragdoll = ragdoll;
		pooler.discMesh = TimedPrefab ("DiscMesh", 10f);
		pooler.arrowMesh = TimedPrefab ("ArrowMesh", 10f);
		pooler.pixelatedEffect = TimedPrefab ("PixelatedEffect", 0.5f);
		pooler.bloodParticle = BloodParticlePrefab ();
		pooler.bulletSmokeTrailParticle = SmokeTrailPrefab ();
		pooler.soundEffectControl = SoundEffectPrefab ();
		// GetFields() with no flags returns public fields. Each GameObject-typed one still null
		// after the assignments above gets a particle prefab named after the field. The null test
		// compares the boxed value by reference, so only fields never assigned are filled.
		foreach (FieldInfo f in typeof (NetworkObjectPooler).GetFields ()) {
			if (f.FieldType == typeof (GameObject) && f.GetValue (pooler) == null) {
				f.SetValue (pooler, ParticlePrefab (f.Name));
			}
		}
	}

	// A server bullet. The prefab is kept inactive, so its pooled copies wake (and start their
	// lifetime) only when a weapon fires them.
	static GameObject NetworkBulletPrefab (string name, GameData.BulletType type) {
		GameObject go = Prefab (name);
		go.SetActive (false);
		go.tag = "Bullet";
		go.AddComponent<NetworkIdentity> ();
		NetworkBulletController bullet = go.AddComponent<NetworkBulletController> ();
		bullet.bulletType = type;
		bullet.isServerBullet = true;
		// rbComp and colliderComp point at the Rigidbody and SphereCollider added on the bullet's
		// own object.
		SetField (bullet, "rbComp", go.AddComponent<Rigidbody> ());
		SetField (bullet, "colliderComp", go.AddComponent<SphereCollider> ());
		// Only the mine gets a second, BoxCollider collider and a MineBullet, which is filled and
		// stored as mineBulletComp.
		if (type == GameData.BulletType.mine) {
			go.AddComponent<BoxCollider> ();
			SetField (bullet, "mineBulletComp", Fill (go.AddComponent<MineBullet> ()));
		}
		bullet.bulletHitSound = new AudioClip ();
		bullet.bulletKillSound = new AudioClip ();
		return go;
	}
}
