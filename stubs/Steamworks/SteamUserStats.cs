// Stand-in for Steamworks.NET's SteamUserStats leaderboards: boards kept in the local Steam, ranked by their sort method.
using System;
using System.Collections.Generic;

namespace Steamworks
{
	public static class SteamUserStats
	{
		public static SteamAPICall_t FindLeaderboard(string pchLeaderboardName)
		{
			SteamLocal.Board board = SteamLocal.BoardNamed(pchLeaderboardName);
			return SteamLocal.QueueCallResult(SteamLocal.FindResult(board));
		}

		// KeepBest keeps the better of the stored and the new score by the board's sort method;
		// ForceUpdate stores the new one. An unknown board gives no call, as in Steam.
		public static SteamAPICall_t UploadLeaderboardScore(SteamLeaderboard_t hSteamLeaderboard, ELeaderboardUploadScoreMethod eLeaderboardUploadScoreMethod, int nScore, int[] pScoreDetails, int cScoreDetailsCount)
		{
			SteamLocal.Board board = SteamLocal.BoardOf(hSteamLeaderboard);
			if (board == null) return SteamAPICall_t.Invalid;
			int[] details = pScoreDetails == null ? new int[0] : SteamLocal.Head(pScoreDetails, cScoreDetailsCount);
			SteamLocal.BoardEntry entry = board.entries.Find(e => e.user == SteamLocal.localUser);
			if (entry == null)
			{
				entry = new SteamLocal.BoardEntry { user = SteamLocal.localUser, score = nScore, details = details, order = ++SteamLocal.lastScoreOrder };
				board.entries.Add(entry);
			}
			else if (eLeaderboardUploadScoreMethod != ELeaderboardUploadScoreMethod.k_ELeaderboardUploadScoreMethodKeepBest || board.Better(nScore, entry.score))
			{
				entry.score = nScore;
				entry.details = details;
				entry.order = ++SteamLocal.lastScoreOrder;
			}
			// The result is left at its defaults, whereas Steam reports in it whether the upload
			// succeeded, the score, and the user's new and previous global rank.
			return SteamLocal.QueueCallResult(new LeaderboardScoreUploaded_t());
		}

		// Global: ranks nRangeStart..nRangeEnd (from 1). GlobalAroundUser: offsets around the local
		// user's rank, the window shifted to stay inside the board; nothing when the user has no
		// entry. Friends: the local user's own entry, there being no friends.
		public static SteamAPICall_t DownloadLeaderboardEntries(SteamLeaderboard_t hSteamLeaderboard, ELeaderboardDataRequest eLeaderboardDataRequest, int nRangeStart, int nRangeEnd)
		{
			SteamLocal.Board board = SteamLocal.BoardOf(hSteamLeaderboard);
			if (board == null) return SteamAPICall_t.Invalid;
			List<SteamLocal.BoardEntry> ranked = board.Ranked();
			int count = ranked.Count;
			int user = ranked.FindIndex(e => e.user == SteamLocal.localUser);
			int first = 0, last = -1;
			switch (eLeaderboardDataRequest)
			{
				case ELeaderboardDataRequest.k_ELeaderboardDataRequestGlobal:
					first = Math.Max(nRangeStart, 1) - 1;
					last = Math.Min(nRangeEnd, count) - 1;
					break;
				case ELeaderboardDataRequest.k_ELeaderboardDataRequestGlobalAroundUser:
					if (user < 0) break;
					first = user + nRangeStart;
					last = user + nRangeEnd;
					if (first < 0) { last -= first; first = 0; }
					if (last > count - 1) { first -= last - (count - 1); last = count - 1; }
					first = Math.Max(first, 0);
					break;
				case ELeaderboardDataRequest.k_ELeaderboardDataRequestFriends:
					first = last = user;
					if (user < 0) last = -1;
					break;
			}
			List<SteamLocal.DownloadedEntry> rows = new List<SteamLocal.DownloadedEntry>();
			for (int i = Math.Max(first, 0); i <= last; i++)
			{
				SteamLocal.BoardEntry e = ranked[i];
				// Only the user, rank and score are filled in; Steam also gives the entry's detail
				// count and its attached content handle.
				rows.Add(new SteamLocal.DownloadedEntry
				{
					entry = new LeaderboardEntry_t { m_steamIDUser = e.user, m_nGlobalRank = i + 1, m_nScore = e.score },
					details = e.details,
				});
			}
			SteamLocal.lastEntries++;
			SteamLocal.downloads[SteamLocal.lastEntries] = rows;
			return SteamLocal.QueueCallResult(new LeaderboardScoresDownloaded_t
			{
				m_hSteamLeaderboardEntries = new SteamLeaderboardEntries_t(SteamLocal.lastEntries),
				m_cEntryCount = rows.Count,
			});
		}

		public static bool GetDownloadedLeaderboardEntry(SteamLeaderboardEntries_t hSteamLeaderboardEntries, int index, out LeaderboardEntry_t pLeaderboardEntry, int[] pDetails, int cDetailsMax)
		{
			List<SteamLocal.DownloadedEntry> rows;
			if (!SteamLocal.downloads.TryGetValue(hSteamLeaderboardEntries.m_SteamLeaderboardEntries, out rows) || index < 0 || index >= rows.Count)
			{
				pLeaderboardEntry = default(LeaderboardEntry_t);
				return false;
			}
			pLeaderboardEntry = rows[index].entry;
			if (pDetails != null) Array.Copy(rows[index].details, pDetails, Math.Min(Math.Min(cDetailsMax, pDetails.Length), rows[index].details.Length));
			return true;
		}
	}

	public static partial class SteamLocal
	{
		internal class BoardEntry
		{
			public CSteamID user;
			public int score;
			public int[] details;
			public long order;
		}

		internal class DownloadedEntry
		{
			public LeaderboardEntry_t entry;
			public int[] details;
		}

		internal class Board
		{
			public SteamLeaderboard_t handle;
			public string name;
			public ELeaderboardSortMethod sort;
			public readonly List<BoardEntry> entries = new List<BoardEntry>();

			public bool Better(int score, int than)
			{
				return sort == ELeaderboardSortMethod.k_ELeaderboardSortMethodAscending ? score < than : score > than;
			}

			// Best first; of equal scores the one set earlier ranks higher.
			public List<BoardEntry> Ranked()
			{
				List<BoardEntry> ranked = new List<BoardEntry>(entries);
				ranked.Sort((a, b) => a.score == b.score ? a.order.CompareTo(b.order) : (Better(a.score, b.score) ? -1 : 1));
				return ranked;
			}

		}

		static readonly List<Board> boards = new List<Board>();
		internal static readonly Dictionary<ulong, List<DownloadedEntry>> downloads = new Dictionary<ulong, List<DownloadedEntry>>();
		internal static long lastScoreOrder;
		internal static ulong lastEntries;

		// The app's boards as its Steam config holds them.
		static void ResetLeaderboards()
		{
			boards.Clear();
			downloads.Clear();
			NewBoard("Singleplayer High Score", ELeaderboardSortMethod.k_ELeaderboardSortMethodDescending);
			NewBoard("Singleplayer Completion Time", ELeaderboardSortMethod.k_ELeaderboardSortMethodAscending);
			NewBoard("Survival Wave", ELeaderboardSortMethod.k_ELeaderboardSortMethodDescending);
		}

		// Another user's score on a board (the board made, descending, if unknown); it replaces
		// that user's earlier score. Returns that user's id.
		public static CSteamID AddLeaderboardEntry(string boardName, string personaName, int score)
		{
			Board board = BoardNamed(boardName) ?? NewBoard(boardName, ELeaderboardSortMethod.k_ELeaderboardSortMethodDescending);
			CSteamID user = UserNamed(personaName);
			board.entries.RemoveAll(e => e.user == user);
			board.entries.Add(new BoardEntry { user = user, score = score, details = new int[0], order = ++lastScoreOrder });
			return user;
		}

		internal static Board BoardNamed(string name) { return boards.Find(b => b.name == name); }

		internal static Board BoardOf(SteamLeaderboard_t handle) { return boards.Find(b => b.handle == handle); }

		internal static Board NewBoard(string name, ELeaderboardSortMethod sort)
		{
			Board board = new Board { handle = new SteamLeaderboard_t((ulong)boards.Count + 1), name = name, sort = sort };
			boards.Add(board);
			return board;
		}

		internal static LeaderboardFindResult_t FindResult(Board board)
		{
			return new LeaderboardFindResult_t { m_hSteamLeaderboard = board == null ? new SteamLeaderboard_t(0) : board.handle, m_bLeaderboardFound = (byte)(board == null ? 0 : 1) };
		}

		internal static int[] Head(int[] values, int count)
		{
			int[] head = new int[Math.Max(0, Math.Min(count, values.Length))];
			Array.Copy(values, head, head.Length);
			return head;
		}
	}
}
