// Stand-in for Steamworks.NET's id and handle types (CSteamID, SteamAPICall_t, the leaderboard handles and PublishedFileId_t).
using System;

namespace Steamworks
{
	/// <summary>
	/// Only the ulong constructor and equality are kept. Steamworks.NET's CSteamID also has
	/// explicit casts to and from ulong, IComparable ordering, and helpers such as IsValid and
	/// GetAccountID, so code that calls them does not compile against this stub.
	/// </summary>
	[Serializable]
	public struct CSteamID : IEquatable<CSteamID>
	{
		public static readonly CSteamID Nil = new CSteamID();
		public ulong m_SteamID;
		public CSteamID(ulong ulSteamID) { m_SteamID = ulSteamID; }

		public override string ToString() { return m_SteamID.ToString(); }
		public override bool Equals(object other) { return other is CSteamID && this == (CSteamID)other; }
		public override int GetHashCode() { return m_SteamID.GetHashCode(); }
		public bool Equals(CSteamID other) { return m_SteamID == other.m_SteamID; }
		public static bool operator ==(CSteamID x, CSteamID y) { return x.m_SteamID == y.m_SteamID; }
		public static bool operator !=(CSteamID x, CSteamID y) { return !(x == y); }
	}

	/// <summary>
	/// This handle and the others below keep only the constructor and equality. The explicit ulong
	/// casts and IComparable ordering that Steamworks.NET gives these types are not present here.
	/// </summary>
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
	}
}
