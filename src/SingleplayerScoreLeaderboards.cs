/*
 * Shows the "Singleplayer High Score" Steam leaderboard in a ten-row table. Enabling the menu asks
 * Steam to find the board; the find callback stores the handle and at once requests the user's own
 * entry. The public Get methods request other slices of the same board. Each download lands in
 * OnDownloadScore, which clears the rows and fills up to ten. steamLeaderboardLoading acts as a
 * busy flag: while a find or a download is pending, or while no board has been found, every Get
 * request is dropped.
 */
using UnityEngine;
using UnityEngine.UI;
using Steamworks;

public class SingleplayerScoreLeaderboards : MonoBehaviour
{
	public Text informationText;
	/// <summary>
	/// rankings, players and scores are indexed in step and must each hold at least ten entries,
	/// since ResetScores and OnDownloadScore write rows 0 to 9.
	/// </summary>
	public Text[] rankings;
	public Text[] players;
	public Text[] scores;

	private string leaderboardName;
	private bool steamLeaderboardLoading;
	private bool steamLeaderboardFound;
	private SteamLeaderboard_t steamLeaderboard;

	/// <summary>
	/// Starts true, so Init sets leaderboardName only on the first enable.
	/// </summary>
	private bool leaderboardInit = true;

	//callbacks
	private CallResult<LeaderboardFindResult_t> m_findResult = new CallResult<LeaderboardFindResult_t>();
	/// <summary>
	/// Kept as fields so the pending Steam results stay registered after the requesting method
	/// returns; the find and all four downloads report through these two.
	/// </summary>
	private CallResult<LeaderboardScoresDownloaded_t> m_Downloaded = new CallResult<LeaderboardScoresDownloaded_t>();

	private void OnEnable()
	{
		Init();
		steamLeaderboardFound = false;
		ResetScores();
		if (SteamManager.Initialized)
		{
			SteamAPICall_t handle = SteamUserStats.FindLeaderboard(leaderboardName);
			m_findResult.Set(handle, OnLeaderboardFindResult);
			steamLeaderboardLoading = true;
			// Code 1 shows "LOADING..."; UpdateInformationText maps the codes.
			UpdateInformationText(1, string.Empty);
		}
		else
		{
			steamLeaderboardLoading = false;
			UpdateInformationText(-1, string.Empty);
		}
	}

	private void Update()
	{
		if(steamLeaderboardLoading)
			return;
	}

	public void GetPlayerLeaderboardRanking()
	{
		if(steamLeaderboardLoading || !steamLeaderboardFound)
			return;
		
		// A range of 0 to 0 around the user fetches only the user's own entry.
		SteamAPICall_t hSteamAPICall = SteamUserStats.DownloadLeaderboardEntries(steamLeaderboard, ELeaderboardDataRequest.k_ELeaderboardDataRequestGlobalAroundUser, 0, 0);
		m_Downloaded.Set(hSteamAPICall, OnDownloadScore);
		UpdateInformationText(90, "LOADING PLAYER LEADERBOARD RANKING...");
		steamLeaderboardLoading = true;
	}

	public void GetTopLeaderboardRankings()
	{
		if(steamLeaderboardLoading || !steamLeaderboardFound)
			return;

		SteamAPICall_t hSteamAPICall = SteamUserStats.DownloadLeaderboardEntries(steamLeaderboard, ELeaderboardDataRequest.k_ELeaderboardDataRequestGlobal, 0, 10);
		m_Downloaded.Set(hSteamAPICall, OnDownloadScore);
		UpdateInformationText(90, "LOADING TOP LEADERBOARD RANKINGS...");
		steamLeaderboardLoading = true;
	}

	public void GetGlobalLeaderboardRankings()
	{
		if(steamLeaderboardLoading || !steamLeaderboardFound)
			return;

		// A range of -4 to 5 around the user asks for four entries above and five below, so at
		// most ten rows with the user among them.
		SteamAPICall_t hSteamAPICall = SteamUserStats.DownloadLeaderboardEntries(steamLeaderboard, ELeaderboardDataRequest.k_ELeaderboardDataRequestGlobalAroundUser, -4, 5);
		m_Downloaded.Set(hSteamAPICall, OnDownloadScore);
		UpdateInformationText(90, "LOADING GLOBAL LEADERBOARD RANKINGS...");
		steamLeaderboardLoading = true;
	}

	public void GetFriendsLeaderboardRankings()
	{
		if(steamLeaderboardLoading || !steamLeaderboardFound)
			return;

		SteamAPICall_t hSteamAPICall = SteamUserStats.DownloadLeaderboardEntries(steamLeaderboard, ELeaderboardDataRequest.k_ELeaderboardDataRequestFriends, 0, 10);
		m_Downloaded.Set(hSteamAPICall, OnDownloadScore);
		UpdateInformationText(90, "LOADING FRIENDS LEADERBOARD RANKINGS...");
		steamLeaderboardLoading = true;
	}

	private void OnLeaderboardFindResult(LeaderboardFindResult_t _callback, bool failure)
	{
		// On this path steamLeaderboardLoading stays true from OnEnable, so every Get method keeps
		// returning early until the menu is enabled again.
		if(_callback.m_bLeaderboardFound == 0 || failure)
		{
			UpdateInformationText(90, "STEAM LEADERBOARD NOT FOUND");
		}
		else
		{
			// Also stored in shared GameData for other code; downloads in this menu use the
			// handle kept here.
			steamLeaderboard = _callback.m_hSteamLeaderboard;
			GameData.activeLeaderboard = _callback.m_hSteamLeaderboard;
			// Cleared before the call below, which would otherwise return at once on its loading
			// guard.
			steamLeaderboardLoading = false;
			steamLeaderboardFound = true;
			UpdateInformationText(2, string.Empty);
			GetPlayerLeaderboardRanking();
		}
	}

	private void OnDownloadScore(LeaderboardScoresDownloaded_t _callback, bool failure)
	{
		if (failure)
		{
			UpdateInformationText(90, "LEADERBOARD RANKINGS NOT FOUND");
			steamLeaderboardLoading = false;
			return;
		}

		ResetScores();
		if(_callback.m_cEntryCount == 0)
		{
			players[0].text = "NO ENTRIES FOUND";
		}
		else
		{
			// Caps at ten to match the rows the table has.
			int count = Mathf.Min(_callback.m_cEntryCount, 10);
			for (int i = 0; i < count; i++)
			{
				LeaderboardEntry_t entry;
				SteamUserStats.GetDownloadedLeaderboardEntry(_callback.m_hSteamLeaderboardEntries, i, out entry, null, 0);		
				string name = SteamFriends.GetFriendPersonaName(entry.m_steamIDUser);
				rankings[i].text = entry.m_nGlobalRank.ToString();
				players[i].text = name;
				scores[i].text = entry.m_nScore.ToString();
			}
		}
		UpdateInformationText(2, string.Empty);
		steamLeaderboardLoading = false;
	}
		
	private void Init()
	{
		if(leaderboardInit)
		{
			leaderboardInit = false;		
			leaderboardName = "Singleplayer High Score";
		}
	}

	private void UpdateInformationText(int messageType, string message)
	{
		// Codes: -1 for no Steam connection, 1 for loading, 2 to clear; any other code, such as
		// 90, shows message as given.
		if(messageType == -1)
		{
			informationText.text = "NOT CONNECTED TO STEAM";
		}
		else if(messageType == 1)
		{
			informationText.text = "LOADING...";
		}
		else if(messageType == 2)
		{
			informationText.text = string.Empty;
		}
		else
		{
			informationText.text = message;
		}
	}

	private void ResetScores()
	{
		for (int i = 0; i < 10; i++)
		{
			rankings[i].text = string.Empty;
			players[i].text = string.Empty;
			scores[i].text = string.Empty;
		}
	}
}
