/*
 * Shows the "Singleplayer Completion Time" Steam leaderboard in the same ten-row layout as the
 * score table, but with scores shown as times. Enabling the menu finds the board; the find
 * callback stores the handle and requests the user's own entry. The public Get methods fetch other
 * slices of the board. OnDownloadScore divides each stored score by 1000, treating it as
 * milliseconds, and formats it through ReturnTime as "minutes : seconds.milliseconds". While a
 * request is pending or no board has been found, the Get methods do nothing.
 */
using UnityEngine;
using UnityEngine.UI;
using Steamworks;

public class SingleplayerTimeLeaderboards : MonoBehaviour
{
	public Text informationText;
	/// <summary>
	/// Three parallel arrays, one row per index, each at least ten long.
	/// </summary>
	public Text[] rankings;
	public Text[] players;
	public Text[] scores;

	private string leaderboardName;
	private bool steamLeaderboardLoading;
	private bool steamLeaderboardFound;
	private SteamLeaderboard_t steamLeaderboard;

	/// <summary>
	/// True only until the first Init, which fixes the board name.
	/// </summary>
	private bool leaderboardInit = true;

	//callbacks
	private CallResult<LeaderboardFindResult_t> m_findResult = new CallResult<LeaderboardFindResult_t>();
	/// <summary>
	/// These fields keep the Steam call results alive across frames until their callbacks run.
	/// </summary>
	private CallResult<LeaderboardScoresDownloaded_t> m_Downloaded = new CallResult<LeaderboardScoresDownloaded_t>();

	private void OnEnable()
	{
		Init();
		steamLeaderboardFound = false;
		ResetScores();
		if (SteamManager.Initialized)
		{
			// Asynchronous; the answer arrives in OnLeaderboardFindResult.
			SteamAPICall_t handle = SteamUserStats.FindLeaderboard(leaderboardName);
			m_findResult.Set(handle, OnLeaderboardFindResult);
			steamLeaderboardLoading = true;
			UpdateInformationText(1, string.Empty);
		}
		else
		{
			// Without Steam nothing is requested, and the Get methods still return early because
			// no board is found.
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

		// A 0 to 0 range around the user returns only the user's entry.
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

		// Four entries above and five below the user, giving up to ten rows.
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
		if(_callback.m_bLeaderboardFound == 0 || failure)
		{
			// Leaves steamLeaderboardLoading true, so later Get calls stay blocked until the next
			// OnEnable.
			UpdateInformationText(90, "STEAM LEADERBOARD NOT FOUND");
		}
		else
		{
			// Also stored in shared GameData for other code; downloads in this menu use the
			// handle kept here.
			steamLeaderboard = _callback.m_hSteamLeaderboard;
			GameData.activeLeaderboard = _callback.m_hSteamLeaderboard;
			// Must be false before GetPlayerLeaderboardRanking runs, or its guard would skip the
			// download.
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

		// Clears the old rows first, so a shorter result leaves nothing behind from the previous
		// slice.
		ResetScores();
		if(_callback.m_cEntryCount == 0)
		{
			players[0].text = "NO ENTRIES FOUND";
		}
		else
		{
			int count = Mathf.Min(_callback.m_cEntryCount, 10);
			for (int i = 0; i < count; i++)
			{
				LeaderboardEntry_t entry;
				SteamUserStats.GetDownloadedLeaderboardEntry(_callback.m_hSteamLeaderboardEntries, i, out entry, null, 0);		
				string name = SteamFriends.GetFriendPersonaName(entry.m_steamIDUser);
				rankings[i].text = entry.m_nGlobalRank.ToString();
				players[i].text = name;
				// Example: a score of 125500 becomes 125.5 seconds and shows as "02 : 05.500".
				scores[i].text = ReturnTime(entry.m_nScore / 1000f);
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
			leaderboardName = "Singleplayer Completion Time";
		}
	}

	/// <summary>
	/// -1, 1 and 2 pick fixed texts; any other code shows message.
	/// </summary>
	private void UpdateInformationText(int messageType, string message)
	{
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

	private string ReturnTime(float newTime)
	{
		string returnTime = string.Empty;

		// Minutes are whole minutes, seconds the remainder below 60, and ms the fraction times
		// 1000; more than 99 minutes widens the first field past two digits.
		int minutes = (int)(newTime / 60);
		int seconds = (int)(newTime % 60);
		int ms = (int)(newTime * 1000) % 1000;

		returnTime = string.Format("{00:00} : {1:00}.{2:000}", minutes, seconds, ms);

		return returnTime;
	}
}
