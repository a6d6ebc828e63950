// Stand-in for Steamworks.NET's SteamMatchmaking: lobbies kept in the local Steam with their data and member data.
using System;
using System.Collections.Generic;

namespace Steamworks
{
	public static class SteamMatchmaking
	{
		public static SteamAPICall_t CreateLobby(ELobbyType eLobbyType, int cMaxMembers)
		{
			CSteamID lobby = SteamLocal.NewLobby(SteamLocal.localUser, eLobbyType, cMaxMembers);
			SteamLocal.QueueCallback(SteamLocal.EnterResult(lobby, EChatRoomEnterResponse.k_EChatRoomEnterResponseSuccess));
			return SteamLocal.QueueCallResult(new LobbyCreated_t { m_eResult = EResult.k_EResultOK, m_ulSteamIDLobby = lobby.m_SteamID });
		}

		public static SteamAPICall_t JoinLobby(CSteamID steamIDLobby)
		{
			EChatRoomEnterResponse response = SteamLocal.AddMember(steamIDLobby, SteamLocal.localUser);
			LobbyEnter_t result = SteamLocal.EnterResult(steamIDLobby, response);
			SteamLocal.QueueCallback(result);
			return SteamLocal.QueueCallResult(result);
		}

		public static void LeaveLobby(CSteamID steamIDLobby) { SteamLocal.RemoveMember(steamIDLobby, SteamLocal.localUser); }

		// Public and invisible lobbies, at most Steam's default count of 50.
		public static SteamAPICall_t RequestLobbyList()
		{
			List<CSteamID> found = new List<CSteamID>();
			foreach (SteamLocal.Lobby lobby in SteamLocal.lobbies.Values)
			{
				if (found.Count >= 50) break;
				if (lobby.type == ELobbyType.k_ELobbyTypePublic || lobby.type == ELobbyType.k_ELobbyTypeInvisible) found.Add(lobby.id);
			}
			return SteamLocal.QueueCallResult(new LobbyMatchList_t { m_nLobbiesMatching = (uint)found.Count }, () => SteamLocal.lobbyList = found);
		}

		public static CSteamID GetLobbyByIndex(int iLobby)
		{
			return iLobby >= 0 && iLobby < SteamLocal.lobbyList.Count ? SteamLocal.lobbyList[iLobby] : CSteamID.Nil;
		}

		/// <summary>
		/// Answers for any lobby in the local Steam. Real Steam returns lobby data only for lobbies
		/// the client knows of, through a lobby list, a data request or joining.
		/// </summary>
		public static string GetLobbyData(CSteamID steamIDLobby, string pchKey)
		{
			SteamLocal.Lobby lobby = SteamLocal.FindLobby(steamIDLobby);
			string value;
			return lobby != null && lobby.data.TryGetValue(pchKey, out value) ? value : string.Empty;
		}

		// Only the owner sets lobby data.
		public static bool SetLobbyData(CSteamID steamIDLobby, string pchKey, string pchValue)
		{
			SteamLocal.Lobby lobby = SteamLocal.FindLobby(steamIDLobby);
			if (lobby == null || lobby.owner != SteamLocal.localUser) return false;
			SteamLocal.SetData(lobby, pchKey, pchValue);
			return true;
		}

		public static string GetLobbyMemberData(CSteamID steamIDLobby, CSteamID steamIDUser, string pchKey)
		{
			SteamLocal.Lobby lobby = SteamLocal.FindLobby(steamIDLobby);
			Dictionary<string, string> data;
			string value;
			if (lobby == null || !lobby.memberData.TryGetValue(steamIDUser, out data)) return string.Empty;
			return data.TryGetValue(pchKey, out value) ? value : string.Empty;
		}

		public static void SetLobbyMemberData(CSteamID steamIDLobby, string pchKey, string pchValue)
		{
			SteamLocal.Lobby lobby = SteamLocal.FindLobby(steamIDLobby);
			if (lobby == null || !lobby.members.Contains(SteamLocal.localUser)) return;
			Dictionary<string, string> data = lobby.memberData[SteamLocal.localUser];
			string old;
			if (data.TryGetValue(pchKey, out old) && old == pchValue) return;
			data[pchKey] = pchValue;
			SteamLocal.QueueCallback(new LobbyDataUpdate_t(), lobby.id.m_SteamID);
		}

		/// <summary>
		/// Counts the members of any lobby, even one the local user is not in, whereas Steam gives
		/// member lists only to users inside the lobby.
		/// </summary>
		public static int GetNumLobbyMembers(CSteamID steamIDLobby)
		{
			SteamLocal.Lobby lobby = SteamLocal.FindLobby(steamIDLobby);
			return lobby == null ? 0 : lobby.members.Count;
		}

		public static CSteamID GetLobbyMemberByIndex(CSteamID steamIDLobby, int iMember)
		{
			SteamLocal.Lobby lobby = SteamLocal.FindLobby(steamIDLobby);
			return lobby != null && iMember >= 0 && iMember < lobby.members.Count ? lobby.members[iMember] : CSteamID.Nil;
		}
	}

	public static partial class SteamLocal
	{
		internal class Lobby
		{
			public CSteamID id;
			public CSteamID owner;
			public ELobbyType type;
			public int maxMembers;
			public readonly Dictionary<string, string> data = new Dictionary<string, string>();
			public readonly List<CSteamID> members = new List<CSteamID>();
			public readonly Dictionary<CSteamID, Dictionary<string, string>> memberData = new Dictionary<CSteamID, Dictionary<string, string>>();
		}

		// Lobby ids are chat ids with the lobby instance flag, as Steam hands them out.
		const ulong LobbyBase = 0x0186000000000000UL;
		internal static readonly Dictionary<ulong, Lobby> lobbies = new Dictionary<ulong, Lobby>();
		internal static List<CSteamID> lobbyList;
		static ulong lastLobby;

		static void ResetLobbies()
		{
			lobbies.Clear();
			lobbyList = new List<CSteamID>();
		}

		// A lobby owned by another user (made on first use by persona name), for tests and the host;
		// keyValues are pairs of lobby data keys and values.
		public static CSteamID AddLobby(string ownerName, ELobbyType type, int maxMembers, params string[] keyValues)
		{
			CSteamID lobby = NewLobby(UserNamed(ownerName), type, maxMembers);
			for (int i = 0; i + 1 < keyValues.Length; i += 2) lobbies[lobby.m_SteamID].data[keyValues[i]] = keyValues[i + 1];
			return lobby;
		}

		// Lobby data set by the lobby's owner when that is another user.
		public static void SetRemoteLobbyData(CSteamID lobby, string key, string value)
		{
			Lobby found = FindLobby(lobby);
			if (found != null) SetData(found, key, value);
		}

		internal static Lobby FindLobby(CSteamID id)
		{
			Lobby lobby;
			return lobbies.TryGetValue(id.m_SteamID, out lobby) ? lobby : null;
		}

		internal static bool IsLobbyMember(ulong lobby, CSteamID user)
		{
			Lobby found;
			return lobbies.TryGetValue(lobby, out found) && found.members.Contains(user);
		}

		internal static CSteamID NewLobby(CSteamID owner, ELobbyType type, int maxMembers)
		{
			lastLobby++;
			Lobby lobby = new Lobby { id = new CSteamID(LobbyBase + lastLobby), owner = owner, type = type, maxMembers = Math.Max(1, Math.Min(250, maxMembers)) };
			lobbies[lobby.id.m_SteamID] = lobby;
			lobby.members.Add(owner);
			lobby.memberData[owner] = new Dictionary<string, string>();
			return lobby.id;
		}

		internal static EChatRoomEnterResponse AddMember(CSteamID id, CSteamID user)
		{
			Lobby lobby = FindLobby(id);
			if (lobby == null) return EChatRoomEnterResponse.k_EChatRoomEnterResponseDoesntExist;
			if (lobby.members.Contains(user)) return EChatRoomEnterResponse.k_EChatRoomEnterResponseSuccess;
			if (lobby.members.Count >= lobby.maxMembers) return EChatRoomEnterResponse.k_EChatRoomEnterResponseFull;
			lobby.members.Add(user);
			lobby.memberData[user] = new Dictionary<string, string>();
			return EChatRoomEnterResponse.k_EChatRoomEnterResponseSuccess;
		}

		// The owner's leaving hands the lobby to the next member; the last one out ends it.
		internal static void RemoveMember(CSteamID id, CSteamID user)
		{
			Lobby lobby = FindLobby(id);
			if (lobby == null || !lobby.members.Remove(user)) return;
			lobby.memberData.Remove(user);
			if (lobby.members.Count == 0)
			{
				lobbies.Remove(id.m_SteamID);
				return;
			}
			if (lobby.owner == user) lobby.owner = lobby.members[0];
			QueueCallback(new LobbyChatUpdate_t(), id.m_SteamID);
		}

		internal static void SetData(Lobby lobby, string key, string value)
		{
			string old;
			if (lobby.data.TryGetValue(key, out old) && old == value) return;
			lobby.data[key] = value;
			QueueCallback(new LobbyDataUpdate_t(), lobby.id.m_SteamID);
		}

		internal static LobbyEnter_t EnterResult(CSteamID lobby, EChatRoomEnterResponse response)
		{
			return new LobbyEnter_t { m_ulSteamIDLobby = lobby.m_SteamID, m_EChatRoomEnterResponse = (uint)response };
		}
	}
}
