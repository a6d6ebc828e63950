// Each mode's rules in its level: scoring from kills, objectives and time, the winner, the game-over
// menu and the stats saved; pause, restart and exit.
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MatchRulesTests : LevelTest {

	// Player `attacker` swings the katana into `victim` (once the victim's spawn invulnerability is
	// over), as the trigger would deliver the hit.
	static void Kill (int attacker, Component victim) {
		PlayerController p = victim.GetComponent<PlayerController> ();
		if (p) {
			Input (p.playerNumber).Press ("Defend");
			Engine.Step ();
		}
		Assert.True (Engine.RunUntil (() => p ? !p.invulnerable : !victim.GetComponent<BotController> ().invulnerable, 6f));
		Assert.True (Engine.RunUntil (() => Player (attacker).state == GameData.CharacterState.stand, 2f));
		Engine.Run (0.35f);
		Input (attacker).Press ("Attack");
		Engine.Step ();
		Touch (Player (attacker).meleeWeapon.GetComponent<MeleeWeaponController> (), victim);
	}

	// Bot `killer` swings its katana into player `victim`, as the bot's melee attack does.
	static void KillBy (BotController killer, PlayerController victim) {
		Input (victim.playerNumber).Press ("Defend");
		Engine.Step ();
		MeleeWeaponController katana = killer.meleeWeapon.GetComponent<MeleeWeaponController> ();
		katana.ActivateAttackMode ();
		Touch (katana, victim);
		Assert.False (victim.gameObject.activeSelf);
	}

	// Runs until the game-over menu is up, and hands back the winner text it shows.
	string GameOver () {
		Assert.True (Engine.RunUntil (() => LevelControl.instance.multiplayerGameOverMenu.activeSelf, 10f), string.Join ("\n", errors));
		Assert.Equal (0f, Time.timeScale);
		GameOverMenuEventSystemDelay menu = LevelControl.instance.multiplayerGameOverMenu.GetComponent<GameOverMenuEventSystemDelay> ();
		ScoreController score = ScoreController.instance;
		return (menu.versusModeGameOverMenu.activeSelf ? score.versusModeWinnerText : menu.survivalModeGameOverMenu.activeSelf ? score.survivalModeOverText : score.versusModePointsBasedWinnerText).text;
	}

	// The stats as the save file holds them.
	static void ReloadSave () {
		GameData.versusMatchesPlayed = GameData.teamVersusMatchesPlayed = GameData.minigameMatchesPlayed = GameData.teamMinigameMatchesplayed = 0;
		GameData.LoadGameData ();
	}

	[Fact]
	public void ScoreMatchEndsAtTheLimitAndSavesTheWin () {
		StartMatch ("Level_Dojo", GameData.GameMode.multiplayer, GameData.MatchType.score, 2, 2, 1);
		Kill (0, Player (1));
		Assert.True (Engine.RunUntil (() => Player (1).gameObject.activeSelf, 2f));
		Kill (0, Bot (2));
		Assert.False (LevelControl.instance.levelOngoing);
		Assert.True (LevelControl.instance.deathEffectScreen.activeSelf);
		Assert.Equal ("PLAYER 1 IS THE WINNER", GameOver ());
		ReloadSave ();
		Assert.Equal (1, GameData.versusMatchesPlayed);
		Assert.Equal (1, GameData.playerVersusMatchesWon [0]);
		Assert.Empty (errors);
	}

	// The king's own time and the team's time are counted apart: a king of team 0 who is player 0
	// gives his team one second a second, and the team wins at the limit of 10 s a point.
	[Fact]
	public void KingOfTheHillCountsTheKingsTeamTime () {
		StartMatch ("Level_Construction_Site", GameData.GameMode.multiplayer, GameData.MatchType.kingOfTheHill, 1, 2, 0, 0, 1, 0, 0);
		Touch (Player (0), LevelControl.instance.activeHill.GetComponent<Collider> ());
		Assert.Equal (Player (0).gameObject, LevelControl.instance.king);
		Engine.Run (6f);
		Assert.True (LevelControl.instance.levelOngoing);
		Assert.InRange (ScoreController.instance.teamScores [0], 5, 6);
		Assert.InRange (ScoreController.instance.characterScores [0], 5, 6);
		Assert.Contains ("TEAM IS THE WINNER", GameOver ());
		Assert.Equal (10, ScoreController.instance.teamScores [0]);
		ReloadSave ();
		Assert.Equal (1, GameData.teamVersusMatchesPlayed);
		Assert.Equal (1, GameData.teamVersusMatchesWon [0]);
	}

	// A stock character out of stock stays dead; the last one standing wins, here a bot.
	[Fact]
	public void StockMatchEndsWithTheLastCharacterWithStock () {
		StartMatch ("Level_Acme_Corporation", GameData.GameMode.multiplayer, GameData.MatchType.stock, 1, 2, 1);
		Kill (0, Player (1));
		Assert.Equal (0, ScoreController.instance.characterScores [1]);
		Engine.Run (2f);
		Assert.False (Player (1).gameObject.activeSelf);
		Assert.True (LevelControl.instance.levelOngoing);
		Assert.True (Engine.RunUntil (() => !Bot (2).invulnerable, 2f));
		KillBy (Bot (2), Player (0));
		Assert.Equal ("BOT 3 IS THE WINNER", GameOver ());
		ReloadSave ();
		Assert.Equal (1, GameData.botVersusMatchesWon [2]);
	}

	// A team stock match ends when the last stock of the other team is gone, though the dying bot is
	// still listed among the characters when its team's stock runs out.
	[Fact]
	public void TeamStockMatchEndsWhenOneTeamIsLeft () {
		StartMatch ("Level_Dojo", GameData.GameMode.multiplayer, GameData.MatchType.stock, 2, 2, 1, 0, 0, 1, 0);
		Kill (0, Bot (2));
		Assert.True (Engine.RunUntil (() => Bot (2).gameObject.activeSelf, 2f));
		Kill (0, Bot (2));
		Assert.Equal (0, ScoreController.instance.teamScores [1]);
		Assert.Equal ("BLUE TEAM IS THE WINNER", GameOver ());
		ReloadSave ();
		Assert.Equal (new [] { 1, 0 }, GameData.teamVersusMatchesWon.Take (2));
		Assert.Empty (errors);
	}

	// In hardcore score a death costs a point, never below zero.
	[Fact]
	public void HardcoreScoreTakesAPointForADeath () {
		StartMatch ("Level_Finale", GameData.GameMode.multiplayer, GameData.MatchType.scoreHardcore, 2, 2, 0);
		Kill (0, Player (1));
		Assert.Equal (new [] { 1, 0 }, ScoreController.instance.characterScores.Take (2));
		Assert.True (Engine.RunUntil (() => Player (1).gameObject.activeSelf, 2f));
		Kill (1, Player (0));
		Assert.Equal (new [] { 0, 1 }, ScoreController.instance.characterScores.Take (2));
		Assert.True (Engine.RunUntil (() => Player (0).gameObject.activeSelf, 2f));
		Kill (1, Player (0));
		Assert.Equal ("PLAYER 2 IS THE WINNER", GameOver ());
		Assert.Equal (1, GameData.playerVersusMatchesWon [1]);
	}

	// Only the juggernaut's kills score; killing the juggernaut hands the mask back.
	[Fact]
	public void JuggernautScoresOnlyWithTheMask () {
		StartMatch ("Level_Maze", GameData.GameMode.multiplayer, GameData.MatchType.juggernaut, 1, 2, 0);
		LevelObjective mask = LevelControl.instance.juggernautMask;
		Touch (Player (0), mask);
		Assert.Equal (Player (0).gameObject, LevelControl.instance.juggernaut);
		Kill (1, Player (0));
		Assert.Equal (0, ScoreController.instance.characterScores [1]);
		Assert.Null (LevelControl.instance.juggernaut);
		Touch (Player (1), mask);
		Assert.True (Engine.RunUntil (() => Player (0).gameObject.activeSelf, 2f));
		Kill (1, Player (0));
		Assert.Equal ("PLAYER 2 IS THE WINNER", GameOver ());
	}

	[Fact]
	public void CaptureTheFlagScoresWhenTheFlagReachesTheFarArea () {
		StartMatch ("Level_Pier_2", GameData.GameMode.multiplayer, GameData.MatchType.captureTheFlag, 1, 2, 0);
		Flag flag = LevelControl.instance.flag.flagComp;
		Touch (Player (1), flag);
		Assert.Equal (Player (1).gameObject, LevelControl.instance.flagHolder);
		Assert.Equal (Player (1).flagHolder, flag.transform.parent);
		Touch (Player (1), flag.captureAreas.Single (a => a.gameObject.activeSelf));
		Assert.Equal ("PLAYER 2 IS THE WINNER", GameOver ());
	}

	// In teams the capturing team wins, not the team numbered like the carrier.
	[Fact]
	public void TeamCaptureTheFlagNamesTheCapturingTeam () {
		StartMatch ("Level_Construction_Site", GameData.GameMode.multiplayer, GameData.MatchType.captureTheFlag, 1, 2, 0, 1, 0, 0, 0);
		Flag flag = LevelControl.instance.flag.flagComp;
		Touch (Player (0), flag);
		Touch (Player (0), flag.captureAreas.Single (a => a.gameObject.activeSelf));
		Assert.Equal ("RED TEAM IS THE WINNER", GameOver ());
		ReloadSave ();
		Assert.Equal (new [] { 0, 1 }, GameData.teamVersusMatchesWon.Take (2));
	}

	// Arena gods carries the score to a random level after each round, until the limit.
	[Fact]
	public void ArenaGodsCarriesTheScoreAcrossLevels () {
		StartMatch ("Level_Dojo", GameData.GameMode.multiplayer, GameData.MatchType.arenaGods, 2, 2, 0);
		Kill (0, Player (1));
		Assert.True (Engine.RunUntil (() => SceneName != "Level_Dojo" && LevelControl.instance && LevelControl.instance.levelOngoing, 10f));
		Assert.StartsWith ("Level_", SceneName);
		Assert.Equal (1, ScoreController.instance.characterScores [0]);
		Assert.Equal (1, ScoreController.instance.characterKills [0]);
		Kill (0, Player (1));
		Assert.Equal ("PLAYER 1 IS THE WINNER", GameOver ());
		Assert.False (LevelControl.instance.levelChangeMultiplayer.activeSelf);
		Assert.False (LevelControl.instance.multiplayerGameOverMenu.GetComponent<GameOverMenuEventSystemDelay> ().levelSelectMenu.activeSelf);
	}

	// Survival: waves of bots, an extra life after every third wave for one player, and the highest
	// wave kept at game over.
	[Fact]
	public void SurvivalEndsWhenNoLivesAreLeftAndKeepsTheWave () {
		StartMatch ("Level_Sandbox", GameData.GameMode.multiplayer, GameData.MatchType.survival, 0, 1, 0);
		for (int wave = 1; wave <= 3; wave++) {
			Assert.True (Engine.RunUntil (() => LevelControl.instance.survivalWave == wave && LevelControl.instance.numberOfBotsRemainingToSpawn == 0, 10f));
			Assert.Equal (wave, LevelControl.instance.survivalBots.Count);
			Assert.Equal (0, LevelControl.instance.survivalLives);
			foreach (GameObject bot in LevelControl.instance.survivalBots.ToArray ()) {
				Kill (0, bot.GetComponent<BotController> ());
			}
		}
		Assert.True (Engine.RunUntil (() => LevelControl.instance.survivalWave == 4, 5f));
		Assert.Equal (1, LevelControl.instance.survivalLives);
		Assert.Equal (6, GameData.playerKills [4]);
		Assert.True (Engine.RunUntil (() => LevelControl.instance.survivalBots.Count > 0, 5f));
		BotController killer = LevelControl.instance.survivalBots [0].GetComponent<BotController> ();
		KillBy (killer, Player (0));
		Assert.Equal (0, LevelControl.instance.survivalLives);
		Assert.True (Engine.RunUntil (() => Player (0).gameObject.activeSelf, 2f));
		KillBy (killer, Player (0));
		Assert.Equal ("3 WAVES SURVIVED", GameOver ());
		Assert.Equal (3, GameData.playerHighestWaveSurvived [0]);
		Assert.Equal (1, GameData.survivalMatchesPlayed);
	}

	// A new hill is chosen every 20 s.
	[Fact]
	public void KingOfTheHillMovesTheHillEvery20Seconds () {
		StartMatch ("Level_Dojo", GameData.GameMode.multiplayer, GameData.MatchType.kingOfTheHill, 5, 2, 0);
		GameObject hill = LevelControl.instance.activeHill;
		Engine.Run (19.9f);
		Assert.Equal (hill, LevelControl.instance.activeHill);
		Engine.Run (0.2f);
		Assert.NotEqual (hill, LevelControl.instance.activeHill);
	}

	// A goal scores for the goal's team, once per ball, and the team at the limit wins.
	[Fact]
	public void SoccerGoalScoresForItsTeam () {
		StartMatch ("Level_Soccer_Pitch", GameData.GameMode.minigames, GameData.MatchType.soccer, 2, 2, 0, 0, 1, 0, 0);
		LevelProp ball = Object.FindObjectsOfType<LevelProp> ().Single (p => p.levelProp == GameData.LevelProps.soccerBall);
		SoccerGoal goal = Object.FindObjectsOfType<SoccerGoal> ().Single (g => g.teamThatGainsPoint == 1);
		Touch (Player (1), ball);
		Touch (goal, ball);
		Touch (goal, ball);
		Assert.Equal (1, ScoreController.instance.teamScores [1]);
		Assert.Equal (goal.soccerBallReset.position, ball.transform.position);
		Engine.Run (0.6f);
		Touch (Player (1), ball);
		Touch (goal, ball);
		Assert.Contains ("TEAM IS THE WINNER", GameOver ());
		Assert.Equal (1, GameData.teamMinigameMatchesWon [1]);
		Assert.Equal (1, GameData.teamMinigameMatchesplayed);
	}

	// A target scores once for whoever hits it, then comes back elsewhere.
	[Fact]
	public void TargetsScoreForTheHitter () {
		StartMatch ("Level_Robot_Factory", GameData.GameMode.minigames, GameData.MatchType.targets, 2, 1, 1);
		Assert.True (Engine.RunUntil (() => LevelControl.instance.target, 3f));
		LevelObjective target = LevelControl.instance.target.GetComponent<LevelObjective> ();
		Touch (Player (0), target);
		Touch (Player (0), target);
		Assert.Equal (1, ScoreController.instance.characterScores [0]);
		Assert.False (target.mesh.activeSelf);
		Assert.True (Engine.RunUntil (() => target.mesh.activeSelf, 1f));
		Touch (Player (0), target);
		Assert.Equal ("PLAYER 1 IS THE WINNER", GameOver ());
		ReloadSave ();
		Assert.Equal (1, GameData.minigameMatchesPlayed);
		Assert.Equal (1, GameData.playerMinigameMatchesWon [0]);
	}

	// The letters count only in order; the first to spell the word wins.
	[Fact]
	public void AkutoLettersCountOnlyInOrder () {
		StartMatch ("Level_Great_Outdoors", GameData.GameMode.minigames, GameData.MatchType.akuto, 1, 2, 0);
		Transform[] letters = LevelControl.instance.target.GetComponent<LevelObjective> ().letters;
		Touch (Player (1), letters [1]);
		Assert.Equal ("_-_-_-_-_", ScoreController.instance.characterScoresGUI [1].text);
		for (int i = 0; i < 4; i++) {
			Touch (Player (1), letters [i]);
		}
		Assert.Equal ("A-K-U-T-_", ScoreController.instance.characterScoresGUI [1].text);
		Touch (Player (1), letters [4]);
		Assert.Equal ("PLAYER 2 IS THE WINNER", GameOver ());
		Assert.Equal (1, GameData.playerMinigameMatchesWon [1]);
	}

	// Melee ends when its time (15 s a limit point) runs out; equal scores are a draw.
	[Theory]
	[InlineData (0, "DRAW")]
	[InlineData (1, "PLAYER 1 IS THE WINNER")]
	public void MeleeEndsWhenTheTimeRunsOut (int kills, string result) {
		StartMatch ("Level_Tribal_Lands", GameData.GameMode.minigames, GameData.MatchType.melee, 1, 2, 0);
		Assert.Equal ("00 : 15", ScoreController.instance.scoreTimerText.text);
		Assert.True (Engine.RunUntil (() => LevelControl.instance.survivalBots.Count > 0, 5f));
		if (kills > 0) {
			Kill (0, LevelControl.instance.survivalBots [0].GetComponent<BotController> ());
		}
		Engine.Run (10f);
		Assert.True (LevelControl.instance.levelOngoing);
		Assert.Equal (result, GameOver ());
		Assert.Equal ("00 : 00", ScoreController.instance.scoreTimerText.text);
	}

	// A ninja pushed into a trap counts as the pusher's kill.
	[Fact]
	public void MeleePushIntoATrapScoresForThePusher () {
		StartMatch ("Level_Tribal_Lands", GameData.GameMode.minigames, GameData.MatchType.melee, 1, 2, 0);
		Assert.True (Engine.RunUntil (() => LevelControl.instance.survivalBots.Count > 0, 5f));
		BotController ninja = LevelControl.instance.survivalBots [0].GetComponent<BotController> ();
		Assert.True (Engine.RunUntil (() => !ninja.invulnerable, 6f));
		ninja.Pushback (Player (0).gameObject, Vector3.zero);
		LevelTrap spikes = Object.FindObjectsOfType<LevelTrap> ().First (t => t.dangerous);
		Engine.SendPhysicsMessage (ninja.gameObject, "OnTriggerStay", spikes.GetComponent<Collider> ());
		Assert.Equal (1, ScoreController.instance.characterScores [0]);
	}

	// Stars score for everyone but the starkiller.
	[Fact]
	public void StarboyStarsScoreForTheOthers () {
		StartMatch ("Level_Starboy", GameData.GameMode.minigames, GameData.MatchType.starboy, 2, 2, 0);
		int starkiller = LevelControl.instance.starkillerCharacterNumber, other = 1 - starkiller;
		Assert.Equal (Player (starkiller).maskHolder, LevelControl.instance.starkiller.transform.parent);
		Touch (Player (starkiller), LevelControl.instance.stars [0]);
		Assert.Equal (0, ScoreController.instance.characterScores [starkiller]);
		Touch (Player (other), LevelControl.instance.stars [0]);
		Touch (Player (other), LevelControl.instance.stars [1]);
		Assert.Equal ("PLAYER " + (other + 1) + " IS THE WINNER", GameOver ());
	}

	static void Click (GameObject menu, string button) {
		menu.transform.Find (button).GetComponent<Button> ().onClick.Invoke ();
	}

	// A player's Pause stops the match on its menu; Resume carries on, Restart starts the round again
	// with the props and traps back in place, Exit goes back to the main menu.
	[Fact]
	public void PauseResumeRestartAndExit () {
		StartMatch ("Level_Acme_Corporation", GameData.GameMode.multiplayer, GameData.MatchType.score, 5, 2, 0);
		GameObject pause = LevelControl.instance.pauseMenu;
		Input (1).Press ("Pause");
		Engine.Step ();
		Assert.True (pause.activeSelf);
		Assert.Equal (0f, Time.timeScale);
		Assert.Equal ("PLAYER 2 PAUSE", LevelControl.instance.multiplayerPauseMenuTitle.text);
		Click (pause, "ResumeButton");
		Assert.False (pause.activeSelf);
		Assert.Equal (1f, Time.timeScale);

		Kill (0, Player (1));
		LevelTrap barrel = Object.FindObjectsOfType<LevelTrap> ().First ();
		LevelProp crate = Object.FindObjectsOfType<LevelProp> ().First ();
		Touch (Shoot (0), barrel);
		Touch (Player (0), crate);
		crate.transform.position += Vector3.right;
		Assert.True (barrel.active);
		Assert.NotEqual (Vector3.zero, crate.GetComponent<Rigidbody> ().velocity);

		Input (0).Press ("Pause");
		Engine.Step ();
		Click (pause, "RestartButton");
		Assert.False (barrel.active);
		Assert.Equal (Vector3.zero, crate.GetComponent<Rigidbody> ().velocity);
		Assert.Equal (crate.transform.parent.position, crate.transform.position);
		Assert.True (Engine.RunUntil (() => LevelControl.instance.levelOngoing, 3f));
		Assert.Equal (0, ScoreController.instance.characterScores [0]);
		Assert.Equal (2, LevelControl.instance.charactersAlive);
		Engine.Run (4f);
		Assert.True (barrel.GetComponent<LevelTrap> ().mesh.gameObject.activeSelf);

		Input (0).Press ("Pause");
		Engine.Step ();
		Click (pause, "ExitButton");
		Assert.True (Engine.RunUntil (() => SceneName == "Main", 5f));
		Assert.Empty (errors);
	}

	// From the game-over menu a new level is chosen and loaded with the same match.
	[Fact]
	public void GameOverMenuChangesTheLevel () {
		StartMatch ("Level_Dojo", GameData.GameMode.multiplayer, GameData.MatchType.scoreHardcore, 1, 2, 0);
		Kill (0, Player (1));
		GameOver ();
		Engine.Run (1f);
		GameObject over = LevelControl.instance.multiplayerGameOverMenu;
		over.GetComponent<GameOverMenuEventSystemDelay> ().levelSelectMenu.GetComponent<Button> ().onClick.Invoke ();
		Assert.False (over.activeSelf);
		Assert.True (LevelControl.instance.levelChangeMultiplayer.activeSelf);
		Input (0).Press ("Right");
		Engine.Step ();
		Input (0).Press ("Accept");
		Assert.True (Engine.RunUntil (() => SceneName == "Level_Ancient_Ruins" && LevelControl.instance && LevelControl.instance.levelOngoing, 10f));
		Assert.Equal (2, LevelControl.instance.charactersAlive);
	}

	// Practice keeps no score and never ends: kills are counted and the dead come back.
	[Fact]
	public void PracticeHasNoScoring () {
		StartMatch ("Level_Sandbox", GameData.GameMode.sandbox, GameData.MatchType.score, 1, 1, 1);
		Assert.True (Object.FindObjectOfType<SandboxLayout> ().sandboxLayouts [0].activeSelf);
		Kill (0, Bot (1));
		Assert.Equal (0, ScoreController.instance.characterScores [0]);
		Assert.True (Engine.RunUntil (() => Bot (1).gameObject.activeSelf, 2f));
		Kill (0, Bot (1));
		Engine.Run (5f);
		Assert.True (LevelControl.instance.levelOngoing);
		Assert.False (LevelControl.instance.multiplayerGameOverMenu.activeSelf);
		Assert.Empty (errors);
	}

	// The demo's game over moves on to another level, with the demo match again.
	[Fact]
	public void DemoGameOverMovesToTheNextLevel () {
		StartToMainMenu ();
		GameData.demoMode = true;
		StartMatch ("Level_Quarry", GameData.GameMode.demo, GameData.MatchType.score, 1, 0, 4);
		Assert.True (LevelControl.instance.demoModeGUI.activeSelf);
		Assert.Equal (4, LevelControl.instance.charactersAlive);
		Assert.True (Engine.RunUntil (() => !Bot (1).invulnerable, 2f));
		MeleeWeaponController katana = Bot (0).meleeWeapon.GetComponent<MeleeWeaponController> ();
		katana.ActivateAttackMode ();
		Touch (katana, Bot (1));
		Assert.False (LevelControl.instance.levelOngoing);
		Assert.True (Engine.RunUntil (() => SceneName != "Level_Quarry" && LevelControl.instance && LevelControl.instance.levelOngoing, 10f));
		Assert.Equal (4, LevelControl.instance.charactersAlive);
		Assert.Equal (GameData.GameMode.demo, GameData.gameMode);
	}
}
