// The builder of the singleplayer run's scene: the level GUI, camera and character pool of the levels,
// the goal, the nav mesh builder and the singleplayer pool of rooms, bridges, props, traps, enemies and
// pick-ups that LevelControl lays out into an area.
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.EventSystems;

public static partial class Scenes {

	// The layer of the rooms' floor triggers: out of the solid, spawn and bridge blocker masks.
	public const int SingleplayerRoomLayer = 12;
	// A room's floor is 20 by 20 around its centre; rooms stand 30 apart.
	const float SpRoomSize = 20f;

	static partial void RegisterSingleplayer () {
		Engine.RegisterScene ("Singleplayer_Level_Wasteland", BuildSingleplayer);
	}

	static void BuildSingleplayer () {
		EventSystem events = Obj<EventSystem> ("EventSystem");
		BuildMenuCamera ();
		LevelDesignController design = Obj<LevelDesignController> ("LevelDesignController");
		design.levelMusic = new AudioClip ();
		design.levelImage = new Sprite { name = "Wasteland" };
		AddObjectPooler ();
		LevelGUI (events.gameObject);
		LevelControl level = Object.FindObjectOfType<LevelControl> ();
		level.layerMaskSingleplayerSpawn = 1 << SolidLayer | 1 << PropLayer | 1 << CharacterLayer;
		level.layerMaskSingleplayerBridgeBlockerSpawn = 1 << CharacterLayer;

		GameObject goal = Obj ("SingleplayerLevelGoal");
		goal.tag = "SingleplayerLevelGoal";
		SpBox (goal, Vector3.up, new Vector3 (2f, 2f, 2f), true);
		Obj<LocalNavMeshBuilder> ("NavMeshBuilder").tag = "NavMeshBuilder";

		SingleplayerObjectPooler pool = Obj<SingleplayerObjectPooler> ("SingleplayerObjectPooler");
		pool.pooledObjects = Obj ("PooledObjects", pool.transform).transform;
		pool.ghostSpawnAudio = new AudioClip ();
		pool.levelCompletedAudio = new AudioClip ();
		pool.spawner = Prefab ("Spawner");
		pool.characterSpawner = Prefab ("CharacterSpawner");
		pool.room = SpRoom ();
		pool.bridge = Prefab ("Bridge");
		SpFloor (pool.bridge.transform, new Vector3 (4f, 1f, 30f - SpRoomSize));
		pool.spawnRoomArea = Prefab ("SpawnRoomArea");
		pool.bonusRoomArea = SpBonusArea ();
		pool.bridgeSpike = Prefab ("BridgeSpike");
		SpBox (pool.bridgeSpike, Vector3.up, new Vector3 (4f, 2f, 1f), false).gameObject.layer = SolidLayer;
		pool.solidBlock = SpProp ("SolidBlock", GameData.LevelProps.rock, SolidLayer);
		pool.movableBlock = SpProp ("MovableBlock", GameData.LevelProps.templeBox, PropLayer);
		pool.movableBlock.AddComponent<Rigidbody> ();
		pool.explosiveBarrel = SpExplosiveBarrel ();
		pool.floorSpike = SpFloorSpike ();
		pool.ceilingSpike = SpCeilingSpike ();
		pool.arrowStatue = SpArrowStatue ();
		pool.bulletTrap = SpBulletTrap ();
		pool.lightEnemy = SpEvilRock ();
		pool.mediumEnemy = SpRobotNinja ();
		pool.heavyEnemy = SpEye ();
		pool.katanaPickUp = SpPickUp (GameData.WeaponPickupType.katana);
		pool.pistolPickUp = SpPickUp (GameData.WeaponPickupType.bullet);
		pool.bouncePickUp = SpPickUp (GameData.WeaponPickupType.bounce);
		pool.grenadePickUp = SpPickUp (GameData.WeaponPickupType.grenade);
		pool.rocketPickUp = SpPickUp (GameData.WeaponPickupType.rocket);
	}

	// A room: the trigger over its floor that the player enters (and BulletTrap finds), the camera bound,
	// the floor for the nav mesh and a solid border in the middle of each side.
	static GameObject SpRoom () {
		GameObject go = Prefab ("Room");
		go.tag = "SingleplayerRoom";
		go.layer = SingleplayerRoomLayer;
		SpBox (go, Vector3.up, new Vector3 (SpRoomSize, 4f, SpRoomSize), true);
		SingleplayerRoom room = go.AddComponent<SingleplayerRoom> ();
		go.AddComponent<SingleplayerAreaCameraBound> ();
		SpFloor (go.transform, new Vector3 (SpRoomSize, 1f, SpRoomSize));
		float edge = SpRoomSize / 2f;
		room.northCenterBorder = SpBorder ("NorthCenterBorder", go.transform, new Vector3 (0f, 0f, edge), 0f);
		room.eastCenterBorder = SpBorder ("EastCenterBorder", go.transform, new Vector3 (edge, 0f, 0f), 90f);
		room.southCenterBorder = SpBorder ("SouthCenterBorder", go.transform, new Vector3 (0f, 0f, -edge), 180f);
		room.westCenterBorder = SpBorder ("WestCenterBorder", go.transform, new Vector3 (-edge, 0f, 0f), 270f);
		return go;
	}

	static GameObject SpBorder (string name, Transform room, Vector3 position, float yaw) {
		GameObject go = Obj (name, room);
		go.layer = SolidLayer;
		go.transform.localPosition = position;
		go.transform.localRotation = Quaternion.Euler (0f, yaw, 0f);
		SpBox (go, Vector3.up, new Vector3 (4f, 2f, 1f), false);
		return go;
	}

	// A walkable floor, its top at height 0, that the nav mesh builder collects.
	static void SpFloor (Transform parent, Vector3 size) {
		GameObject go = Obj ("Floor", parent);
		go.AddComponent<MeshFilter> ().sharedMesh = new Mesh ();
		go.AddComponent<NavMeshSourceTag> ();
		SpBox (go, new Vector3 (0f, -0.5f, 0f), size, false);
	}

	static BoxCollider SpBox (GameObject go, Vector3 center, Vector3 size, bool trigger) {
		BoxCollider box = go.AddComponent<BoxCollider> ();
		box.center = center;
		box.size = size;
		box.isTrigger = trigger;
		return box;
	}

	// The bonus area: a heart or a coin to pick up.
	static GameObject SpBonusArea () {
		GameObject go = Prefab ("BonusRoomArea");
		go.tag = "LevelObjective";
		go.AddComponent<Animator> ();
		go.AddComponent<AudioSource> ();
		SpBox (go, Vector3.up, Vector3.one, true);
		Fill (go.AddComponent<SingleplayerObject> ());
		Fill (go.AddComponent<LevelObjective> ()).levelObjective = GameData.LevelObjectives.singleplayerObject;
		return go;
	}

	static GameObject SpProp (string name, GameData.LevelProps type, int layer) {
		GameObject go = Prefab (name);
		go.tag = "LevelProp";
		go.layer = layer;
		SpBox (go, Vector3.up, new Vector3 (2f, 2f, 2f), false);
		Fill (go.AddComponent<LevelProp> ()).levelProp = type;
		return go;
	}

	static LevelTrap SpTrap (string name, GameData.LevelTraps type, Transform parent = null) {
		GameObject go = parent ? Obj (name, parent) : Prefab (name);
		go.tag = "LevelTrap";
		go.layer = PropLayer;
		go.AddComponent<AudioSource> ();
		LevelTrap trap = go.AddComponent<LevelTrap> ();
		trap.levelTrap = type;
		trap.levelTrapSound = new AudioClip ();
		trap.psComp = Obj<ParticleSystem> ("Particles", go.transform);
		return trap;
	}

	static GameObject SpExplosiveBarrel () {
		LevelTrap trap = SpTrap ("ExplosiveBarrel", GameData.LevelTraps.explosiveBarrel);
		SpBox (trap.gameObject, Vector3.up, new Vector3 (1f, 2f, 1f), false);
		trap.gameObject.AddComponent<Rigidbody> ();
		trap.mesh = Obj<MeshRenderer> ("Mesh", trap.transform);
		return trap.gameObject;
	}

	// Spikes that rise out of the floor: the active state arms them.
	static GameObject SpFloorSpike () {
		LevelTrap trap = SpTrap ("FloorSpike", GameData.LevelTraps.floorSpikes);
		SpBox (trap.gameObject, new Vector3 (0f, 0.5f, 0f), new Vector3 (2f, 1f, 2f), true);
		trap.gameObject.AddComponent<Animator> ().AddStateBehaviour ("active", ScriptableObject.CreateInstance<FloorSpikesActiveAnim> ());
		return trap.gameObject;
	}

	// A trigger on the floor that drops the spikes hanging above it.
	static GameObject SpCeilingSpike () {
		LevelTrap trigger = SpTrap ("CeilingSpikeTrigger", GameData.LevelTraps.ceilingSpikeTrigger);
		SpBox (trigger.gameObject, new Vector3 (0f, 0.5f, 0f), new Vector3 (2f, 1f, 2f), true);
		LevelTrap spikes = SpTrap ("CeilingSpikes", GameData.LevelTraps.ceilingSpikes, trigger.transform);
		spikes.transform.localPosition = new Vector3 (0f, 6f, 0f);
		SpBox (spikes.gameObject, new Vector3 (0f, 0.5f, 0f), new Vector3 (2f, 1f, 2f), true);
		CeilingSpike fall = spikes.gameObject.AddComponent<CeilingSpike> ();
		fall.levelTrapComp = spikes;
		fall.audioComp = spikes.GetComponent<AudioSource> ();
		fall.obstacleComp = spikes.gameObject.AddComponent<NavMeshObstacle> ();
		trigger.ceilingSpike = spikes.gameObject;
		return trigger.gameObject;
	}

	static GameObject SpArrowStatue () {
		LevelTrap trap = SpTrap ("ArrowStatue", GameData.LevelTraps.arrowTrapStatue);
		SpBox (trap.gameObject, Vector3.up, Vector3.one, true);
		ArrowTrapStatue statue = trap.gameObject.AddComponent<ArrowTrapStatue> ();
		statue.eyes = Obj<MeshRenderer> ("Eyes", trap.transform);
		statue.eyesMaterials = new [] { new Material ((Shader)null) { name = "Idle" }, new Material ((Shader)null) { name = "Firing" } };
		statue.triggerDetectionLayerMask = 1 << SolidLayer | 1 << PropLayer;
		return trap.gameObject;
	}

	// A turret that fires along both axes in turn, from a muzzle on each side.
	static GameObject SpBulletTrap () {
		LevelTrap trap = SpTrap ("BulletTrap", GameData.LevelTraps.bulletTrap);
		SpBox (trap.gameObject, Vector3.up, new Vector3 (1f, 2f, 1f), false);
		BulletTrap turret = trap.gameObject.AddComponent<BulletTrap> ();
		Transform[] muzzles = new Transform[4];
		for (int i = 0; i < 4; i++) {
			muzzles [i] = Obj ("Muzzle" + i, trap.transform).transform;
			muzzles [i].localPosition = Quaternion.Euler (0f, 90f * i, 0f) * new Vector3 (0f, 1f, 1f);
			muzzles [i].localRotation = Quaternion.Euler (0f, 90f * i, 0f);
		}
		turret.northSouthMuzzles = new [] { muzzles [0], muzzles [2] };
		turret.eastWestMuzzles = new [] { muzzles [1], muzzles [3] };
		return trap.gameObject;
	}

	// An enemy's body: tagged and on the characters' layer, with its collider, rigidbody, sound, walking
	// dust and the holder its weapons and shots leave from.
	static EnemyController SpEnemy (GameObject go, GameData.EnemyType type) {
		go.tag = "Enemy";
		go.layer = CharacterLayer;
		go.AddComponent<Rigidbody> ();
		go.AddComponent<AudioSource> ();
		EnemyController enemy = go.AddComponent<EnemyController> ();
		enemy.type = type;
		enemy.colliderComp = go.AddComponent<CapsuleCollider> ();
		enemy.colliderComp.center = Vector3.up;
		enemy.walkingDustParticles = Obj<ParticleSystem> ("WalkingDust", go.transform);
		enemy.walkingDustParticles.gameObject.AddComponent<ParticleSystemRenderer> ();
		enemy.meleeWeaponHand = Obj ("Hand", go.transform).transform;
		enemy.meleeWeaponHolder = Obj ("Holder", go.transform).transform;
		enemy.meleeWeaponHolder.localPosition = new Vector3 (0f, 1f, 0.75f);
		enemy.audioClip = new AudioClip ();
		enemy.bodyParts = new GameObject[0];
		return enemy;
	}

	// The light enemy: a rock that charges the player; leaving its attack state sets up its next move.
	static GameObject SpEvilRock () {
		GameObject go = Prefab ("EvilRock");
		go.AddComponent<Animator> ().AddStateBehaviour ("attack", ScriptableObject.CreateInstance<EnemyAttackAnim> ());
		go.AddComponent<NavMeshAgent> ();
		SpEnemy (go, GameData.EnemyType.evilRock);
		return go;
	}

	// The medium enemy: a ninja with a katana from the character pool and a ragdoll of body parts.
	static GameObject SpRobotNinja () {
		GameObject go = Prefab ("RobotNinja");
		go.AddComponent<Animator> ();
		go.AddComponent<NavMeshAgent> ();
		EnemyController ninja = SpEnemy (go, GameData.EnemyType.robotNinja);
		ninja.bodyParts = new GameObject[3];
		for (int i = 0; i < ninja.bodyParts.Length; i++) {
			ninja.bodyParts [i] = Bone (i, go.transform);
			ninja.bodyParts [i].GetComponent<Collider> ().enabled = false;
		}
		return go;
	}

	// The heavy enemy: an eye whose controller sits on a child and lists its room entry, the root the
	// pool hands out, through meleeWeaponHand.
	static GameObject SpEye () {
		GameObject go = Prefab ("Eye");
		EnemyController eye = SpEnemy (Obj ("EyeBall", go.transform), GameData.EnemyType.eye);
		eye.meleeWeaponHand = go.transform;
		return go;
	}

	static GameObject SpPickUp (GameData.WeaponPickupType type) {
		GameObject go = Prefab ("WeaponPickup_" + type);
		go.tag = "WeaponPickup";
		SpBox (go, Vector3.up, Vector3.one, true);
		go.AddComponent<AudioSource> ();
		go.AddComponent<Animator> ();
		Fill (go.AddComponent<WeaponPickUp> ()).type = type;
		return go;
	}
}
