// The builders of the level scenes: the built-in arenas, the minigame levels and Level_Laboratory for
// custom levels. Each holds LevelControl, ScoreController, LevelIntro, the camera, the pool, the spawn
// positions, the weapon pick-ups, the mode objectives and the level's props and traps.
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static partial class Scenes {

	// The layers the levels' masks name: characters (Prefabs.cs), solid walls and props.
	public const int SolidLayer = 9;
	/// <summary>
	/// Traps, props and the editor's level props all sit on this layer, so a mask of 1 &lt;&lt;
	/// PropLayer (1024) sees both traps and props.
	/// </summary>
	public const int PropLayer = 10;

	// Every level scene the code loads by name.
	public static readonly string[] LevelNames = {
		"Level_Acme_Corporation", "Level_Ancient_Ruins", "Level_BIC", "Level_Construction_Site", "Level_Dojo",
		"Level_Finale", "Level_Maze", "Level_Next_Stop", "Level_Pier_2", "Level_Robot_Factory",
		"Level_Great_Outdoors", "Level_Quarry", "Level_Sandbox", "Level_Tribal_Lands", "Level_50_Shades_of_Gray",
		"Level_Soccer_Pitch", "Level_Starboy", "Level_Laboratory"
	};

	static partial void RegisterLevels () {
		// Every level name maps to the one builder; BuildLevel tells the scenes apart only by
		// reading the active scene's name when it runs.
		foreach (string name in LevelNames) {
			Engine.RegisterScene (name, BuildLevel);
		}
	}

	static void BuildLevel () {
		// This name selects the spawn branch, the objective set and the hazard case below, so a
		// scene built under a name not in LevelNames gets the arena objectives and no hazards.
		string name = UnityEngine.SceneManagement.SceneManager.GetActiveScene ().name;
		EventSystem events = Obj<EventSystem> ("EventSystem");
		BuildMenuCamera ();
		Obj<GlobalReferences> ("GlobalReferences");
		Obj<FollowMainCamera> ("Sky");

		LevelDesignController design = Obj<LevelDesignController> ("LevelDesignController");
		design.levelMusic = new AudioClip ();
		// The intro's level picture is a placeholder sprite carrying the scene name.
		design.levelImage = new Sprite { name = name };
		// A custom level brings its own spawns and pick-ups.
		if (name == "Level_Laboratory") {
			// The chained assignment gives all three fields one shared empty array, not three.
			design.spawnPositions = design.team1SpawnPositions = design.team2SpawnPositions = new Transform[0];
		} else {
			// Four markers at 0°, 90°, 180° and 270° on a radius of 10: (0,0,10), (10,0,0),
			// (0,0,-10) and (-10,0,0).
			design.spawnPositions = Spawns (4, 10f, 0f);
			// A second ring, radius 14 and turned 45°, so its first marker is at about (9.9, 0,
			// 9.9); these markers are not in spawnPositions but still carry the SpawnPosition tag.
			Spawns (4, 14f, 45f);
			// Team rows at z = -10 and z = 10, facing each other across the centre.
			design.team1SpawnPositions = TeamSpawns ("Team1Spawn", -10f);
			design.team2SpawnPositions = TeamSpawns ("Team2Spawn", 10f);
			WeaponPickups ();
		}

		// The pool comes before the custom-level objects below, whose push blocks are made under
		// the pool's objects.
		AddObjectPooler ();
		// The event system object is handed on to the game-over menu's delay script.
		LevelGUI (events.gameObject);

		// The objectives are made after LevelControl, so that its Start finds them all before the
		// unused ones hide themselves.
		if (name == "Level_Laboratory") {
			AddCustomLevelObjects ();
		} else if (name == "Level_Soccer_Pitch") {
			SoccerPitch ();
		} else if (name == "Level_Starboy") {
			StarboyObjectives ();
		} else {
			ArenaObjectives ();
		}
		// Hazards runs for every level; the Laboratory, soccer and starboy scenes have no case and
		// get nothing from it.
		Hazards (name);
	}

	// The props and traps each level holds.
	static void Hazards (string name) {
		switch (name) {
		case "Level_Acme_Corporation":
			Trap ("ExplosiveBarrel0", GameData.LevelTraps.explosiveBarrel, new Vector3 (-3f, 0f, -14f));
			Trap ("ExplosiveBarrel1", GameData.LevelTraps.explosiveBarrel, new Vector3 (-1f, 0f, -14f));
			Prop ("CrateSmall", GameData.LevelProps.crateSmall, new Vector3 (3f, 0f, -14f));
			Prop ("CrateLarge", GameData.LevelProps.crateLarge, new Vector3 (6f, 0f, -14f));
			break;
		case "Level_Ancient_Ruins":
			// The statue script goes on after Trap has added the box, audio, animator and
			// LevelTrap it sits beside.
			ArrowTrapStatue statue = Trap ("ArrowTrapStatue", GameData.LevelTraps.arrowTrapStatue, new Vector3 (-18f, 0f, -14f)).gameObject.AddComponent<ArrowTrapStatue> ();
			statue.eyes = Obj<MeshRenderer> ("Eyes", statue.transform);
			statue.eyesMaterials = new [] { new Material ((Shader)null) { name = "EyesOff" }, new Material ((Shader)null) { name = "EyesOn" } };
			// The statue's detection mask is the solid layer alone, 1 << 9 = 512.
			statue.triggerDetectionLayerMask = 1 << SolidLayer;
			FireTrap fire = Trap ("FireTrap", GameData.LevelTraps.fireTrap, new Vector3 (-8f, 0f, -14f)).gameObject.AddComponent<FireTrap> ();
			fire.fireParticles = Obj<ParticleSystem> ("Fire", fire.transform);
			fire.lightComp = Obj<Light> ("Light", fire.transform);
			Transform ceiling = Obj ("Ceiling").transform;
			ceiling.position = new Vector3 (8f, 0f, -14f);
			// Trap sets the world position after parenting, so under the ceiling marker at
			// (8,0,-14) the spike's local position is (0,6,0), six units overhead.
			LevelTrap spike = Trap ("CeilingSpikes", GameData.LevelTraps.ceilingSpikes, new Vector3 (8f, 6f, -14f), ceiling);
			CeilingSpike fall = spike.gameObject.AddComponent<CeilingSpike> ();
			fall.levelTrapComp = spike;
			fall.obstacleComp = spike.gameObject.AddComponent<UnityEngine.AI.NavMeshObstacle> ();
			// The spike reuses the AudioSource that Trap added rather than one of its own.
			fall.audioComp = spike.GetComponent<AudioSource> ();
			// The floor trigger two units toward +z holds the spike's object, linking what trips
			// the trap to what falls.
			Trap ("CeilingSpikeTrigger", GameData.LevelTraps.ceilingSpikeTrigger, new Vector3 (8f, 0f, -12f)).ceilingSpike = spike.gameObject;
			// The pit is sunk one unit below the floor's top.
			Trap ("Pit", GameData.LevelTraps.pit, new Vector3 (18f, -1f, -14f));
			break;
		case "Level_BIC":
			BICScreen screen = Obj<BICScreen> ("BICScreen");
			screen.mesh = screen.gameObject.AddComponent<MeshRenderer> ();
			screen.logoMat = new Material ((Shader)null) { name = "Logo" };
			screen.cameraMat = new Material ((Shader)null) { name = "Camera" };
			break;
		case "Level_Construction_Site":
			Crusher<WreckingBall> ("WreckingBall", GameData.LevelTraps.wreckingBall, new Vector3 (14f, 0f, -14f));
			Vehicles<Trucks> ("Trucks", GameData.LevelTraps.truck, 2);
			break;
		case "Level_Dojo":
			Trap ("FloorSpikes", GameData.LevelTraps.floorSpikes, new Vector3 (-8f, 0f, -14f));
			Trap ("BearTrap", GameData.LevelTraps.bearTrap, new Vector3 (0f, 0f, -14f));
			Trap ("PushBlock", GameData.LevelTraps.pushBlock, new Vector3 (8f, 0f, -14f));
			Prop ("WoodenDummy", GameData.LevelProps.woodenDummy, new Vector3 (14f, 0f, -14f));
			break;
		case "Level_Finale":
			EvilSpirits spirits = Trap ("EvilSpirits", GameData.LevelTraps.evilSpirits, new Vector3 (0f, 0f, -14f)).gameObject.AddComponent<EvilSpirits> ();
			spirits.levelTrapComp = spirits.GetComponent<LevelTrap> ();
			// Two spirits, at local x = 0·6−3 = −3 and 1·6−3 = 3, two units up.
			spirits.evilSpirits = new EvilSpirit[2];
			for (int i = 0; i < 2; i++) {
				spirits.evilSpirits [i] = Fill (Obj<EvilSpirit> ("EvilSpirit" + i, spirits.transform));
				spirits.evilSpirits [i].transform.localPosition = new Vector3 (i * 6f - 3f, 2f, 0f);
			}
			break;
		case "Level_Maze":
			Trap ("Teleporter0", GameData.LevelTraps.teleporter, new Vector3 (-18f, 0f, -14f));
			Trap ("Teleporter1", GameData.LevelTraps.teleporter, new Vector3 (18f, 0f, 14f));
			Prop ("Bush", GameData.LevelProps.bush, new Vector3 (0f, 0f, -14f));
			break;
		case "Level_Next_Stop":
			Vehicles<Trains> ("Trains", GameData.LevelTraps.train, 4);
			break;
		case "Level_Pier_2":
			Vehicles<Scooters> ("Scooters", GameData.LevelTraps.scooter, 2);
			// The no-landing area lies a unit below the floor, farther out than the other hazards
			// at z = −22.
			Trap ("NoLandingArea", GameData.LevelTraps.noLandingArea, new Vector3 (0f, -1f, -22f));
			break;
		case "Level_Robot_Factory":
			BulletTrap turret = Trap ("BulletTrap", GameData.LevelTraps.bulletTrap, new Vector3 (0f, 0f, -14f)).gameObject.AddComponent<BulletTrap> ();
			turret.northSouthMuzzles = new Transform[2];
			turret.eastWestMuzzles = new Transform[2];
			for (int i = 0; i < 2; i++) {
				turret.northSouthMuzzles [i] = Obj ("NorthSouthMuzzle" + i, turret.transform).transform;
				// North–south muzzles face 0° and 180°; the east–west ones below face 90° and
				// 270°, one muzzle per compass direction.
				turret.northSouthMuzzles [i].localRotation = Quaternion.Euler (0f, i * 180f, 0f);
				turret.eastWestMuzzles [i] = Obj ("EastWestMuzzle" + i, turret.transform).transform;
				turret.eastWestMuzzles [i].localRotation = Quaternion.Euler (0f, 90f + i * 180f, 0f);
			}
			break;
		case "Level_Great_Outdoors":
			Prop ("Bush", GameData.LevelProps.bush, new Vector3 (-6f, 0f, -14f));
			Prop ("WoodenLog", GameData.LevelProps.woodenLog, new Vector3 (6f, 0f, -14f));
			break;
		case "Level_Quarry":
			Crusher<RockCrusher> ("RockCrusher", GameData.LevelTraps.rockCrusher, new Vector3 (-14f, 0f, -14f));
			Prop ("QuarryBoulder", GameData.LevelProps.quarryBoulder, new Vector3 (6f, 0f, -14f));
			break;
		case "Level_Sandbox":
			SandboxLayout layout = Obj<SandboxLayout> ("SandboxLayout");
			// Index 0 is the normal layout and index 1 the survival one.
			layout.sandboxLayouts = new [] { Obj ("Layout", layout.transform), Obj ("SurvivalLayout", layout.transform) };
			Prop ("CrateSmall", GameData.LevelProps.crateSmall, new Vector3 (3f, 0f, -14f));
			break;
		case "Level_Tribal_Lands":
			Trap ("LowBarrelSpikes", GameData.LevelTraps.lowBarrelSpikes, new Vector3 (-6f, 0f, -14f));
			Trap ("HighBarrelSpikes", GameData.LevelTraps.highBarrelSpikes, new Vector3 (6f, 0f, -14f));
			break;
		case "Level_50_Shades_of_Gray":
			for (int i = 0; i < 3; i++) {
				// Three grass patches at x = −4, 0 and 4.
				Prop ("GrayGrass" + i, GameData.LevelProps.grayGrass, new Vector3 (i * 4f - 4f, 0f, -14f));
			}
			break;
		}
	}

	// A trap of the given kind, found by its tag, with the parts LevelTrap fetches; the traps that an
	// animation arms carry their state hook.
	static LevelTrap Trap (string name, GameData.LevelTraps kind, Vector3 position, Transform parent = null) {
		GameObject go = Obj (name, parent);
		go.tag = "LevelTrap";
		go.layer = PropLayer;
		go.transform.position = position;
		// Only the explosive barrel has a solid box, matching its rigidbody; every other trap's
		// box is a trigger.
		go.AddComponent<BoxCollider> ().isTrigger = kind != GameData.LevelTraps.explosiveBarrel;
		go.AddComponent<AudioSource> ();
		// Bear traps, floor spikes and push blocks get an Animator with their own behaviour on the
		// "Active" state; any other kind gets a bare Animator.
		if (kind == GameData.LevelTraps.explosiveBarrel) {
			go.AddComponent<Rigidbody> ();
		} else if (kind == GameData.LevelTraps.bearTrap) {
			AnimatorWith (go, new [] { "Activate Active" }, ("Active", ScriptableObject.CreateInstance<BearTrapActiveAnim> ()));
		} else if (kind == GameData.LevelTraps.floorSpikes) {
			AnimatorWith (go, new [] { "Activate Active" }, ("Active", ScriptableObject.CreateInstance<FloorSpikesActiveAnim> ()));
		} else if (kind == GameData.LevelTraps.pushBlock) {
			AnimatorWith (go, new [] { "Activate Active" }, ("Active", ScriptableObject.CreateInstance<PushBlockActiveAnim> ()));
		} else {
			go.AddComponent<Animator> ();
		}
		// LevelTrap is added after the collider, audio and animator, so those parts are already
		// there when it looks for them.
		LevelTrap trap = go.AddComponent<LevelTrap> ();
		trap.levelTrap = kind;
		trap.mesh = Obj<MeshRenderer> ("Mesh", go.transform);
		trap.levelTrapSound = new AudioClip ();
		trap.psComp = Obj<ParticleSystem> ("Particles", go.transform);
		// Only teleporters get the Teleporter script and its effect renderer.
		if (kind == GameData.LevelTraps.teleporter) {
			go.AddComponent<Teleporter> ().teleporterEffect = Obj<MeshRenderer> ("Effect", go.transform);
		}
		return trap;
	}

	// A rock crusher or wrecking ball: its trigger drops the dangerous part, which the hit-ground clip
	// makes safe and the pull-up clip makes ready again.
	static void Crusher<T> (string name, GameData.LevelTraps kind, Vector3 position) where T : MonoBehaviour {
		LevelTrap trap = Trap (name, kind, position);
		// The trigger is a child of the trap, and its animator carries the hit-ground and pull-up
		// behaviours, not the trap's own.
		GameObject go = Obj (name + "Trigger", trap.transform);
		go.AddComponent<BoxCollider> ().isTrigger = true;
		bool rock = kind == GameData.LevelTraps.rockCrusher;
		AnimatorWith (go, new [] { "Activate HitGround PullUp" },
			("HitGround", rock ? (StateMachineBehaviour)ScriptableObject.CreateInstance<RockCrusherHitGroundAnim> () : ScriptableObject.CreateInstance<WreckingBallHitGroundAnim> ()),
			("PullUp", rock ? (StateMachineBehaviour)ScriptableObject.CreateInstance<RockCrusherPullUpAnim> () : ScriptableObject.CreateInstance<WreckingBallPullUpAnim> ()));
		T crusher = Fill (go.AddComponent<T> ());
		// The crusher and the trap point at each other, so either side can reach the other.
		if (crusher is RockCrusher r) {
			r.levelTrapComp = trap;
			trap.rockCrusherComp = r;
		} else if (crusher is WreckingBall w) {
			w.levelTrapComp = trap;
			trap.wreckingBallComp = w;
		}
	}

	// Trains, trucks or scooters: vehicles that are traps of their own, run in turn by the group's
	// script, parked where its reset puts them (each train on a track of its own).
	static void Vehicles<T> (string name, GameData.LevelTraps kind, int count) where T : MonoBehaviour {
		// The group script is filled before any vehicle exists; its vehicle arrays are set after
		// the loop.
		T group = Fill (Obj<T> (name));
		group.gameObject.AddComponent<AudioSource> ();
		GameObject[] vehicles = new GameObject[count];
		for (int i = 0; i < count; i++) {
			Transform parent = group.transform;
			if (kind == GameData.LevelTraps.train) {
				parent = Obj ("Track" + i, group.transform).transform;
				// With four trains the tracks sit at x = −15, −5, 5 and 15 under the group.
				parent.localPosition = new Vector3 (i * 10f - 15f, 0f, 0f);
			}
			// Placed at world zero by Trap; the branches below then move each vehicle to its
			// parking place.
			LevelTrap vehicle = Trap (name + i, kind, Vector3.zero, parent);
			// Each as-cast leaves the two non-matching links null, so a vehicle refers only to its
			// own group type.
			vehicle.trainComp = group as Trains;
			vehicle.truckComp = group as Trucks;
			vehicle.scooterComp = group as Scooters;
			vehicles [i] = vehicle.gameObject;
		}
		if (group is Trains trains) {
			trains.trains = vehicles;
			// A new bool array is all false, so no train starts northward.
			trains.startTrainsNorth = new bool[count];
			trains.warningLightsNorth = new Animator[count];
			trains.warningLightsSouth = new Animator[count];
			for (int i = 0; i < count; i++) {
				// Each train waits 70 units south on its own track.
				vehicles [i].transform.localPosition = new Vector3 (0f, 0f, -70f);
				trains.warningLightsNorth [i] = Obj<Animator> ("WarningLightNorth" + i, group.transform);
				trains.warningLightsSouth [i] = Obj<Animator> ("WarningLightSouth" + i, group.transform);
			}
		} else if (group is Trucks trucks) {
			trucks.trucks = vehicles;
			// Trucks start 40 units before and end 40 after the group; every truck is parked on
			// the start point, so both trucks share one place.
			trucks.startPosition.localPosition = new Vector3 (0f, 0f, -40f);
			trucks.endPosition.localPosition = new Vector3 (0f, 0f, 40f);
			foreach (GameObject truck in vehicles) {
				truck.transform.position = trucks.startPosition.position;
			}
		} else if (group is Scooters scooters) {
			scooters.scooters = vehicles;
			// The scooter layout indexes vehicles 0 and 1 directly, so it needs a count of at
			// least two.
			group.transform.position = new Vector3 (0f, 0f, -24f);
			// Scooter 0 parks at x = 55 facing 270° (toward −x); scooter 1 at x = −55, three units
			// nearer the camera side, facing 90° (toward +x), so they drive toward each other.
			vehicles [0].transform.localPosition = new Vector3 (55f, 0f, 0f);
			vehicles [0].transform.localRotation = Quaternion.Euler (0f, 270f, 0f);
			vehicles [1].transform.localPosition = new Vector3 (-55f, 0f, -3f);
			vehicles [1].transform.localRotation = Quaternion.Euler (0f, 90f, 0f);
		}
	}

	// An objective of the given kind, found by its tag, with the parts LevelObjective fetches.
	static LevelObjective Objective (string name, GameData.LevelObjectives kind, Vector3 position, Transform parent = null) {
		GameObject go = Obj (name, parent);
		go.tag = "LevelObjective";
		go.transform.position = position;
		go.AddComponent<Animator> ();
		go.AddComponent<AudioSource> ();
		// Objectives never block: their box is always a trigger, and their mask below sees only
		// characters.
		go.AddComponent<BoxCollider> ().isTrigger = true;
		LevelObjective objective = go.AddComponent<LevelObjective> ();
		objective.levelObjective = kind;
		objective.mesh = Obj ("Mesh", go.transform);
		objective.psComp = Obj<ParticleSystem> ("Particles", go.transform);
		objective.objLayerMask = 1 << CharacterLayer;
		return objective;
	}

	// The objectives of the arena modes and of the targets and letters minigames, which every built-in
	// arena holds: each hides itself outside its mode.
	static void ArenaObjectives () {
		LevelObjective mask = Objective ("JuggernautMask", GameData.LevelObjectives.juggernautMask, new Vector3 (0f, 0f, -4f));
		mask.levelObjectiveHolder = Obj ("MaskHolder", mask.transform);
		// The mask hangs under its holder, which hangs under the objective.
		mask.juggernautMask = Obj ("Mask", mask.levelObjectiveHolder.transform);

		for (int i = 0; i < 2; i++) {
			// Two hills at x = −6 and x = 6.
			LevelObjective hill = Objective ("Hill" + i, GameData.LevelObjectives.kingOfTheHill, new Vector3 (i * 12f - 6f, 0f, 0f));
			Fill (hill.gameObject.AddComponent<KingOfTheHill> ());
		}

		LevelObjective flag = Objective ("Flag", GameData.LevelObjectives.flag, Vector3.zero);
		// The flag stand is a root object, not a child of the flag.
		flag.levelObjectiveHolder = Obj ("FlagStand");
		flag.flagComp = flag.gameObject.AddComponent<Flag> ();
		flag.flagComp.flags = new Renderer[] { Obj<MeshRenderer> ("Cloth", flag.transform) };
		// Capture areas at opposite ends, x = −16 and x = 16.
		Objective ("FlagCaptureArea0", GameData.LevelObjectives.flagCaptureArea, new Vector3 (-16f, 0f, 0f));
		Objective ("FlagCaptureArea1", GameData.LevelObjectives.flagCaptureArea, new Vector3 (16f, 0f, 0f));

		LevelObjective target = Objective ("Target", GameData.LevelObjectives.target, new Vector3 (0f, 0f, 6f));
		Target targetComp = target.gameObject.AddComponent<Target> ();
		targetComp.levelObjComp = target;
		targetComp.targetPositions = new Transform[4];
		for (int i = 0; i < 4; i++) {
			targetComp.targetPositions [i] = Obj ("TargetPosition" + i).transform;
			// The four target positions run x = −9, −3, 3 and 9 at z = 6, the target's own row.
			targetComp.targetPositions [i].position = new Vector3 (i * 6f - 9f, 0f, 6f);
		}

		LevelObjective letters = Objective ("AkutoLetters", GameData.LevelObjectives.akutoLettersParent, Vector3.zero);
		letters.letters = new Transform[5];
		for (int i = 0; i < 5; i++) {
			// Five letters at x = −12 to 12 in steps of 6, under the parent objective; letterValue
			// gives each its index from 0 to 4, the same as its slot in letters.
			LevelObjective letter = Objective ("Letter" + i, GameData.LevelObjectives.akutoLetter, new Vector3 (i * 6f - 12f, 0f, -8f), letters.transform);
			letter.gameObject.AddComponent<AkutoLetter> ().letterValue = i;
			letters.letters [i] = letter.transform;
		}
	}

	// The soccer minigame's pitch: the ball and a goal at each end; the team spawns are LevelDesignController's.
	static void SoccerPitch () {
		LevelProp ball = Prop ("SoccerBall", GameData.LevelProps.soccerBall, Vector3.zero);
		for (int team = 0; team < 2; team++) {
			SoccerGoal goal = Obj<SoccerGoal> ("Goal" + team);
			// Goal 0 is at z = 20 and scores for team 0; goal 1 is at z = −20 and scores for team
			// 1.
			goal.transform.position = new Vector3 (0f, 0f, team == 0 ? 20f : -20f);
			goal.gameObject.AddComponent<BoxCollider> ().isTrigger = true;
			goal.teamThatGainsPoint = team;
			// Prop puts the ball under its place marker, so the reset point is that marker at the
			// centre.
			goal.soccerBallReset = ball.transform.parent;
			goal.soccerBallParticleRespawn = Obj<ParticleSystem> ("Particles", goal.transform);
			goal.goalScoredAudio = new AudioClip ();
		}
	}

	// The starboy minigame: two stars placed at random within their area, the starkiller that its
	// character carries, and the level layouts of which one is shown.
	static void StarboyObjectives () {
		Transform area = Obj ("StarArea").transform;
		// Both stars start at the area's origin; the area is the region they are placed in.
		Objective ("Star0", GameData.LevelObjectives.star, Vector3.zero, area);
		Objective ("Star1", GameData.LevelObjectives.star, Vector3.zero, area);
		Objective ("Starkiller", GameData.LevelObjectives.starkiller, Vector3.zero);
		LevelObjective layouts = Objective ("LevelLayoutManager", GameData.LevelObjectives.levelLayoutManager, Vector3.zero);
		// The layout manager keeps its layouts in the letters field, the same field the letter
		// objective uses.
		layouts.letters = new [] { Obj ("Layout0", layouts.transform).transform, Obj ("Layout1", layouts.transform).transform };
	}

	// A level prop of the given kind, found by its tag, with the parts LevelProp fetches for it; it
	// stands under a marker of its starting place.
	static LevelProp Prop (string name, GameData.LevelProps kind, Vector3 position) {
		// The place marker keeps the starting spot while the prop itself, a child at the same
		// point, can move.
		Transform place = Obj (name + "Place").transform;
		place.position = position;
		GameObject go = Obj (name, place);
		go.tag = "LevelProp";
		go.layer = PropLayer;
		go.AddComponent<BoxCollider> ();
		// Here every prop gets a rigidbody, not only the loose kinds the editor picks.
		go.AddComponent<Rigidbody> ();
		// Gray grass carries a completion hook on its "Destroyed" state; other props get a bare
		// Animator.
		if (kind == GameData.LevelProps.grayGrass) {
			AnimatorWith (go, new [] { "Destroyed Destroyed" }, ("Destroyed", ScriptableObject.CreateInstance<GrayGrassAnimComplete> ()));
		} else {
			go.AddComponent<Animator> ();
		}
		LevelProp prop = go.AddComponent<LevelProp> ();
		prop.levelProp = kind;
		prop.audioClip = new AudioClip ();
		prop.psComp = Obj<ParticleSystem> ("Particles", go.transform);
		return prop;
	}

	// Spawn markers in a ring round the arena's centre, tagged as LevelControl finds them.
	static Transform[] Spawns (int count, float radius, float angle) {
		Transform[] spawns = new Transform[count];
		for (int i = 0; i < count; i++) {
			SpawnPosition spawn = Obj<SpawnPosition> ("SpawnPosition");
			spawn.tag = "SpawnPosition";
			spawn.meshes = new [] { Obj ("Mesh", spawn.transform) };
			// The integer division is done in float: for count 4 and angle 45, i = 1 gives 135°,
			// so the marker lands at (sin 135°, 0, cos 135°)·r.
			float a = (angle + 360f * i / count) * Mathf.Deg2Rad;
			spawn.transform.position = new Vector3 (Mathf.Sin (a), 0f, Mathf.Cos (a)) * radius;
			spawns [i] = spawn.transform;
		}
		return spawns;
	}

	// A team's four spawns, in a row at its end of the pitch.
	static Transform[] TeamSpawns (string name, float z) {
		Transform[] spawns = new Transform[4];
		for (int i = 0; i < 4; i++) {
			spawns [i] = Obj (name + i).transform;
			// Four spawns at x = −9, −3, 3 and 9 on the given z.
			spawns [i].position = new Vector3 (i * 6f - 9f, 0f, z);
		}
		return spawns;
	}

	// One pick-up of each kind along the arena's edge.
	static void WeaponPickups () {
		int i = 0;
		// One pick-up for each value of the enum, in declaration order.
		foreach (GameData.WeaponPickupType type in System.Enum.GetValues (typeof (GameData.WeaponPickupType))) {
			WeaponPickUp pickup = Obj<WeaponPickUp> ("WeaponPickup_" + type);
			pickup.tag = "WeaponPickup";
			pickup.type = type;
			// The post-increment spaces them four units apart from x = −16: −16, −12, −8 and
			// onward along z = 18.
			pickup.transform.position = new Vector3 (-16f + 4f * i++, 0f, 18f);
			pickup.gameObject.AddComponent<BoxCollider> ().isTrigger = true;
			pickup.gameObject.AddComponent<AudioSource> ();
			pickup.gameObject.AddComponent<Animator> ();
			// Filled last, once its collider, audio and animator exist.
			Fill (pickup);
		}
	}

	// LevelControl, ScoreController and LevelIntro with the score, pause, options and game-over GUI.
	static void LevelGUI (GameObject events) {
		// ScoreController's Start makes the arrays that LevelControl's Start resets through LevelIntro.
		ScoreController score = Obj<ScoreController> ("ScoreController");
		// LevelControl is made after ScoreController, whose Start the comment above relies on.
		GameObject control = Obj ("LevelControl");
		control.AddComponent<AudioSource> ();
		LevelControl level = control.AddComponent<LevelControl> ();
		// Each level scene gets a new mixer holding its silent and volume snapshots.
		AudioMixer mixer = new AudioMixer ();
		level.masterSilentAudioSnapshot = mixer.AddSnapshot ("MasterSilent");
		level.musicAudioSnapshots = VolumeSnapshots (mixer, "Music");
		level.sfxAudioSnapshots = VolumeSnapshots (mixer, "SFX");
		level.survivalWaveStart = new AudioClip ();
		level.layerMaskAim = 1 << CharacterLayer;
		level.layerMaskSolid = 1 << SolidLayer;
		level.layerMaskEnvironment = 1 << SolidLayer;
		level.layerMaskLevelProps = 1 << PropLayer;
		// Masks of 0 match no layer, so weapon and bullet casts through them hit nothing.
		level.layerMaskWeapon = 0;
		level.layerMaskBullet = 0;

		Transform ui = Obj ("GameGUI").transform;
		level.demoModeGUI = Obj ("DemoModeGUI", ui);
		level.scoreGUI = Obj ("ScoreGUI", ui);
		level.optionsMenu = Obj ("OptionsMenu", ui);
		level.gameplaySettingsMenu = Obj ("GameplaySettingsMenu", ui);
		level.postProcessingEffectsSettingsMenu = Obj ("PostProcessingEffectsSettingsMenu", ui);
		level.audioLanguageSettingsMenu = Obj ("AudioLanguageSettingsMenu", ui);
		level.pauseMenu = Obj ("PauseMenu", ui);
		Transform pause = level.pauseMenu.transform;
		level.multiplayerPauseMenuTitle = Obj<Text> ("Title", pause);
		level.scoreTitle = Obj<Text> ("ScoreTitle", pause);
		level.multiplayerPauseMenuCharacterStats = StatRows ("CharacterStats", pause, 5);
		level.multiplayerPauseMenuTeamStats = StatRows ("TeamStats", pause, 5);
		level.multiplayerPauseMenuStatsSeparator = Obj ("StatsSeparator", pause);
		// The pause buttons call LevelControl's own methods directly.
		Obj<Button> ("ResumeButton", pause).onClick.AddListener (level.UnpauseLevel);
		Obj<Button> ("RestartButton", pause).onClick.AddListener (level.RestartLevel);
		Obj<Button> ("OptionsButton", pause).onClick.AddListener (level.LoadOptionsMenu);
		Obj<Button> ("ExitButton", pause).onClick.AddListener (level.ExitLevel);

		level.multiplayerGameOverMenu = Obj ("GameOverMenu", ui);
		Transform over = level.multiplayerGameOverMenu.transform;
		// The delay script holds the event system and the menus of each game-over kind;
		// ScoreController fills the texts inside them.
		GameOverMenuEventSystemDelay delay = level.multiplayerGameOverMenu.AddComponent<GameOverMenuEventSystemDelay> ();
		delay.eventSystem = events;
		delay.levelSelectMenu = Obj ("LevelSelectButton", over);
		Obj<Button> ("RestartButton", over).onClick.AddListener (level.RestartLevel);
		Obj<Button> ("ExitButton", over).onClick.AddListener (level.ExitLevel);
		// The level-select entry is a plain object first and gets its Button here, which opens the
		// level change menu.
		delay.levelSelectMenu.AddComponent<Button> ().onClick.AddListener (level.LoadMultiplayerLevelChangeMenu);

		score.scoreCanvas = Obj ("ScoreCanvas", ui);
		// Four slots each for character and team scores.
		score.characterScoresGUI = MenuTexts ("CharacterScore", score.scoreCanvas.transform, 4);
		score.teamScoresGUI = MenuTexts ("TeamScore", score.scoreCanvas.transform, 4);
		score.scoreTimerText = Obj<Text> ("Timer", score.scoreCanvas.transform);
		delay.versusModeGameOverMenu = Obj ("VersusGameOver", over);
		Transform versus = delay.versusModeGameOverMenu.transform;
		score.versusModeWinnerText = Obj<Text> ("WinnerText", versus);
		score.gameOverVersusModeCharacterStats = StatRows ("CharacterStats", versus, 4);
		score.gameOverVersusModeTeamStats = StatRows ("TeamStats", versus, 4);
		score.gameOverVersusModeStatsSeparator = Obj ("StatsSeparator", versus);
		delay.versusModePointsBasedGameOverMenu = Obj ("PointsGameOver", over);
		Transform points = delay.versusModePointsBasedGameOverMenu.transform;
		score.versusModePointsBasedWinnerText = Obj<Text> ("WinnerText", points);
		score.gameOverVersusModePointsBasedCharacterStats = StatRows ("CharacterStats", points, 5);
		score.gameOverVersusModePointsBasedTeamStats = StatRows ("TeamStats", points, 5);
		score.gameOverVersusModePointsBasedStatsSeparator = Obj ("StatsSeparator", points);
		// The survival canvas has an Animator of its own, apart from the score canvas.
		score.survivalCanvas = Obj ("SurvivalCanvas", ui);
		score.survivalCanvas.AddComponent<Animator> ();
		score.waveNumberText = Obj<Text> ("Wave", score.survivalCanvas.transform);
		score.survivalLivesText = Obj<Text> ("Lives", score.survivalCanvas.transform);
		delay.survivalModeGameOverMenu = Obj ("SurvivalGameOver", over);
		score.survivalModeOverText = Obj<Text> ("OverText", delay.survivalModeGameOverMenu.transform);
		score.gameOverSurvivalModeCharacterStats = StatRows ("CharacterStats", delay.survivalModeGameOverMenu.transform, 4);

		// The level change menu of the game-over screen: the level select of the setup screens.
		MultiplayerLevelSelect levels = Obj<MultiplayerLevelSelect> ("LevelChangeMenu", ui);
		// Twelve level slots, passed null for the last argument.
		levels.levels = MenuSlots ("Level", levels.transform, 12, null);
		// These fields are set by name, since they are not set the way the public fields are.
		SetField (levels, "data", levels.gameObject.AddComponent<LevelEditorData> ());
		SetField (levels, "laboratoryOriginalImage", new Sprite { name = "Laboratory" });
		// Filled first, then its serialized menu fields.
		MenuFillSerialized (Fill (levels));
		level.levelChangeMultiplayer = levels.gameObject;

		DeathScreenEffect death = Obj<DeathScreenEffect> ("DeathEffectScreen", ui);
		death.background = Obj ("Background", death.transform).transform;
		death.mask = Obj ("Mask", death.transform).transform;
		death.playerMasks = new Transform[4];
		for (int i = 0; i < 4; i++) {
			// One mask per player, four in all.
			death.playerMasks [i] = Obj ("PlayerMask" + i, death.transform).transform;
		}
		level.deathEffectScreen = death.gameObject;

		LevelIntro intro = Obj<LevelIntro> ("LevelIntro", ui);
		intro.audioComp = intro.gameObject.AddComponent<AudioSource> ();
		// The background is kept as an object, the text as the object of its Image.
		intro.background = Obj ("Background", intro.transform);
		intro.text = Obj<Image> ("Text", intro.transform).gameObject;
		intro.defaultLevelImage = new Sprite { name = "Default" };
		level.levelIntro = intro;
	}

	// GUI rows of stats, each with its column texts as children in order.
	static GameObject[] StatRows (string name, Transform parent, int columns) {
		// Always four rows, each getting columns texts as children; for example five columns give
		// 4 × 5 = 20 texts.
		GameObject[] rows = MenuSlots (name, parent, 4, null);
		foreach (GameObject row in rows) {
			MenuTexts ("Column", row.transform, columns);
		}
		return rows;
	}
}
