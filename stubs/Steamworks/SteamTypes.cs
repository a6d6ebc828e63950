// Stand-in for Steamworks.NET's id and handle types (CSteamID, SteamAPICall_t, leaderboard, UGC and app handles).
using System;

namespace Steamworks
{
	[Serializable]
	public struct CSteamID : IEquatable<CSteamID>
	{
		public static readonly CSteamID Nil = new CSteamID();
		public ulong m_SteamID;
		public CSteamID(ulong ulSteamID) { m_SteamID = ulSteamID; }

		// Universe in bits 56-63, account type in 52-55, account id in 0-31, as Steam packs them.
		public bool IsValid()
		{
			uint universe = (uint)(m_SteamID >> 56);
			uint type = (uint)(m_SteamID >> 52) & 0xF;
			uint account = (uint)m_SteamID;
			if (universe == 0 || universe > 4 || type == 0 || type > 10) return false;
			if (type == 1 && account == 0) return false;
			return true;
		}

		public override string ToString() { return m_SteamID.ToString(); }
		public override bool Equals(object other) { return other is CSteamID && this == (CSteamID)other; }
		public override int GetHashCode() { return m_SteamID.GetHashCode(); }
		public bool Equals(CSteamID other) { return m_SteamID == other.m_SteamID; }
		public static bool operator ==(CSteamID x, CSteamID y) { return x.m_SteamID == y.m_SteamID; }
		public static bool operator !=(CSteamID x, CSteamID y) { return !(x == y); }
		public static explicit operator CSteamID(ulong value) { return new CSteamID(value); }
		public static explicit operator ulong(CSteamID that) { return that.m_SteamID; }
	}

	[Serializable]
	public struct SteamAPICall_t : IEquatable<SteamAPICall_t>
	{
		public static readonly SteamAPICall_t Invalid = new SteamAPICall_t(0x0);
		public ulong m_SteamAPICall;
		public SteamAPICall_t(ulong value) { m_SteamAPICall = value; }
		public override string ToString() { return m_SteamAPICall.ToString(); }
		public override bool Equals(object other) { return other is SteamAPICall_t && this == (SteamAPICall_t)other; }
		public override int GetHashCode() { return m_SteamAPICall.GetHashCode(); }
		public bool Equals(SteamAPICall_t other) { return m_SteamAPICall == other.m_SteamAPICall; }
		public static bool operator ==(SteamAPICall_t x, SteamAPICall_t y) { return x.m_SteamAPICall == y.m_SteamAPICall; }
		public static bool operator !=(SteamAPICall_t x, SteamAPICall_t y) { return !(x == y); }
		public static explicit operator SteamAPICall_t(ulong value) { return new SteamAPICall_t(value); }
		public static explicit operator ulong(SteamAPICall_t that) { return that.m_SteamAPICall; }
	}

	[Serializable]
	public struct SteamLeaderboard_t : IEquatable<SteamLeaderboard_t>
	{
		public ulong m_SteamLeaderboard;
		public SteamLeaderboard_t(ulong value) { m_SteamLeaderboard = value; }
		public override string ToString() { return m_SteamLeaderboard.ToString(); }
		public override bool Equals(object other) { return other is SteamLeaderboard_t && this == (SteamLeaderboard_t)other; }
		public override int GetHashCode() { return m_SteamLeaderboard.GetHashCode(); }
		public bool Equals(SteamLeaderboard_t other) { return m_SteamLeaderboard == other.m_SteamLeaderboard; }
		public static bool operator ==(SteamLeaderboard_t x, SteamLeaderboard_t y) { return x.m_SteamLeaderboard == y.m_SteamLeaderboard; }
		public static bool operator !=(SteamLeaderboard_t x, SteamLeaderboard_t y) { return !(x == y); }
		public static explicit operator SteamLeaderboard_t(ulong value) { return new SteamLeaderboard_t(value); }
		public static explicit operator ulong(SteamLeaderboard_t that) { return that.m_SteamLeaderboard; }
	}

	[Serializable]
	public struct SteamLeaderboardEntries_t : IEquatable<SteamLeaderboardEntries_t>
	{
		public ulong m_SteamLeaderboardEntries;
		public SteamLeaderboardEntries_t(ulong value) { m_SteamLeaderboardEntries = value; }
		public override string ToString() { return m_SteamLeaderboardEntries.ToString(); }
		public override bool Equals(object other) { return other is SteamLeaderboardEntries_t && this == (SteamLeaderboardEntries_t)other; }
		public override int GetHashCode() { return m_SteamLeaderboardEntries.GetHashCode(); }
		public bool Equals(SteamLeaderboardEntries_t other) { return m_SteamLeaderboardEntries == other.m_SteamLeaderboardEntries; }
		public static bool operator ==(SteamLeaderboardEntries_t x, SteamLeaderboardEntries_t y) { return x.m_SteamLeaderboardEntries == y.m_SteamLeaderboardEntries; }
		public static bool operator !=(SteamLeaderboardEntries_t x, SteamLeaderboardEntries_t y) { return !(x == y); }
		public static explicit operator SteamLeaderboardEntries_t(ulong value) { return new SteamLeaderboardEntries_t(value); }
		public static explicit operator ulong(SteamLeaderboardEntries_t that) { return that.m_SteamLeaderboardEntries; }
	}

	[Serializable]
	public struct PublishedFileId_t : IEquatable<PublishedFileId_t>
	{
		public static readonly PublishedFileId_t Invalid = new PublishedFileId_t(0x0);
		public ulong m_PublishedFileId;
		public PublishedFileId_t(ulong value) { m_PublishedFileId = value; }
		public override string ToString() { return m_PublishedFileId.ToString(); }
		public override bool Equals(object other) { return other is PublishedFileId_t && this == (PublishedFileId_t)other; }
		public override int GetHashCode() { return m_PublishedFileId.GetHashCode(); }
		public bool Equals(PublishedFileId_t other) { return m_PublishedFileId == other.m_PublishedFileId; }
		public static bool operator ==(PublishedFileId_t x, PublishedFileId_t y) { return x.m_PublishedFileId == y.m_PublishedFileId; }
		public static bool operator !=(PublishedFileId_t x, PublishedFileId_t y) { return !(x == y); }
		public static explicit operator PublishedFileId_t(ulong value) { return new PublishedFileId_t(value); }
		public static explicit operator ulong(PublishedFileId_t that) { return that.m_PublishedFileId; }
	}

	[Serializable]
	public struct UGCUpdateHandle_t : IEquatable<UGCUpdateHandle_t>
	{
		public static readonly UGCUpdateHandle_t Invalid = new UGCUpdateHandle_t(0xffffffffffffffff);
		public ulong m_UGCUpdateHandle;
		public UGCUpdateHandle_t(ulong value) { m_UGCUpdateHandle = value; }
		public override string ToString() { return m_UGCUpdateHandle.ToString(); }
		public override bool Equals(object other) { return other is UGCUpdateHandle_t && this == (UGCUpdateHandle_t)other; }
		public override int GetHashCode() { return m_UGCUpdateHandle.GetHashCode(); }
		public bool Equals(UGCUpdateHandle_t other) { return m_UGCUpdateHandle == other.m_UGCUpdateHandle; }
		public static bool operator ==(UGCUpdateHandle_t x, UGCUpdateHandle_t y) { return x.m_UGCUpdateHandle == y.m_UGCUpdateHandle; }
		public static bool operator !=(UGCUpdateHandle_t x, UGCUpdateHandle_t y) { return !(x == y); }
		public static explicit operator UGCUpdateHandle_t(ulong value) { return new UGCUpdateHandle_t(value); }
		public static explicit operator ulong(UGCUpdateHandle_t that) { return that.m_UGCUpdateHandle; }
	}

	[Serializable]
	public struct UGCHandle_t
	{
		public static readonly UGCHandle_t Invalid = new UGCHandle_t(0xffffffffffffffff);
		public ulong m_UGCHandle;
		public UGCHandle_t(ulong value) { m_UGCHandle = value; }
		public override string ToString() { return m_UGCHandle.ToString(); }
	}

	[Serializable]
	public struct AppId_t : IEquatable<AppId_t>
	{
		public static readonly AppId_t Invalid = new AppId_t(0x0);
		public uint m_AppId;
		public AppId_t(uint value) { m_AppId = value; }
		public override string ToString() { return m_AppId.ToString(); }
		public override bool Equals(object other) { return other is AppId_t && this == (AppId_t)other; }
		public override int GetHashCode() { return m_AppId.GetHashCode(); }
		public bool Equals(AppId_t other) { return m_AppId == other.m_AppId; }
		public static bool operator ==(AppId_t x, AppId_t y) { return x.m_AppId == y.m_AppId; }
		public static bool operator !=(AppId_t x, AppId_t y) { return !(x == y); }
		public static explicit operator AppId_t(uint value) { return new AppId_t(value); }
		public static explicit operator uint(AppId_t that) { return that.m_AppId; }
	}
}
