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

	// Runs until the game-over menu is up, and hands back the winner text it shows.
	string GameOver () {
		Assert.True (Engine.RunUntil (() => LevelControl.instance.multiplayerGameOverMenu.activeSelf, 10f), string.Join ("\n", errors));
		Assert.Equal (0f, Time.timeScale);
		GameOverMenuEventSystemDelay menu = LevelControl.instance.multiplayerGameOverMenu.GetComponent<GameOverMenuEventSystemDelay> ();
		Text winner = menu.versusModeGameOverMenu.activeSelf ? ScoreController.instance.versusModeWinnerText : ScoreController.instance.versusModePointsBasedWinnerText;
		return winner.text;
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

	// A stock character out of stock stays dead; the last one standing wins.
	[Fact]
	public void StockMatchEndsWithTheLastCharacterWithStock () {
		StartMatch ("Level_Acme_Corporation", GameData.GameMode.multiplayer, GameData.MatchType.stock, 1, 2, 1);
		Kill (0, Player (1));
		Assert.Equal (0, ScoreController.instance.characterScores [1]);
		Engine.Run (2f);
		Assert.False (Player (1).gameObject.activeSelf);
		Assert.True (LevelControl.instance.levelOngoing);
		Kill (0, Bot (2));
		Assert.Equal ("PLAYER 1 IS THE WINNER", GameOver ());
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
}
