/*
 * Fills the statistics screen from the counters in GameData each time it is enabled, then shows
 * the general page. Per-slot arrays are read for four slots. Kill and death totals add slots i and
 * i+4, while the survival page shows only the i+4 slot as kills. All totals across slots are
 * summed here rather than read from stored values. The public Load methods switch pages by hiding
 * all nine page objects and then showing one.
 */
using UnityEngine;
using UnityEngine.UI;

public class Stats : MonoBehaviour
{
	[Header("Stats Menus")]
	public GameObject generalStatsMenu;
	public GameObject playerStatsMenu;
	public GameObject botStatsMenu;
	public GameObject singleplayerStatsMenu;
	public GameObject versusModeStatsMenu;
	public GameObject teamVersusModeStatsMenu;
	public GameObject survivalModeStatsMenu;
	public GameObject minigamesModeStatsMenu;
	public GameObject teamMinigamesModeStatsMenu;

	[Header("General Stats")]
	public Text playTime;
	public Text totalKills;
	public Text totalDeaths;
	public Text singleplayerMatches;
	public Text versusMatches;
	public Text teamVersusMatches;
	public Text survivalMatches;
	public Text minigameMatches;
	public Text teamMinigameMatches;

	[Header("Character Stats")]
	public Text totalPlayerKills;
	public Text totalPlayerDeaths;
	public Text totalBotKills;
	public Text totalBotDeaths;
	/// <summary>
	/// Each per-slot label array needs at least four entries to match the loops in OnEnable.
	/// </summary>
	public Text[] playerKills;
	public Text[] playerDeaths;
	public Text[] botKills;
	public Text[] botDeaths;

	[Header("Singleplayer Stats")]
	public Text singleplayerNumberOfGamesPlayed;
	public Text singleplayerNumberOfTimesCompleted;
	public Text singleplayerFastestCompletionTime;
	public Text singleplayerSingleGameHighScore;
	public Text singleplayerSingleGameMostKills;
	public Text singleplayerTotalScore;
	public Text singleplayerTotalKills;
	public Text singleplayerTotalDeaths;

	[Header("Versus Stats")]
	public Text totalVersusMatchesWinsPlayer;
	public Text totalVersusMatchesWinsBot;
	public Text[] versusMatchesWinsPlayer;
	public Text[] versusMatchesWinsBot;

	[Header("Team Versus Stats")]
	public Text[] versusMatchesWinsTeam;

	[Header("Survival Stats")]
	public Text[] highestWaveSurvived;
	public Text[] survivalModeKills;

	[Header("Minigames Stats")]
	public Text totalMinigameMatchesWinsPlayer;
	public Text totalMinigamesMatchesWinsBot;
	public Text[] minigameMatchesWinsPlayer;
	public Text[] minigameMatchesWinsBot;

	[Header("Team Minigames Stats")]
	public Text[] minigameMatchesWinsTeam;

	private void OnEnable()
	{
		// Adds this session's running time to the saved total. Whole hours are shown, so days count
		// in: 90000 seconds (1 day and 1 hour) shows as "25:00:00".
		System.TimeSpan t = System.TimeSpan.FromSeconds(GameData.playTime + Time.realtimeSinceStartup);
		playTime.text = string.Format("{0:00}:{1:00}:{2:00}",
			(int)t.TotalHours, t.Minutes, t.Seconds);

		// The general page and the singleplayer page both show the singleplayer games-played
		// count.
		singleplayerMatches.text = GameData.numberOfTimesSingleplayerPlayed.ToString();
		versusMatches.text = GameData.versusMatchesPlayed.ToString();
		teamVersusMatches.text = GameData.teamVersusMatchesPlayed.ToString();
		survivalMatches.text = GameData.survivalMatchesPlayed.ToString();
		minigameMatches.text = GameData.minigameMatchesPlayed.ToString();
		teamMinigameMatches.text = GameData.teamMinigameMatchesplayed.ToString();

		singleplayerNumberOfGamesPlayed.text = GameData.numberOfTimesSingleplayerPlayed.ToString();
		singleplayerNumberOfTimesCompleted.text = GameData.numberOfTimesSingleplayerCompleted.ToString();
		singleplayerSingleGameHighScore.text = GameData.singleplayerSingleGameHighScore.ToString();
		singleplayerSingleGameMostKills.text = GameData.singleplayerSingleGameMostKills.ToString();
		singleplayerTotalScore.text = GameData.singleplayerTotalScore.ToString();
		singleplayerTotalKills.text = GameData.singleplayerTotalKills.ToString();
		singleplayerTotalDeaths.text = GameData.singleplayerTotalDeaths.ToString();
		// The fastest time is shown only once the game has been completed; before that the label
		// reads "NOT COMPLETED".
		if(GameData.numberOfTimesSingleplayerCompleted > 0)
		{
			// Same split as the time leaderboard: 125.5 seconds gives 2 minutes, 5 seconds and 500
			// ms, shown as "02 : 05.500".
			int minutes = (int)(GameData.fastestSingleplayerCompletionTime / 60);
			int seconds = (int)(GameData.fastestSingleplayerCompletionTime % 60);
			int ms = (int)(GameData.fastestSingleplayerCompletionTime * 1000) % 1000;
			singleplayerFastestCompletionTime.text = string.Format("{00:00} : {1:00}.{2:000}", minutes, seconds, ms);
		}
		else
		{
			singleplayerFastestCompletionTime.text = "NOT COMPLETED";
		}

		int overallKills = 0;
		int overallDeaths = 0;
		int botOverallKills = 0;
		int botOverallDeaths = 0;

		// Four slots are read, but playerKills and playerDeaths need at least eight entries, since
		// slot i+4 is read too.
		for(int i = 0; i < 4; i++)
		{
			// A slot's shown kills add both halves: 3 in slot 1 and 2 in slot 5 display as 5 for
			// slot 1.
			playerKills[i].text = (GameData.playerKills[i] + GameData.playerKills[i + 4]).ToString();
			playerDeaths[i].text = (GameData.playerDeaths[i] + GameData.playerDeaths[i + 4]).ToString();
			botKills[i].text = GameData.botKills[i].ToString();
			botDeaths[i].text = GameData.botDeaths[i].ToString();
			overallKills += GameData.playerKills[i] + GameData.playerKills[i + 4];
			overallDeaths += GameData.playerDeaths[i] + GameData.playerDeaths[i + 4];
			botOverallKills += GameData.botKills[i];
			botOverallDeaths += GameData.botDeaths[i];
		}
		totalPlayerKills.text = overallKills.ToString();
		totalPlayerDeaths.text = overallDeaths.ToString();
		totalBotKills.text = botOverallKills.ToString();
		totalBotDeaths.text = botOverallDeaths.ToString();
		// Grand totals add the player and bot sums, so 12 player kills and 7 bot kills show as 19.
		totalKills.text = (overallKills + botOverallKills).ToString();
		totalDeaths.text = (overallDeaths + botOverallDeaths).ToString();

		int totalPlayerVersusWins = 0;
		int totalBotVersusWins = 0;
		int totalPlayerMinigameWins = 0;
		int totalBotMinigameWins = 0;

		// A second pass over the same four slots fills wins, waves and survival kills; every array
		// read here must hold four entries.
		for(int i = 0; i < 4; i++)
		{
			versusMatchesWinsPlayer[i].text = GameData.playerVersusMatchesWon[i].ToString();
			versusMatchesWinsBot[i].text = GameData.botVersusMatchesWon[i].ToString();
			versusMatchesWinsTeam[i].text = GameData.teamVersusMatchesWon[i].ToString();
			highestWaveSurvived[i].text = GameData.playerHighestWaveSurvived[i].ToString();
			// Shows only the upper half of playerKills, which is the part also added into the kill
			// totals above.
			survivalModeKills[i].text = GameData.playerKills[i + 4].ToString();
			minigameMatchesWinsPlayer[i].text = GameData.playerMinigameMatchesWon[i].ToString();
			minigameMatchesWinsBot[i].text = GameData.botMinigameMatchesWon[i].ToString();
			minigameMatchesWinsTeam[i].text = GameData.teamMinigameMatchesWon[i].ToString();
			totalPlayerVersusWins += GameData.playerVersusMatchesWon[i];
			totalBotVersusWins += GameData.botVersusMatchesWon[i];
			totalPlayerMinigameWins += GameData.playerMinigameMatchesWon[i];
			totalBotMinigameWins += GameData.botMinigameMatchesWon[i];
		}
		totalVersusMatchesWinsPlayer.text = totalPlayerVersusWins.ToString();
		totalVersusMatchesWinsBot.text = totalBotVersusWins.ToString();
		totalMinigameMatchesWinsPlayer.text = totalPlayerMinigameWins.ToString();
		totalMinigamesMatchesWinsBot.text = totalBotMinigameWins.ToString();

		// The screen always opens on the general page, whatever page was open before.
		LoadGeneralStatsMenu();
	}

	private void CloseAllStatsMenus()
	{
		// Hiding all nine pages first leaves exactly one page visible after any Load call, since
		// each Load method then activates one.
		generalStatsMenu.SetActive(false);
		playerStatsMenu.SetActive(false);
		botStatsMenu.SetActive(false);
		singleplayerStatsMenu.SetActive(false);
		versusModeStatsMenu.SetActive(false);
		teamVersusModeStatsMenu.SetActive(false);
		survivalModeStatsMenu.SetActive(false);
		minigamesModeStatsMenu.SetActive(false);
		teamMinigamesModeStatsMenu.SetActive(false);
	}

	public void LoadGeneralStatsMenu()
	{
		CloseAllStatsMenus();
		generalStatsMenu.SetActive(true);
	}

	public void LoadPlayerStatsMenu()
	{
		CloseAllStatsMenus();
		playerStatsMenu.SetActive(true);
	}

	public void LoadBotStatsMenu()
	{
		CloseAllStatsMenus();
		botStatsMenu.SetActive(true);
	}

	public void LoadSingleplayerStatsMenu()
	{
		CloseAllStatsMenus();
		singleplayerStatsMenu.SetActive(true);
	}

	public void LoadVersusModeStatsMenu()
	{
		CloseAllStatsMenus();
		versusModeStatsMenu.SetActive(true);
	}

	public void LoadTeamVersusModeStatsMenu()
	{
		CloseAllStatsMenus();
		teamVersusModeStatsMenu.SetActive(true);
	}

	public void LoadSurvivalModeStatsMenu()
	{
		CloseAllStatsMenus();
		survivalModeStatsMenu.SetActive(true);
	}

	public void LoadMinigamesModeStatsMenu()
	{
		CloseAllStatsMenus();
		minigamesModeStatsMenu.SetActive(true);
	}

	public void LoadTeamMinigamesModeStatsMenu()
	{
		CloseAllStatsMenus();
		teamMinigamesModeStatsMenu.SetActive(true);
	}
}
