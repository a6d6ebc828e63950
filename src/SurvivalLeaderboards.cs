/*
 * Shows a Steam leaderboard, the one named in Init, in ten rows of UI text. OnEnable clears the
 * rows and starts an asynchronous find; Steamworks later calls OnLeaderboardFindResult, which
 * stores the handle and at once requests the player's own entry. Each public Get method starts one
 * download whose result lands in OnDownloadScore, which fills the rows. The
 * steamLeaderboardLoading flag is set when a Steam call starts and cleared when its callback ends,
 * and while it is set the Get methods do nothing, so only one call is pending at a time. Status
 * messages go through UpdateInformationText.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using Steamworks;

public class SurvivalLeaderboards : MonoBehaviour
{
    public Text informationText;
    /// <summary>
    /// Parallel arrays of row labels indexed 0 to 9; ResetScores and OnDownloadScore assume each
    /// has at least ten elements.
    /// </summary>
    public Text[] rankings;
    public Text[] players;
    public Text[] scores;

    private string leaderboardName;

    /// <summary>
    /// True from the start of a find or download until its callback runs; every Get method returns
    /// early while it is set.
    /// </summary>
    private bool steamLeaderboardLoading;
    private bool steamLeaderboardFound;
    private SteamLeaderboard_t steamLeaderboard;

    /// <summary>
    /// Lets Init set leaderboardName only on the first OnEnable.
    /// </summary>
    private bool leaderboardInit = true;

    /// <summary>
    /// Each CallResult binds one pending Steam API call to its handler; Set is called again for
    /// every new request.
    /// </summary>
    private CallResult<LeaderboardFindResult_t> m_findResult = new CallResult<LeaderboardFindResult_t>();
    private CallResult<LeaderboardScoresDownloaded_t> m_Downloaded = new CallResult<LeaderboardScoresDownloaded_t>();

    /// <summary>
    /// Runs each time the panel is shown; found is reset and the rows cleared so nothing from an
    /// earlier visit shows before the new find completes.
    /// </summary>
    void OnEnable()
    {
        Init();
        steamLeaderboardFound = false;

        ResetScores();

        // Without Steam, loading is false but found also stays false, so the Get methods still
        // return early.
        if (SteamManager.Initialized)
        {
            SteamAPICall_t steamAPICall = SteamUserStats.FindLeaderboard(leaderboardName);
            m_findResult.Set(steamAPICall, OnLeaderboardFindResult);
            steamLeaderboardLoading = true;

            UpdateInformationText(1, string.Empty);
        }
        else
        {
            steamLeaderboardLoading = false;

            UpdateInformationText(-1, string.Empty);
        }
    }

    void Update ()
    {
        if (steamLeaderboardLoading)
        {
            return;
        }
    }

    /// <summary>
    /// A range of 0 to 0 around the user asks for the user's own entry alone.
    /// </summary>
    public void GetPlayerLeaderboardRanking()
    {
        if (steamLeaderboardLoading || !steamLeaderboardFound)
        {
            return;
        }

        // Uses the handle this component keeps from OnLeaderboardFindResult, not the shared one in
        // GameData.
        SteamAPICall_t steamAPICall = SteamUserStats.DownloadLeaderboardEntries(steamLeaderboard, ELeaderboardDataRequest.k_ELeaderboardDataRequestGlobalAroundUser, 0, 0);
        m_Downloaded.Set(steamAPICall, OnDownloadScore);

        UpdateInformationText(90, "LOADING PLAYER LEADERBOARD RANKING...");

        steamLeaderboardLoading = true;
    }

    /// <summary>
    /// Requests the global range 0 to 10; OnDownloadScore shows at most ten of the entries it gets.
    /// </summary>
    public void GetTopLeaderboardRankings()
    {
        if (steamLeaderboardLoading || !steamLeaderboardFound)
        {
            return;
        }

        SteamAPICall_t steamAPICall = SteamUserStats.DownloadLeaderboardEntries(steamLeaderboard, ELeaderboardDataRequest.k_ELeaderboardDataRequestGlobal, 0, 10);
        m_Downloaded.Set(steamAPICall, OnDownloadScore);

        UpdateInformationText(90, "LOADING TOP LEADERBOARD RANKINGS...");

        steamLeaderboardLoading = true;
    }

    public void GetGlobalLeaderboardRankings()
    {
        if (steamLeaderboardLoading || !steamLeaderboardFound)
        {
            return;
        }

        // Asks for four entries above and five below the user, ten rows in all with the user's own
        // when enough entries exist.
        SteamAPICall_t steamAPICall = SteamUserStats.DownloadLeaderboardEntries(steamLeaderboard, ELeaderboardDataRequest.k_ELeaderboardDataRequestGlobalAroundUser, -4, 5);
        m_Downloaded.Set(steamAPICall, OnDownloadScore);

        UpdateInformationText(90,"LOADING GLOBAL LEADERBOARD RANKINGS...");

        steamLeaderboardLoading = true;
    }

    public void GetFriendsLeaderboardRankings()
    {
        if (steamLeaderboardLoading || !steamLeaderboardFound)
        {
            return;
        }

        SteamAPICall_t steamAPICall = SteamUserStats.DownloadLeaderboardEntries(steamLeaderboard, ELeaderboardDataRequest.k_ELeaderboardDataRequestFriends, 0, 10);
        m_Downloaded.Set(steamAPICall, OnDownloadScore);

        UpdateInformationText(90,"LOADING FRIENDS LEADERBOARD RANKINGS...");

        steamLeaderboardLoading = true;
    }

    /// <summary>
    /// On failure loading stays true and found stays false, so every Get method stays blocked until
    /// the panel is enabled again. On success the handle is kept here and in
    /// GameData.activeLeaderboard.
    /// </summary>
    void OnLeaderboardFindResult(LeaderboardFindResult_t _callback, bool failure)
    {
        if (_callback.m_bLeaderboardFound == 0 || failure)
        {
            UpdateInformationText(90, "STEAM LEADERBOARD NOT FOUND");
        }
        else
        {
            steamLeaderboard = _callback.m_hSteamLeaderboard;
            GameData.activeLeaderboard = _callback.m_hSteamLeaderboard;

            // Loading must be cleared and found set before GetPlayerLeaderboardRanking, whose
            // guard would otherwise return at once.
            steamLeaderboardLoading = false;
            steamLeaderboardFound = true;

            UpdateInformationText(2, string.Empty);

            GetPlayerLeaderboardRanking();
        }
    }

    void OnDownloadScore(LeaderboardScoresDownloaded_t _callback, bool failure)
    {
        // Clearing loading on failure lets the user try another Get request; the rows keep their
        // previous contents.
        if (failure)
        {
            UpdateInformationText(90,"LEADERBOARD RANKINGS NOT FOUND");
            steamLeaderboardLoading = false;
        }
        else
        {
            // Clearing first stops rows from an earlier, longer result from lingering: after 10
            // entries, a 3-entry result fills rows 0 to 2 and leaves 3 to 9 blank.
            ResetScores();

            int entriesCount = _callback.m_cEntryCount;

            if (entriesCount == 0)
            {
                players[0].text = "NO ENTRIES FOUND";
            }
            else
            {
                // Caps the rows at the ten UI slots: 13 entries fill rows 0 to 9 only.
                int count = Mathf.Min(entriesCount, 10);

                for (int i = 0; i < count; i++)
                {
                    LeaderboardEntry_t leaderboardEntry;

                    // Passing null and 0 fetches no per-entry details, only rank, score and user
                    // ID.
                    SteamUserStats.GetDownloadedLeaderboardEntry(_callback.m_hSteamLeaderboardEntries, i, out leaderboardEntry, null, 0);

                    string playerName = SteamFriends.GetFriendPersonaName(leaderboardEntry.m_steamIDUser);

                    // Shows the global rank even for the friends request.
                    rankings[i].text = leaderboardEntry.m_nGlobalRank.ToString();
                    players[i].text = playerName;
                    scores[i].text = leaderboardEntry.m_nScore.ToString();
                }
            }

            UpdateInformationText(2, string.Empty);

            steamLeaderboardLoading = false;
        }
    }

    void Init()
    {
        if (leaderboardInit)
        {
            leaderboardInit = false;

            leaderboardName = "Survival Wave";
        }
    }

    /// <summary>
    /// Codes -1, 1 and 2 choose fixed text and ignore message; any other code, 90 in this class,
    /// shows message as given.
    /// </summary>
    void UpdateInformationText(int messageType, string message)
    {
        if (messageType == -1)
        {
            informationText.text = "NOT CONNECTED TO STEAM";
        }
        else if (messageType == 1)
        {
            informationText.text = "LOADING...";
        }
        else if (messageType == 2)
        {
            informationText.text = string.Empty;
        }
        else
        {
            informationText.text = message;
        }
    }

    void ResetScores()
    {
        for (int i = 0; i < 10; i++)
        {
            rankings[i].text = string.Empty;
            players[i].text = string.Empty;
            scores[i].text = string.Empty;
        }
    }
}
