// A local match in its level: the setup as the setup screens leave GameData, the load through "Load",
// spawning, input, weapons, bullets, hits and the camera.
using System.Collections.Generic;
using System.Linq;
using Rewired;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// Starts matches the way the game does, and keeps every error the game logs.
public abstract class LevelTest : GameTest, System.IDisposable {

	/// <summary>
	/// Holds the message of every Error and Exception logged while this test object is hooked up.
	/// Tests end with Assert.Empty(errors), and StartMatch adds the list to its failure message, so
	/// a hidden exception during load or play fails the test.
	/// </summary>
	protected readonly List<string> errors = new List<string> ();

	/// <summary>
	/// Subscribing here, before any scene is loaded, means errors from StartToMainMenu and from the
	/// level load are caught too.
	/// </summary>
	protected LevelTest () {
		Engine.Logged += Log;
	}

	/// <summary>
	/// Warnings and plain logs are ignored, so they never make Assert.Empty(errors) fail.
	/// </summary>
	void Log (LogType type, string message) {
		if (type == LogType.Error || type == LogType.Exception) {
			errors.Add (message);
		}
	}

	// Sets GameData as the mode, player and bot select screens leave it (players from slot 0, then
	// bots; colours by slot; teams as given or none), then loads the level through "Load" and runs
	// until the match is on.
	protected void StartMatch (string level, GameData.GameMode mode, GameData.MatchType type, int limit, int players, int bots, params int[] teams) {
		// A test that has already called StartToMainMenu and set other GameData fields goes
		// straight on from here, without a second trip to the menu.
		if (SceneName != "Main") {
			StartToMainMenu ();
		}
		GameData.gameMode = mode;
		GameData.multiplayerMatchType = type;
		GameData.multiplayerMatchLimit = limit;
		// Team mode is on only when team numbers are passed. An empty params array means
		// free-for-all, with every slot's team left at 0.
		GameData.teamMode = teams.Length > 0;
		GameData.levelIntro = false;
		// Players take the first slots and bots the ones right after. With players 2 and bots 1,
		// slots 0 and 1 are players, slot 2 is a bot (2 >= 2 and 2 < 3), and slot 3 is empty. Any
		// players plus bots beyond 4 are dropped. A non-empty teams array is read at all four
		// indexes, so it needs four entries.
		for (int i = 0; i < 4; i++) {
			GameData.playersActive [i] = i < players;
			GameData.botsActive [i] = i >= players && i < players + bots;
			// The colour number equals the slot, which is why the bot in slot 2 is expected to
			// carry GameData.GetColor(2).
			GameData.characterColorNumber [i] = i;
			GameData.characterTeams [i] = teams.Length > 0 ? teams [i] : 0;
		}
		GameData.loadScene = level;
		// The level is reached through the Load scene, with loadScene naming the target, as the
		// game does. The tests then check that SceneName equals the level.
		SceneManager.LoadScene ("Load");
		// The instance check must come first, because LevelControl.instance is null while Load is
		// showing. The wait allows up to 20 s of game time. On timeout the message gives the scene
		// reached and the errors logged.
		Assert.True (Engine.RunUntil (() => LevelControl.instance && LevelControl.instance.levelOngoing, 20f), SceneName + ": " + string.Join ("\n", errors));
	}

	protected static PlayerController Player (int n) {
		// n is the slot index used in the GameData arrays. Bot(2) in a two-player match is
		// therefore the first bot, and a slot with nothing in it gives back an inactive object.
		return ObjectPooler.instance.GetPlayer (n).GetComponent<PlayerController> ();
	}

	protected static BotController Bot (int n) {
		return ObjectPooler.instance.GetBot (n).GetComponent<BotController> ();
	}

	// A touch as the engine's trigger delivers it: the other object's collider enters the receiver.
	protected static void Touch (Component receiver, Component other) {
		// OnTriggerEnter is sent straight to the receiver with the other object's collider. The
		// hit lands on this exact step, without waiting for physics to bring the two objects
		// together.
		Engine.SendPhysicsMessage (receiver.gameObject, "OnTriggerEnter", other.GetComponent<Collider> ());
	}

	// The pooled copies of a prefab that are in use.
	protected static List<T> InUse<T> () where T : Component {
		// Every T under the pooler's pooledObjects root is gathered into a list, so callers can
		// filter it or pick one with LINQ.
		return ObjectPooler.instance.pooledObjects.GetComponentsInChildren<T> ().ToList ();
	}

	protected static Rewired.Player Input (int n) {
		// Rewired player n matches slot n, so Input(1) drives Player(1).
		return ReInput.players.GetPlayer (n);
	}

	// Fires player n's gun as the Shoot button and the ranged attack state do, and hands back the bullet.
	protected static BulletController Shoot (int n) {
		// The result of this wait is not asserted. If the player never stands, it is the Single
		// call below that fails.
		Engine.RunUntil (() => Player (n).state == GameData.CharacterState.stand, 2f);
		// Bullets already active are recorded first, so one still in flight from an earlier shot
		// is not mistaken for the new one.
		List<BulletController> before = InUse<BulletController> ().Where (b => b.gameObject.activeSelf).ToList ();
		Input (n).Press ("Shoot");
		// Two frames pass before the new bullet is looked for; the tests expect it to be active by
		// then.
		Engine.Step ();
		Engine.Step ();
		// Single throws if no new bullet appeared or more than one did, so a missed or doubled
		// shot fails here.
		return InUse<BulletController> ().Single (b => b.gameObject.activeSelf && !before.Contains (b));
	}

	void System.IDisposable.Dispose () {
		// Unhooking first stops a finished test object from collecting errors logged during later
		// tests.
		Engine.Logged -= Log;
		// This explicit interface method cannot be called by the name Dispose, so the call goes to
		// the inherited Dispose.
		Dispose ();
	}
}

public class LevelTests : LevelTest {

	[Fact]
	public void VersusMatchSpawnsPlayersAndBot () {
		// The trailing numbers are the teams by slot: player 0 on team 0, player 1 and the bot in
		// slot 2 on team 1, and slot 3 on team 0 but unused.
		StartMatch ("Level_Dojo", GameData.GameMode.multiplayer, GameData.MatchType.score, 5, 2, 1, 0, 1, 1, 0);
		Assert.Equal ("Level_Dojo", SceneName);
		// Two players plus one bot gives 3.
		Assert.Equal (3, LevelControl.instance.charactersAlive);
		Assert.True (Player (0).gameObject.activeSelf && Player (1).gameObject.activeSelf);
		Assert.True (Bot (2).gameObject.activeSelf);
		Assert.False (Bot (3).gameObject.activeSelf);
		Assert.Equal (new [] { 0, 1, 1 }, new [] { Player (0).teamNumber, Player (1).teamNumber, Bot (2).teamNumber });
		Assert.True (Player (1).playerCape.activeSelf);
		MaterialPropertyBlock block = new MaterialPropertyBlock ();
		Bot (2).mesh.GetPropertyBlock (block);
		Assert.Equal (GameData.GetColor (2), block.GetColor ("_CColor"));
		Assert.NotNull (Player (0).meleeWeapon);
		Assert.Empty (errors);
	}

	[Fact]
	public void PressedPlayerMovesRollsAttacksAndDefends () {
		StartMatch ("Level_Acme_Corporation", GameData.GameMode.multiplayer, GameData.MatchType.score, 5, 2, 0);
		PlayerController p = Player (0);
		Vector3 start = p.transform.position;
		Input (0).SetAxis ("Move", 1f);
		Engine.Run (0.5f);
		Input (0).SetAxis ("Move", 0f);
		Assert.False (p.invulnerable);
		// Holding Move at 1 for 0.5 s must carry the player more than one unit along +z.
		Assert.True (p.transform.position.z > start.z + 1f);

		Input (0).Press ("Roll");
		// Two frames pass before the roll state is expected.
		Engine.Step ();
		Engine.Step ();
		Assert.Equal (GameData.CharacterState.roll, p.state);
		Assert.True (Engine.RunUntil (() => p.state == GameData.CharacterState.stand, 1f));

		Input (0).Press ("Attack");
		Engine.Step ();
		MeleeWeaponController katana = p.meleeWeapon.GetComponent<MeleeWeaponController> ();
		Assert.Equal (GameData.CharacterState.attack, p.state);
		Assert.True (katana.isAttacking && katana.triggerCollider.enabled);
		// While attacking, the katana is parented to the hand. Once the character stands again it
		// is back on the holder.
		Assert.Equal (p.meleeWeaponHand, katana.transform.parent);
		Assert.True (Engine.RunUntil (() => p.state == GameData.CharacterState.stand, 1f));
		Assert.False (katana.isAttacking);
		Assert.Equal (p.meleeWeaponHolder, katana.transform.parent);

		Engine.Run (0.3f);
		Input (0).Press ("Defend");
		Engine.Step ();
		Assert.Equal (GameData.CharacterState.defend, p.state);
		Assert.True (katana.isDefending);
		Assert.True (Engine.RunUntil (() => p.state == GameData.CharacterState.stand, 1f));
		Assert.False (katana.isDefending);
		Assert.Empty (errors);
	}

	[Fact]
	public void ShotBulletFliesKillsAndTheVictimRespawns () {
		StartMatch ("Level_Maze", GameData.GameMode.multiplayer, GameData.MatchType.score, 5, 2, 0);
		PlayerController shooter = Player (0), victim = Player (1);
		Input (0).Hold ("Aim", true);
		Input (0).SetAxis ("Strafe", 1f);
		Engine.Step ();
		Engine.Step ();
		// Holding Aim with Strafe at 1 puts the shooter in the aim state within two frames. The
		// shot then flies along +x, the strafe direction.
		Assert.Equal (GameData.CharacterState.aim, shooter.state);
		BulletController bullet = Shoot (0);
		Assert.Equal (shooter.gameObject, bullet.shooter);
		Vector3 velocity = bullet.GetComponent<Rigidbody> ().velocity;
		Assert.True (velocity.x > 17f && Mathf.Abs (velocity.z) < 1f);
		// One shot leaves 2 rounds.
		Assert.Equal (2, shooter.rangedWeapon.ammo);
		// Seven seconds is long enough for the first bullet to be gone before a second one is
		// fired.
		Engine.Run (7f);
		Assert.False (bullet.gameObject.activeSelf);
		bullet = Shoot (0);

		// Pressing Defend ends the victim's spawn invulnerability at once, as the next assert
		// shows. Without it the bullet would not kill.
		Input (1).Press ("Defend");
		Engine.Step ();
		Assert.False (victim.invulnerable);
		// The bullet is the receiver and the victim's collider is the other object, as when a
		// flying bullet reaches a character.
		Touch (bullet, victim);
		Assert.False (bullet.gameObject.activeSelf);
		Assert.False (victim.gameObject.activeSelf);
		Assert.Contains (InUse<RagdollController> (), r => r.gameObject.activeSelf);
		// Kills, deaths and scores are indexed by slot: shooter 0, victim 1.
		Assert.Equal (1, ScoreController.instance.characterKills [0]);
		Assert.Equal (1, ScoreController.instance.characterDeaths [1]);
		Assert.Equal (1, ScoreController.instance.characterScores [0]);

		Assert.True (Engine.RunUntil (() => victim.gameObject.activeSelf, 2f));
		// A respawned character is invulnerable again, and the alive count goes back to 2.
		Assert.True (victim.invulnerable);
		Assert.Equal (2, LevelControl.instance.charactersAlive);
		Assert.Empty (errors);
	}

	[Fact]
	public void ThrownKatanaFliesAndAPickUpGivesItsWeaponThenComesBack () {
		StartMatch ("Level_Next_Stop", GameData.GameMode.multiplayer, GameData.MatchType.score, 5, 1, 1);
		PlayerController p = Player (0);
		GameObject katana = p.meleeWeapon;
		Input (0).Press ("Throw");
		Engine.Step ();
		Engine.Step ();
		Assert.Null (p.meleeWeapon);
		Assert.True (katana.GetComponent<MeleeWeaponController> ().isThrown);
		Assert.NotEqual (Vector3.zero, katana.GetComponent<Rigidbody> ().velocity);

		WeaponPickUp arrows = Object.FindObjectsOfType<WeaponPickUp> ().Single (w => w.type == GameData.WeaponPickupType.arrow);
		// The arrow pick-up may not be active yet when the match starts, so the test allows up to
		// 16 s for it.
		Assert.True (Engine.RunUntil (() => arrows.active, 16f));
		Touch (p, arrows);
		Assert.Equal (GameData.BulletType.arrow, p.rangedWeapon.bulletType);
		// Picking up arrows gives 3 of them.
		Assert.Equal (3, p.rangedWeapon.ammo);
		Assert.False (arrows.active || arrows.mesh.activeSelf);
		// The pick-up returns about 10 s after it is taken: it is still gone at 9.9 s and back by
		// 10.1 s.
		Engine.Run (9.9f);
		Assert.False (arrows.active);
		Engine.Run (0.2f);
		Assert.True (arrows.active && arrows.mesh.activeSelf);
		Assert.Empty (errors);
	}

	[Fact]
	public void BotChasesAPlayerAndFightsWhileTheCameraFollows () {
		StartMatch ("Level_Robot_Factory", GameData.GameMode.multiplayer, GameData.MatchType.score, 5, 1, 1);
		BotController bot = Bot (1);
		Vector3 camera = CameraController.instance.transform.position;
		Input (0).Press ("Defend");
		// The bot must pick player 0 as its target within 6 s and roll within 5 s after that. By
		// then the camera must have moved from where it was at the start.
		Assert.True (Engine.RunUntil (() => bot.target == Player (0).gameObject, 6f));
		Assert.True (Engine.RunUntil (() => bot.state == GameData.CharacterState.roll, 5f));
		Assert.NotEqual (camera, CameraController.instance.transform.position);
		Assert.Empty (errors);
	}

	[Theory]
	[InlineData (true)]
	[InlineData (false)]
	public void LevelIntroPlaysOrIsSkipped (bool intro) {
		StartToMainMenu ();
		GameData.gameMode = GameData.GameMode.multiplayer;
		GameData.levelIntro = intro;
		GameData.playersActive [0] = GameData.playersActive [1] = true;
		GameData.loadScene = "Level_Finale";
		SceneManager.LoadScene ("Load");
		// The test waits for the level's LevelControl, then 0.5 s, before checking that the intro
		// background shows only when levelIntro was set.
		Assert.True (Engine.RunUntil (() => LevelControl.instance, 5f));
		Engine.Run (0.5f);
		Assert.Equal (intro, LevelControl.instance.levelIntro.background.activeSelf);
		Assert.True (Engine.RunUntil (() => LevelControl.instance.levelOngoing, 5f));
		Assert.Equal (2, LevelControl.instance.charactersAlive);
		Assert.Empty (errors);
	}

	// Ammo per starting bullet type, and the mutators' maximum ammo and run speed.
	[Theory]
	[InlineData (GameData.BulletType.pistol, false, 3, 5f)]
	[InlineData (GameData.BulletType.rocket, false, 3, 5f)]
	[InlineData (GameData.BulletType.none, false, 0, 5f)]
	[InlineData (GameData.BulletType.arrow, true, 6, 5.5f)]
	[InlineData (GameData.BulletType.none, true, 0, 5.5f)]
	public void StartingAmmoAndRunSpeed (GameData.BulletType bullet, bool mutators, int ammo, float runSpeed) {
		StartToMainMenu ();
		GameData.mutators = mutators;
		GameData.maxAmmoMutator = 6;
		GameData.characterMoveSpeedMutator = 2;
		GameData.multiplayerStartingBullet = bullet;
		StartMatch ("Level_Pier_2", GameData.GameMode.multiplayer, GameData.MatchType.score, 5, 2, 0);
		PlayerController p = Player (0);
		Assert.Equal (ammo, p.rangedWeapon.ammo);
		Input (0).SetAxis ("Strafe", 1f);
		// One second of strafing lets the speed settle. Without mutators the speed is 5. With them
		// it is 5.5, for a move speed mutator of 2 and maximum ammo of 6.
		Engine.Run (1f);
		Assert.Equal (runSpeed, p.speed, 3);
	}

	// A hit during the invulnerability after a spawn kills no one; once it ends after 5 s it does.
	[Fact]
	public void InvulnerabilityAfterSpawnLastsFiveSeconds () {
		StartMatch ("Level_Dojo", GameData.GameMode.multiplayer, GameData.MatchType.score, 5, 2, 0);
		// Player 1 never acts here, so it is still spawn-invulnerable and survives the hit.
		Touch (Shoot (0), Player (1));
		Assert.True (Player (1).gameObject.activeSelf);
		Engine.Run (5f);
		Assert.False (Player (1).invulnerable);
		Touch (Shoot (0), Player (1));
		Assert.False (Player (1).gameObject.activeSelf);
	}

	// Who a bullet may kill and who scores for it, with and without teams and friendly fire.
	[Theory]
	[InlineData (false, false, 1, true, 1)]
	[InlineData (true, false, 0, false, 0)]
	[InlineData (true, true, 0, true, 0)]
	[InlineData (true, false, 1, true, 1)]
	public void FriendlyFireAndTeams (bool teams, bool friendlyFire, int victimTeam, bool killed, int kills) {
		StartToMainMenu ();
		GameData.friendlyFire = friendlyFire;
		// The shooter is always on team 0 and the victim's team comes from the row. For example,
		// row (true, false, 0) puts both on team 0 with friendly fire off, so the victim lives and
		// no kill is counted. With friendly fire on, the victim dies but still no kill is
		// credited.
		StartMatch ("Level_Ancient_Ruins", GameData.GameMode.multiplayer, GameData.MatchType.score, 5, 2, 0, teams ? new [] { 0, victimTeam, 0, 0 } : new int[0]);
		Input (1).Press ("Defend");
		Engine.Step ();
		Touch (Shoot (0), Player (1));
		Assert.Equal (killed, !Player (1).gameObject.activeSelf);
		Assert.Equal (kills, ScoreController.instance.characterKills [0]);
		// With teams the shooter's points go to team 0's score; without teams they go to the
		// shooter's own score.
		Assert.Equal (kills, teams ? ScoreController.instance.teamScores [0] : ScoreController.instance.characterScores [0]);
	}
}
