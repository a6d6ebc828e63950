// The leaderboards: the uploads at game over (a survival game, a finished singleplayer run) and the three
// leaderboard screens of the main menu that show them.
using System.Collections.Generic;
using Steamworks;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LeaderboardTests : LevelTest {

	// Back to the main menu through the game-over menu's exit button.
	void ExitToMainMenu () {
		LevelControl.instance.ExitLevel ();
		Assert.True (Engine.RunUntil (() => SceneName == "Main" && MainMenuControl.instance, 10f));
		Engine.Step ();
	}

	// A survival game of one player: the first wave's bot shot, then the player killed by a bot's
	// katana in the second wave.
	void SurvivalGameOverInWaveTwo () {
		StartMatch ("Level_Acme_Corporation", GameData.GameMode.multiplayer, GameData.MatchType.survival, 0, 1, 0);
		Assert.True (Engine.RunUntil (() => LevelControl.instance.survivalBots.Count == 1, 10f));
		BotController bot = LevelControl.instance.survivalBots [0].GetComponent<BotController> ();
		Assert.True (Engine.RunUntil (() => !bot.invulnerable, 6f));
		Touch (Shoot (0), bot);
		Assert.True (Engine.RunUntil (() => LevelControl.instance.survivalWave == 2 && LevelControl.instance.survivalBots.Count == 1, 10f));
		bot = LevelControl.instance.survivalBots [0].GetComponent<BotController> ();
		MeleeWeaponController katana = bot.meleeWeapon.GetComponent<MeleeWeaponController> ();
		Player (0).transform.position = bot.transform.position + bot.transform.forward * 2f;
		Assert.True (Engine.RunUntil (() => katana.isAttacking, 15f));
		Touch (katana, Player (0));
		Assert.True (Engine.RunUntil (() => LevelControl.instance.multiplayerGameOverMenu.activeSelf, 5f));
		ExitToMainMenu ();
	}

	// A singleplayer run started from its menu (or restarted from the game-over menu) whose last area is
	// completed after the given time.
	void FinishRun (float seconds) {
		Assert.True (Engine.RunUntil (() => SceneName == "Singleplayer_Level_Wasteland" && LevelControl.instance && LevelControl.instance.levelOngoing, 20f));
		// The last area (the ones before it load the next area the same way).
		GameData.singleplayerArea = 8;
		Engine.Run (seconds);
		Engine.SendPhysicsMessage (LevelControl.instance.characters [0], "OnTriggerEnter", GameObject.FindWithTag ("SingleplayerLevelGoal").GetComponent<Collider> ());
		Assert.True (Engine.RunUntil (() => LevelControl.instance.multiplayerGameOverMenu.activeSelf, 5f));
	}

	// The singleplayer menu's player select: join, take the colour, start.
	void StartRun () {
		StartToMainMenu ();
		Object.FindObjectOfType<MainMenuGUI> ().LoadSingleplayerModeMenu ();
		foreach (string button in new [] { "Join", "Accept", "Accept" }) {
			Engine.Step ();
			Input (0).Press (button);
		}
	}

	// Opens a leaderboard screen from the main menu as its button does; the screen finds its board and
	// shows the player's own rank.
	static T Open<T> () where T : Component {
		MainMenuGUI gui = Object.FindObjectOfType<MainMenuGUI> ();
		gui.LoadLeaderboardsMenu ();
		if (typeof (T) == typeof (SingleplayerScoreLeaderboards)) {
			gui.LoadSingleplayerScoreLeaderboardsMenu ();
		} else if (typeof (T) == typeof (SingleplayerTimeLeaderboards)) {
			gui.LoadSingleplayerTimeLeaderboardsMenu ();
		} else {
			gui.LoadSurvivalLeaderboardsMenu ();
		}
		Engine.Run (0.1f);
		return Object.FindObjectOfType<T> ();
	}

	// A view button pressed, then its download shown.
	static List<string> View (Component screen, System.Action button) {
		button ();
		Engine.Run (0.1f);
		return Rows (screen);
	}

	// The filled rows as "rank name score".
	static List<string> Rows (Component screen) {
		Text[] ranks = Texts (screen, "rankings"), players = Texts (screen, "players"), scores = Texts (screen, "scores");
		List<string> rows = new List<string> ();
		for (int i = 0; i < 10; i++) {
			if (players [i].text != string.Empty) {
				rows.Add ((ranks [i].text + " " + players [i].text + " " + scores [i].text).Trim ());
			}
		}
		return rows;
	}

	static Text[] Texts (Component screen, string field) {
		return (Text[])screen.GetType ().GetField (field).GetValue (screen);
	}

	[Fact]
	public void SurvivalGameOverUploadsTheWaveThatTheScreenRanksAmongOthers () {
		SurvivalGameOverInWaveTwo ();
		for (int i = 1; i <= 14; i++) {
			SteamLocal.AddLeaderboardEntry ("Survival Wave", "Rival" + i, 1 + i);
		}

		SurvivalLeaderboards screen = Open<SurvivalLeaderboards> ();
		Assert.Equal (new [] { "15 Player 1" }, Rows (screen));
		Assert.Equal (string.Empty, screen.informationText.text);
		Assert.Equal (new [] { "1 Rival14 15", "2 Rival13 14", "3 Rival12 13", "4 Rival11 12", "5 Rival10 11",
			"6 Rival9 10", "7 Rival8 9", "8 Rival7 8", "9 Rival6 7", "10 Rival5 6" }, View (screen, screen.GetTopLeaderboardRankings));
		// Around the user at the end of the board: the ten last ranks.
		List<string> around = View (screen, screen.GetGlobalLeaderboardRankings);
		Assert.Equal (10, around.Count);
		Assert.Equal ("6 Rival9 10", around [0]);
		Assert.Equal ("15 Player 1", around [9]);

		// At the top of the board: the ten first ranks, equal waves in the order they were set.
		for (int i = 1; i <= 14; i++) {
			SteamLocal.AddLeaderboardEntry ("Survival Wave", "Rival" + i, 0);
		}
		around = View (screen, screen.GetGlobalLeaderboardRankings);
		Assert.Equal (10, around.Count);
		Assert.Equal ("1 Player 1", around [0]);
		Assert.Equal ("2 Rival1 0", around [1]);
		Assert.Equal ("10 Rival9 0", around [9]);
		Assert.Empty (errors);
	}

	// The second run is slower and scores less: each board keeps the first by its own sort.
	[Fact]
	public void FinishedRunsUploadScoreAndTimeAndEachBoardKeepsTheBetterRun () {
		StartRun ();
		FinishRun (3f);
		LevelControl.instance.RestartLevel ();
		FinishRun (10f);
		Assert.Equal (3500, GameData.singleplayerActiveGameScore);
		ExitToMainMenu ();
		SteamLocal.AddLeaderboardEntry ("Singleplayer High Score", "Rival", 3600);
		SteamLocal.AddLeaderboardEntry ("Singleplayer Completion Time", "Rival", 5000);

		SingleplayerScoreLeaderboards score = Open<SingleplayerScoreLeaderboards> ();
		Assert.Equal (new [] { "1 Player 3700" }, Rows (score));
		Assert.Equal (new [] { "1 Player 3700", "2 Rival 3600" }, View (score, score.GetTopLeaderboardRankings));
		Assert.Equal (new [] { "1 Player 3700" }, View (score, score.GetFriendsLeaderboardRankings));

		Object.FindObjectOfType<MainMenuGUI> ().ExitSingleplayerScoreLeaderboardsMenu ();
		SingleplayerTimeLeaderboards time = Open<SingleplayerTimeLeaderboards> ();
		// The first run's 180 frames of 1/60 s add up to 2.9999979 s, uploaded as 2999 ms.
		Assert.Equal (new [] { "1 Player 00 : 02.999", "2 Rival 00 : 05.000" }, View (time, time.GetTopLeaderboardRankings));
		Assert.Empty (errors);
	}

	[Fact]
	public void ScreensSayWhenTheBoardIsEmptyOrSteamIsAway () {
		StartToMainMenu ();
		SurvivalLeaderboards screen = Open<SurvivalLeaderboards> ();
		Assert.Equal (new [] { "NO ENTRIES FOUND" }, Rows (screen));
		Assert.Equal (new [] { "NO ENTRIES FOUND" }, View (screen, screen.GetTopLeaderboardRankings));

		Object.FindObjectOfType<MainMenuGUI> ().ExitSurvivalLeaderboardsMenu ();
		Object.DestroyImmediate (Object.FindObjectOfType<SteamManager> ().gameObject);
		screen = Open<SurvivalLeaderboards> ();
		Assert.Equal ("NOT CONNECTED TO STEAM", screen.informationText.text);
		Assert.Empty (Rows (screen));
		Assert.Empty (errors);
	}
}
