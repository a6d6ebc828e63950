// Stand-in for Steamworks.NET's SteamAPI, SteamUser and SteamFriends over the local Steam (SteamLocal).
namespace Steamworks
{
	public static class SteamAPI
	{
		public static bool Init() { return true; }
		public static void Shutdown() { }
		public static void RunCallbacks() { SteamLocal.RunCallbacks(); }
	}

	public static class SteamUser
	{
		public static CSteamID GetSteamID() { return SteamLocal.localUser; }
	}

	public static class SteamFriends
	{
		public static string GetFriendPersonaName(CSteamID steamIDFriend) { return SteamLocal.NameOf(steamIDFriend); }
	}
}
