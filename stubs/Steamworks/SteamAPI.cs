// Stand-in for Steamworks.NET's SteamAPI, SteamUser and SteamFriends over the local Steam (SteamLocal).
namespace Steamworks
{
	public static class SteamAPI
	{
		public static bool RestartAppIfNecessary(AppId_t unOwnAppID) { return false; }
		public static bool Init() { return true; }
		public static void Shutdown() { }
		public static bool IsSteamRunning() { return true; }
		public static void RunCallbacks() { SteamLocal.RunCallbacks(); }
	}

	public static class SteamUser
	{
		public static CSteamID GetSteamID() { return SteamLocal.localUser; }
	}

	public static class SteamFriends
	{
		public static string GetPersonaName() { return SteamLocal.personaName; }
		public static string GetFriendPersonaName(CSteamID steamIDFriend) { return SteamLocal.NameOf(steamIDFriend); }
		public static void ActivateGameOverlay(string pchDialog) { SteamLocal.SetOverlayActive(true); }
		public static void ActivateGameOverlayToWebPage(string pchURL) { SteamLocal.SetOverlayActive(true); }
	}
}
