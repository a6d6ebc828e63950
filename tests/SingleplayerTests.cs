/*
 * Drives whole singleplayer runs through the real menus, then checks the generated area, how
 * enemies act, scoring, game over and completion records. Each test starts from the main menu and
 * goes through StartArea, which seeds Random before the area is built so the seed decides the
 * layout. The scene is read through FindObjectsOfType and, for room enemies, a private field read
 * by reflection. Rooms sit on a 30-unit grid, and Neighbour, Sides and Border share one side
 * order. Every logged error or exception is collected, and each test ends by asserting that none
 * arrived.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Rewired;
using Steamworks;
using UnityEngine;
using Xunit;

public class SingleplayerTests : GameTest {

	const string Level = "Singleplayer_Level_Wasteland";
	/// <summary>
	/// xUnit builds a new class instance for each test, so this list holds only the current test's
	/// messages.
	/// </summary>
	readonly List<string> errors = new List<string> ();

	public SingleplayerTests () {
		Engine.Logged += (type, message) => {
			// Warnings and plain logs are ignored; only errors and exceptions fail a test.
			if (type == LogType.Error || type == LogType.Exception) {
				errors.Add (message);
			}
		};
	}

	void StartRun (int seed, int area = 1) {
		StartToMainMenu ();
		StartArea (seed, area);
	}

	// From the main menu, the run as the player starts it: the singleplayer menu, a join, a colour and
	// start; once the player select has loaded "Load", the run is set at the area (as if the earlier
	// ones were done) and the seed fixed before the area is drawn. Runs until the player is in.
	void StartArea (int seed, int area) {
		Object.FindObjectOfType<MainMenuGUI> ().LoadSingleplayerModeMenu ();
		Engine.Step ();
		Player input = ReInput.players.GetPlayer (0);
		// Each press gets its own frame so the menu reads them one at a time.
		foreach (string button in new [] { "Join", "Accept", "Accept" }) {
			input.Press (button);
			Engine.Step ();
		}
		Assert.True (Engine.RunUntil (() => SceneName == "Load", 5f));
		GameData.singleplayerArea = area;
		Random.InitState (seed);
		WaitForArea ();
	}

	void WaitForArea () {
		// LevelControl.instance uses Unity's object-to-bool test, so a missing or destroyed
		// controller counts as not ready.
		Assert.True (Engine.RunUntil (() => SceneName == Level && LevelControl.instance && LevelControl.instance.levelOngoing, 20f));
	}

	static SingleplayerRoom[] Rooms () {
		// Rooms whose objects are disabled in the hierarchy are left out of every count and
		// search.
		return Object.FindObjectsOfType<SingleplayerRoom> ().Where (r => r.gameObject.activeInHierarchy).ToArray ();
	}

	static GameObject Player () {
		return LevelControl.instance.characters [0];
	}

	static bool Near (Vector3 a, Vector3 b) {
		// Half a unit is far under the 30-unit room spacing, so a match means the same grid cell.
		return Vector3.Distance (a, b) < 0.5f;
	}

	// The room 30 units from the room towards the side, if any.
	static SingleplayerRoom Neighbour (SingleplayerRoom room, Vector3 side) {
		// Returns null when no active room is there; callers test the result with Unity's bool
		// conversion.
		return Rooms ().FirstOrDefault (r => Near (r.transform.position, room.transform.position + side * 30f));
	}

	/// <summary>
	/// North (+z), east (+x), south, west: the same order as Border's array, so one index means the
	/// same side in both.
	/// </summary>
	static readonly Vector3[] Sides = { Vector3.forward, Vector3.right, Vector3.back, Vector3.left };

	static GameObject Border (SingleplayerRoom room, int side) {
		// Index 0 to 3 in Sides' order; any other index throws.
		return new [] { room.northCenterBorder, room.eastCenterBorder, room.southCenterBorder, room.westCenterBorder } [side];
	}

	static List<GameObject> RoomEnemies (SingleplayerRoom room) {
		// Returns the room's own list, not a copy, so it shrinks as enemies leave it; callers that
		// shoot while iterating copy it with ToList first.
		return (List<GameObject>)typeof (SingleplayerRoom).GetField ("roomEnemies", BindingFlags.Instance | BindingFlags.NonPublic).GetValue (room);
	}

	// A player's pistol shot hitting the enemy, as the engine delivers the bullet's trigger.
	static void Shoot (GameObject enemy) {
		EnemyController target = enemy.GetComponentInChildren<EnemyController> ();
		GameObject bullet = ObjectPooler.instance.GetPistolBullet ();
		bullet.SetActive (true);
		// The bullet is given the player as its owner and aimed one unit above the enemy. The
		// trigger message is then sent at once rather than waiting for the bullet to fly.
		bullet.GetComponent<BulletController> ().ActivateBullet (Player (), target.transform.position + Vector3.up, Quaternion.identity);
		Engine.SendPhysicsMessage (bullet, "OnTriggerEnter", target.colliderComp);
	}

	static void Touch (GameObject target, Component other) {
		// Nothing moves; the target just receives the trigger as if other's collider had entered
		// it.
		Engine.SendPhysicsMessage (target, "OnTriggerEnter", other.GetComponent<Collider> ());
	}

	// The top score of a leaderboard in the local Steam, or null if it holds none.
	static int? TopScore (string board) {
		int? score = null;
		CallResult<LeaderboardFindResult_t> find = CallResult<LeaderboardFindResult_t>.Create ();
		// The download is only requested inside the find callback, so two RunCallbacks calls give
		// first the find and then the download their turn to finish. If either has not finished,
		// score stays null.
		find.Set (SteamUserStats.FindLeaderboard (board), (found, failure) => {
			CallResult<LeaderboardScoresDownloaded_t> download = CallResult<LeaderboardScoresDownloaded_t>.Create ();
			// Global rows 1 to 1, the single top entry.
			download.Set (SteamUserStats.DownloadLeaderboardEntries (found.m_hSteamLeaderboard, ELeaderboardDataRequest.k_ELeaderboardDataRequestGlobal, 1, 1), (rows, f) => {
				LeaderboardEntry_t entry;
				// Entry 0 of the download; the call returns false on an empty board, which leaves
				// score null.
				if (SteamUserStats.GetDownloadedLeaderboardEntry (rows.m_hSteamLeaderboardEntries, 0, out entry, null, 0)) {
					score = entry.m_nScore;
				}
			});
		});
		SteamAPI.RunCallbacks ();
		SteamAPI.RunCallbacks ();
		return score;
	}

	[Fact]
	public void ThePlayerSelectStartsARunInAGeneratedArea () {
		StartRun (7);
		// After one join, only the first of the four player slots is active.
		Assert.Equal (new [] { true, false, false, false }, GameData.playersActive);
		Assert.Equal (GameData.GameMode.singleplayer, GameData.gameMode);

		SingleplayerRoom[] rooms = Rooms ();
		Assert.InRange (rooms.Length, 7, 15);
		SingleplayerRoom spawn = rooms.Single (r => r.isThisSpawnRoom);
		SingleplayerRoom end = rooms.Single (r => r.isThisEndRoom);
		Assert.True (Near (GameObject.FindGameObjectWithTag ("SingleplayerLevelGoal").transform.position, end.transform.position));
		// A bonus room exists exactly when some room other than the end is more than 60 units from
		// spawn. For rooms in a line at 0, 30, 60 and 90 with the end at 90, no other room is past
		// 60, so the count must be 0.
		Assert.Equal (rooms.Any (r => Vector3.Distance (r.transform.position, spawn.transform.position) > 60f && r != end) ? 1 : 0, rooms.Count (r => r.isThisBonusRoom));
		Assert.Equal (LevelControl.instance.activeRoom, spawn.gameObject);
		Assert.True (Vector3.Distance (Player ().transform.position, spawn.transform.position) < 1f);

		// The borders open where rooms meet, with one bridge between each pair of neighbours.
		int pairs = 0;
		foreach (SingleplayerRoom room in rooms) {
			for (int side = 0; side < 4; side++) {
				bool neighbour = Neighbour (room, Sides [side]);
				// A border is hidden exactly where a neighbour exists on that side.
				Assert.Equal (!neighbour, Border (room, side).activeSelf);
				pairs += neighbour ? 1 : 0;
			}
		}
		// Each neighbouring pair is counted once from each room, so halving gives the bridge
		// count. For two rooms side by side, pairs is 2, so one active object whose name starts
		// with "Bridge(".
		Assert.Equal (pairs / 2, Object.FindObjectsOfType<Transform> ().Count (t => t.name.StartsWith ("Bridge(") && t.gameObject.activeInHierarchy));

		// Each room but the spawn room holds its enemies (waiting hidden) and its props.
		foreach (SingleplayerRoom room in rooms.Where (r => r != spawn)) {
			Assert.InRange (RoomEnemies (room).Count, 2, 3);
			Assert.All (RoomEnemies (room), e => Assert.False (e.activeSelf));
			Assert.NotEmpty (room.GetComponentsInChildren<LevelProp> ());
		}
		Assert.Empty (RoomEnemies (spawn));

		// The nav mesh covers every room.
		LocalNavMeshBuilder nav = Object.FindObjectOfType<LocalNavMeshBuilder> ();
		// m_Size is treated as the full size of a box centred on the builder, as Bounds expects.
		Bounds bounds = new Bounds (nav.transform.position, nav.m_Size);
		Assert.All (rooms, r => Assert.True (bounds.Contains (r.transform.position)));
		Assert.Empty (errors);
	}

	[Theory]
	[InlineData (1)]
	[InlineData (2)]
	[InlineData (3)]
	[InlineData (4)]
	public void EveryRoomHasItsOwnCellAndIsReachedFromTheSpawnRoomAndTheEndRoomIsTheFarthest (int seed) {
		StartRun (seed);
		SingleplayerRoom[] rooms = Rooms ();
		// Each position is rounded to grid coordinates; two rooms in one cell would make the
		// distinct count smaller than the room count.
		Assert.Equal (rooms.Length, rooms.Select (r => (Mathf.RoundToInt (r.transform.position.x / 30f), Mathf.RoundToInt (r.transform.position.z / 30f))).Distinct ().Count ());

		// Walked through the opened borders and over the bridges.
		SingleplayerRoom spawn = rooms.Single (r => r.isThisSpawnRoom);
		HashSet<SingleplayerRoom> reached = new HashSet<SingleplayerRoom> { spawn };
		Queue<SingleplayerRoom> next = new Queue<SingleplayerRoom> (reached);
		while (next.Count > 0) {
			SingleplayerRoom room = next.Dequeue ();
			for (int side = 0; side < 4; side++) {
				SingleplayerRoom other = Neighbour (room, Sides [side]);
				Vector3 middle = room.transform.position + Sides [side] * 15f;
				// A move counts only when a room is on that side, the border is open and something
				// solid lies in a box of half-size one at the midpoint 15 units out. Add returning
				// false stops a room from being queued twice.
				if (other && !Border (room, side).activeSelf && Physics.CheckBox (middle, Vector3.one) && reached.Add (other)) {
					next.Enqueue (other);
				}
			}
		}
		Assert.Equal (rooms.Length, reached.Count);

		SingleplayerRoom end = rooms.Single (r => r.isThisEndRoom);
		Assert.NotEqual (spawn, end);
		float farthest = rooms.Max (r => Vector3.Distance (r.transform.position, spawn.transform.position));
		// Compared to three decimals. Only the distance is checked, so the end may be any room
		// tied for farthest.
		Assert.Equal (farthest, Vector3.Distance (end.transform.position, spawn.transform.position), 3);
		Assert.Empty (errors);
	}

	[Fact]
	public void EnemiesWakeWhenThePlayerEntersChaseAttackAndLeaveTheirRoomWhenKilled () {
		// Seed 3 at area 8; the test relies on this layout having a room with an Eye enemy and an
		// evil rock.
		StartRun (3, 8);
		// Picks the non-spawn room whose enemies have the most distinct names.
		SingleplayerRoom room = Rooms ().Where (r => !r.isThisSpawnRoom).OrderByDescending (r => RoomEnemies (r).Select (e => e.name).Distinct ().Count ()).First ();
		List<GameObject> enemies = RoomEnemies (room).ToList ();
		Assert.Contains (enemies, e => e.name.StartsWith ("Eye"));
		GameObject player = Player ();
		EnemyController rock = enemies.Select (e => e.GetComponent<EnemyController> ()).First (e => e && e.type == GameData.EnemyType.evilRock);
		player.transform.position = rock.transform.position + new Vector3 (3f, 0f, 0f);
		// Entering means the room's trigger receiving the player's CharacterController collider.
		Touch (room.gameObject, player.GetComponent<CharacterController> ());
		Assert.Equal (room.gameObject, LevelControl.instance.activeRoom);
		Assert.All (enemies, e => Assert.True (e.activeSelf));
		Assert.Equal (GameData.CharacterState.wait, rock.state);
		Assert.False (rock.active);

		// Once the player's spawn shield is gone the rock comes for them, charges and waits again.
		Engine.Run (6f);
		Assert.Equal (GameData.CharacterState.fight, rock.state);
		Animator anim = rock.GetComponent<Animator> ();
		// The animator is moved through attack and back to idle by hand; reaching idle puts the
		// rock back in wait.
		Assert.True (anim.IsTriggerSet ("attack"));
		anim.EnterState ("attack");
		anim.EnterState ("idle");
		Assert.Equal (GameData.CharacterState.wait, rock.state);

		// The bridges are blocked until the last enemy of the room is gone.
		System.Func<int> spikes = () => room.GetComponentsInChildren<Transform> ().Count (t => t.name.StartsWith ("BridgeSpike"));
		// One spike object per side that has a neighbour.
		Assert.Equal (Sides.Count (s => Neighbour (room, s)), spikes ());
		foreach (GameObject enemy in enemies) {
			// Checked before each shot, so the spikes stay while any enemy is left.
			Assert.NotEqual (0, spikes ());
			Shoot (enemy);
			Assert.DoesNotContain (enemy, RoomEnemies (room));
		}
		Assert.Equal (0, spikes ());
		Assert.Equal (enemies.Count, GameData.singleplayerActiveGameKills);
		Assert.Empty (errors);
	}

	[Fact]
	public void ReachingTheGoalGivesTheTimeBonusAndLoadsTheNextArea () {
		StartRun (5);
		// 10.5 seconds in, so the bonus counts 10 whole seconds.
		Engine.Run (10.5f);
		Touch (Player (), GameObject.FindGameObjectWithTag ("SingleplayerLevelGoal").transform);
		// The bonus is (150 − seconds) × 25, here (150 − 10) × 25 = 3500.
		Assert.Equal ((150 - 10) * 25, GameData.singleplayerActiveGameScore);
		// The area number goes up at the goal, before the next scene loads.
		Assert.Equal (2, GameData.singleplayerArea);
		Assert.InRange (GameData.singleplayerActiveGameTime, 10.4f, 10.6f);
		Assert.True (Engine.RunUntil (() => SceneName == "Load", 5f));
		WaitForArea ();
		Assert.InRange (Rooms ().Length, 7, 15);
		// Still 2 after the load, so loading does not advance it again.
		Assert.Equal (2, GameData.singleplayerArea);
		Assert.Empty (errors);
	}

	[Fact]
	public void GhostsComeAfter150SecondsAndTheGoalThenGivesNoBonus () {
		StartRun (6);
		try {
			// A coarser frame keeps 151 seconds of running short. The finally block restores 1/60
			// even when an assertion fails.
			Engine.frameTime = 0.05f;
			Engine.Run (149f);
			Assert.Empty (LevelControl.instance.survivalBots);
			Engine.Run (2f);
		} finally {
			Engine.frameTime = 1f / 60f;
		}
		Assert.NotEmpty (LevelControl.instance.survivalBots);
		// Every ghost has team number −4.
		Assert.All (LevelControl.instance.survivalBots, b => Assert.Equal (-4, b.GetComponent<BotController> ().teamNumber));
		Touch (Player (), GameObject.FindGameObjectWithTag ("SingleplayerLevelGoal").transform);
		// Past 150 seconds the bonus formula would be below zero, and the score stays 0.
		Assert.Equal (0, GameData.singleplayerActiveGameScore);
		Assert.Empty (errors);
	}

	[Fact]
	public void LosingEveryLifeEndsTheRunWithItsStatsAndScoreAndRestartStartsANewRun () {
		// Area 3, with eight lives counted down one per ragdoll.
		StartRun (8, 3);
		SingleplayerRoom room = Rooms ().First (r => !r.isThisSpawnRoom);
		Touch (room.gameObject, Player ().GetComponent<CharacterController> ());
		List<GameObject> enemies = RoomEnemies (room).ToList ();
		enemies.ForEach (Shoot);
		int points = GameData.singleplayerActiveGameScore;
		Assert.True (points > 0);
		for (int life = 8; life > 0; life--) {
			Assert.Equal (life, GameData.singleplayerPlayerLives);
			// Waits for the respawned player to be present and active before the next death.
			Assert.True (Engine.RunUntil (() => Player () && Player ().activeSelf, 3f));
			Player ().GetComponent<PlayerController> ().CreateRagdoll (Vector3.zero, 0);
		}
		// The played-runs counter reaching 1 marks that the game over has finished.
		Assert.True (Engine.RunUntil (() => GameData.numberOfTimesSingleplayerPlayed == 1, 5f));
		Assert.True (LevelControl.instance.multiplayerGameOverMenu.activeSelf);
		Assert.Equal (points, GameData.singleplayerSingleGameHighScore);
		Assert.Equal (enemies.Count, GameData.singleplayerSingleGameMostKills);
		Assert.Equal (new [] { points, enemies.Count, 8 }, new [] { GameData.singleplayerTotalScore, GameData.singleplayerTotalKills, GameData.singleplayerTotalDeaths });
		Assert.Equal (0, GameData.numberOfTimesSingleplayerCompleted);
		// Reloading from the save shows the record was written, not only held in memory.
		GameData.LoadGameData ();
		Assert.Equal (points, GameData.singleplayerSingleGameHighScore);
		Assert.True (Engine.RunUntil (() => TopScore ("Singleplayer High Score") == points, 1f));
		// The run ended without completing, so the completion-time board gets no entry.
		Assert.Null (TopScore ("Singleplayer Completion Time"));

		LevelControl.instance.RestartLevel ();
		Assert.True (Engine.RunUntil (() => SceneName == "Load", 5f));
		WaitForArea ();
		// Restarting resets the area to 1, the lives to 8 and the score to 0.
		Assert.Equal (new [] { 1, 8, 0 }, new [] { GameData.singleplayerArea, GameData.singleplayerPlayerLives, GameData.singleplayerActiveGameScore });
		Assert.Empty (errors);
	}

	// The last area's goal completes the run; a record is replaced only by a better one.
	[Theory]
	[InlineData (0, 0f, 1)]
	[InlineData (100000, 5f, 99)]
	public void TheLastAreasGoalCompletesTheRunKeepingOnlyBetterRecords (int highScore, float fastest, int mostKills) {
		StartToMainMenu ();
		// Records are set before the run starts, so the run is compared against them.
		GameData.singleplayerSingleGameHighScore = highScore;
		GameData.fastestSingleplayerCompletionTime = fastest;
		GameData.singleplayerSingleGameMostKills = mostKills;
		StartArea (9, 8);
		// The area's own 20.5 seconds add to this, giving about 620.5.
		GameData.singleplayerActiveGameTime = 600f;
		GameData.singleplayerActiveGameKills = 3;
		Engine.Run (20.5f);
		Touch (Player (), GameObject.FindGameObjectWithTag ("SingleplayerLevelGoal").transform);
		int score = (150 - 20) * 25;
		Assert.True (Engine.RunUntil (() => GameData.numberOfTimesSingleplayerCompleted == 1, 5f));
		Assert.Equal (1, GameData.numberOfTimesSingleplayerPlayed);
		Assert.InRange (GameData.singleplayerActiveGameTime, 620.4f, 620.6f);
		// Kept only if better: with 0 and 1 the run's 3250 points and 3 kills replace them; with
		// 100000 and 99 they stay.
		Assert.Equal (highScore > score ? highScore : score, GameData.singleplayerSingleGameHighScore);
		Assert.Equal (mostKills > 3 ? mostKills : 3, GameData.singleplayerSingleGameMostKills);
		// A fastest time of 0 means no record, so the run's time is taken; 5 is kept because 620.5
		// is slower.
		Assert.Equal (fastest > 0f ? fastest : GameData.singleplayerActiveGameTime, GameData.fastestSingleplayerCompletionTime);
		Assert.Equal (score, TopScore ("Singleplayer High Score"));
		// Submitted as truncated milliseconds: about 620.5 seconds gives about 620500.
		Assert.Equal ((int)(GameData.singleplayerActiveGameTime * 1000f), TopScore ("Singleplayer Completion Time"));
		Assert.Empty (errors);
	}
}
