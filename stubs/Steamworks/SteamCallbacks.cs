// Stand-in for Steamworks.NET's CallResult<T>, Callback<T> and the callback structs, delivered by SteamAPI.RunCallbacks.
namespace Steamworks
{
	public abstract class CallResult
	{
		internal abstract void Dispatch(ulong call, object result, bool ioFailure);
	}

	public sealed class CallResult<T> : CallResult
	{
		public delegate void APIDispatchDelegate(T param, bool bIOFailure);

		APIDispatchDelegate m_Func;
		SteamAPICall_t m_hAPICall = SteamAPICall_t.Invalid;

		public static CallResult<T> Create(APIDispatchDelegate func = null) { return new CallResult<T>(func); }
		public CallResult(APIDispatchDelegate func = null) { m_Func = func; }

		// A new Set replaces the pending call: only the latest call's result reaches the handler.
		public void Set(SteamAPICall_t hAPICall, APIDispatchDelegate func = null)
		{
			if (func != null) m_Func = func;
			SteamLocal.ForgetCallResult(m_hAPICall, this);
			m_hAPICall = hAPICall;
			if (hAPICall != SteamAPICall_t.Invalid) SteamLocal.callResults[hAPICall.m_SteamAPICall] = this;
		}

		internal override void Dispatch(ulong call, object result, bool ioFailure)
		{
			if (m_hAPICall.m_SteamAPICall != call) return;
			m_hAPICall = SteamAPICall_t.Invalid;
			if (m_Func != null) m_Func((T)result, ioFailure);
		}
	}

	public abstract class Callback
	{
		internal abstract System.Type ResultType { get; }
		internal abstract void Dispatch(object result);
	}

	// As in Steamworks.NET a callback stays registered until it is disposed (or SteamLocal.Reset).
	public sealed class Callback<T> : Callback
	{
		public delegate void DispatchDelegate(T param);

		DispatchDelegate m_Func;

		public static Callback<T> Create(DispatchDelegate func) { return new Callback<T>(func); }
		/// <summary>
		/// bGameServer is ignored here. Steamworks.NET uses it to register the callback for game
		/// server callbacks instead of client ones.
		/// </summary>
		public Callback(DispatchDelegate func, bool bGameServer = false)
		{
			m_Func = func;
			SteamLocal.callbacks.Add(this);
		}

		internal override System.Type ResultType { get { return typeof(T); } }
		internal override void Dispatch(object result) { if (m_Func != null) m_Func((T)result); }
	}

	public struct GameOverlayActivated_t
	{
		public byte m_bActive;
	}

	public struct LobbyCreated_t
	{
		public EResult m_eResult;
		public ulong m_ulSteamIDLobby;
	}

	public struct LobbyEnter_t
	{
		public ulong m_ulSteamIDLobby;
		public uint m_EChatRoomEnterResponse;
	}

	public struct LobbyMatchList_t
	{
		public uint m_nLobbiesMatching;
	}

	/// <summary>
	/// Empty in this stub. Steamworks.NET's struct carries the lobby, the member and a success
	/// flag.
	/// </summary>
	public struct LobbyDataUpdate_t
	{
	}

	public struct LobbyChatUpdate_t
	{
	}

	public struct LeaderboardFindResult_t
	{
		public SteamLeaderboard_t m_hSteamLeaderboard;
		public byte m_bLeaderboardFound;
	}

	public struct LeaderboardScoreUploaded_t
	{
	}

	public struct LeaderboardScoresDownloaded_t
	{
		public SteamLeaderboardEntries_t m_hSteamLeaderboardEntries;
		public int m_cEntryCount;
	}

	public struct LeaderboardEntry_t
	{
		public CSteamID m_steamIDUser;
		public int m_nGlobalRank;
		public int m_nScore;
	}
}
