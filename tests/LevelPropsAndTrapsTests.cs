// The level props and traps, each doing its part when a character, a weapon or a bullet triggers it,
// with their animation hooks.
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelPropsAndTrapsTests : LevelTest {

	void Versus (string level) {
		StartMatch (level, GameData.GameMode.multiplayer, GameData.MatchType.score, 5, 2, 0);
	}

	static LevelTrap Trap (GameData.LevelTraps kind) {
		return Object.FindObjectsOfType<LevelTrap> ().First (t => t.levelTrap == kind);
	}

	// Player 1, vulnerable, stands in the trap as the engine's OnTriggerStay delivers it.
	static void StandIn (LevelTrap trap) {
		Input (1).Press ("Defend");
		Engine.Step ();
		Engine.SendPhysicsMessage (Player (1).gameObject, "OnTriggerStay", trap.GetComponent<Collider> ());
	}

	static int Bullets (GameObject shooter) {
		return InUse<BulletController> ().Count (b => b.gameObject.activeSelf && b.shooter.transform.IsChildOf (shooter.transform));
	}

	// Floor traps stepped on arm after a delay, kill who stands in them, then re-arm.
	[Theory]
	[InlineData ("Level_Dojo", GameData.LevelTraps.floorSpikes)]
	[InlineData ("Level_Dojo", GameData.LevelTraps.bearTrap)]
	[InlineData ("Level_Ancient_Ruins", GameData.LevelTraps.fireTrap)]
	public void FloorTrapsArmKillAndRearm (string level, GameData.LevelTraps kind) {
		Versus (level);
		LevelTrap trap = Trap (kind);
		StandIn (trap);
		Assert.True (Player (1).gameObject.activeSelf);
		Touch (Player (1), trap);
		Assert.True (trap.active);
		Assert.True (Engine.RunUntil (() => trap.dangerous, 1f));
		StandIn (trap);
		Assert.False (Player (1).gameObject.activeSelf);
		Assert.Equal (1, ScoreController.instance.characterDeaths [1]);
		Assert.True (Engine.RunUntil (() => !trap.active && !trap.dangerous, 2f));
		Assert.Empty (errors);
	}

	// Traps that shoot: the statue when stepped in front of, the spirits at whoever woke them, the
	// turret on its own timer.
	[Theory]
	[InlineData ("Level_Ancient_Ruins", GameData.LevelTraps.arrowTrapStatue, true, 0.1f, 1)]
	[InlineData ("Level_Finale", GameData.LevelTraps.evilSpirits, true, 2.6f, 2)]
	[InlineData ("Level_Robot_Factory", GameData.LevelTraps.bulletTrap, false, 6f, 2)]
	public void ShootingTraps (string level, GameData.LevelTraps kind, bool stepIn, float seconds, int bullets) {
		Versus (level);
		LevelTrap trap = Trap (kind);
		Engine.Run (0.1f);
		int before = Bullets (trap.gameObject);
		if (stepIn) {
			Touch (Player (0), trap);
		}
		Assert.True (Engine.RunUntil (() => Bullets (trap.gameObject) == before + bullets, seconds));
		Assert.True (Engine.RunUntil (() => !trap.active, 3.5f));
		Assert.Empty (errors);
	}

	// A rock crusher or wrecking ball drops on whoever enters its trigger, is dangerous until it hits
	// the ground, then is pulled up ready again.
	[Theory]
	[InlineData ("Level_Quarry", GameData.LevelTraps.rockCrusher)]
	[InlineData ("Level_Construction_Site", GameData.LevelTraps.wreckingBall)]
	public void CrushersDropAndComeBack (string level, GameData.LevelTraps kind) {
		Versus (level);
		LevelTrap trap = Trap (kind);
		Collider trigger = trap.transform.GetChild (trap.transform.childCount - 1).GetComponent<Collider> ();
		Touch (trigger, Player (0));
		Assert.True (trap.dangerous);
		Assert.False (trigger.enabled);
		StandIn (trap);
		Assert.False (Player (1).gameObject.activeSelf);
		Assert.True (Engine.RunUntil (() => !trap.dangerous, 1f));
		Assert.True (Engine.RunUntil (() => trigger.enabled, 1f));
		Assert.Empty (errors);
	}

	// Trains, trucks and scooters come on their timers, are dangerous while they run and stop at the end.
	[Theory]
	[InlineData ("Level_Next_Stop", GameData.LevelTraps.train)]
	[InlineData ("Level_Construction_Site", GameData.LevelTraps.truck)]
	[InlineData ("Level_Pier_2", GameData.LevelTraps.scooter)]
	public void VehiclesRunOnTheirTimers (string level, GameData.LevelTraps kind) {
		Versus (level);
		Assert.True (Engine.RunUntil (() => Object.FindObjectsOfType<LevelTrap> ().Any (t => t.levelTrap == kind && t.dangerous), 25f));
		LevelTrap vehicle = Object.FindObjectsOfType<LevelTrap> ().First (t => t.levelTrap == kind && t.dangerous);
		Vector3 start = vehicle.transform.position;
		StandIn (vehicle);
		Assert.False (Player (1).gameObject.activeSelf);
		Engine.Step ();
		Assert.NotEqual (start, vehicle.transform.position);
		Assert.True (Engine.RunUntil (() => !vehicle.dangerous, 5f));
		Assert.Empty (errors);
	}

	// A barrel shot by a player goes off after its fuse and the player gets the kills it makes.
	[Fact]
	public void ShotBarrelExplodesAndCreditsTheShooter () {
		Versus ("Level_Acme_Corporation");
		LevelTrap barrel = Trap (GameData.LevelTraps.explosiveBarrel);
		Input (1).Press ("Defend");
		Player (1).transform.position = barrel.transform.position + Vector3.right;
		Touch (Shoot (0), barrel);
		Assert.True (barrel.active);
		Assert.True (Engine.RunUntil (() => !barrel.mesh.gameObject.activeSelf, 4f));
		Assert.False (Player (1).gameObject.activeSelf);
		Assert.Equal (1, ScoreController.instance.characterKills [0]);
		Assert.Empty (errors);
	}

	// The ceiling spikes fall when their trigger is touched and are safe once down.
	[Fact]
	public void CeilingSpikesFallFromTheirTrigger () {
		Versus ("Level_Ancient_Ruins");
		LevelTrap spikes = Trap (GameData.LevelTraps.ceilingSpikes);
		Touch (Player (0), Trap (GameData.LevelTraps.ceilingSpikeTrigger));
		Assert.True (spikes.dangerous);
		Assert.True (Engine.RunUntil (() => !spikes.dangerous, 1f));
		Assert.Equal (0f, spikes.transform.localPosition.y);
		Assert.Empty (errors);
	}

	// A teleporter sends a character out of its partner.
	[Fact]
	public void TeleporterMovesACharacterToItsPartner () {
		Versus ("Level_Maze");
		LevelTrap[] pads = Object.FindObjectsOfType<LevelTrap> ().Where (t => t.levelTrap == GameData.LevelTraps.teleporter).ToArray ();
		Player (0).transform.position = pads [0].transform.position + Vector3.right;
		Touch (Player (0), pads [0]);
		Assert.Equal (pads [1].transform.position + Vector3.left * 2.5f, Player (0).transform.position);
		Assert.Empty (errors);
	}

	// The push block throws back whoever walks into it, and can push again once its clip is over.
	[Fact]
	public void PushBlockPushesBack () {
		Versus ("Level_Dojo");
		LevelTrap block = Trap (GameData.LevelTraps.pushBlock);
		Touch (Player (0), block);
		Assert.Equal (GameData.CharacterState.hit, Player (0).state);
		Assert.True (Engine.RunUntil (() => !block.active, 1f));
		Assert.Empty (errors);
	}

	// Gray grass cut by a katana loses its collider and grows back when its clip is over.
	[Fact]
	public void GrayGrassCutByAKatanaGrowsBack () {
		Versus ("Level_50_Shades_of_Gray");
		LevelProp grass = Object.FindObjectsOfType<LevelProp> ().First ();
		Input (0).Press ("Attack");
		Engine.Step ();
		Touch (Player (0).meleeWeapon.GetComponent<MeleeWeaponController> (), grass);
		Assert.False (grass.GetComponent<Collider> ().enabled);
		Assert.True (Engine.RunUntil (() => grass.GetComponent<Collider> ().enabled, 1f));
		Assert.Empty (errors);
	}

	// The BIC level's screen switches between its logo and its camera picture every 5 to 8 s.
	[Fact]
	public void BICScreenSwitchesPictures () {
		Versus ("Level_BIC");
		BICScreen screen = Object.FindObjectOfType<BICScreen> ();
		Assert.True (Engine.RunUntil (() => screen.mesh.material == screen.cameraMat, 8.1f));
		Assert.True (Engine.RunUntil (() => screen.mesh.material == screen.logoMat, 8.1f));
	}
}
