// Stand-in for the Steamworks.NET enums the game and the workshop uploader use, with Steam's values.
namespace Steamworks
{
	public enum EResult
	{
		k_EResultNone = 0,
		k_EResultOK = 1,
		k_EResultFail = 2,
		k_EResultInvalidParam = 8,
		k_EResultFileNotFound = 9,
		k_EResultAccessDenied = 15,
		k_EResultTimeout = 16,
	}

	public enum ELobbyType
	{
		k_ELobbyTypePrivate = 0,
		k_ELobbyTypeFriendsOnly = 1,
		k_ELobbyTypePublic = 2,
		k_ELobbyTypeInvisible = 3,
	}

	public enum ELobbyComparison
	{
		k_ELobbyComparisonEqualToOrLessThan = -2,
		k_ELobbyComparisonLessThan = -1,
		k_ELobbyComparisonEqual = 0,
		k_ELobbyComparisonGreaterThan = 1,
		k_ELobbyComparisonEqualToOrGreaterThan = 2,
		k_ELobbyComparisonNotEqual = 3,
	}

	public enum ELobbyDistanceFilter
	{
		k_ELobbyDistanceFilterClose,
		k_ELobbyDistanceFilterDefault,
		k_ELobbyDistanceFilterFar,
		k_ELobbyDistanceFilterWorldwide,
	}

	public enum EChatRoomEnterResponse
	{
		k_EChatRoomEnterResponseSuccess = 1,
		k_EChatRoomEnterResponseDoesntExist = 2,
		k_EChatRoomEnterResponseNotAllowed = 3,
		k_EChatRoomEnterResponseFull = 4,
		k_EChatRoomEnterResponseError = 5,
		k_EChatRoomEnterResponseBanned = 6,
	}

	public enum EChatMemberStateChange
	{
		k_EChatMemberStateChangeEntered = 0x0001,
		k_EChatMemberStateChangeLeft = 0x0002,
		k_EChatMemberStateChangeDisconnected = 0x0004,
		k_EChatMemberStateChangeKicked = 0x0008,
		k_EChatMemberStateChangeBanned = 0x0010,
	}

	public enum ELeaderboardDataRequest
	{
		k_ELeaderboardDataRequestGlobal = 0,
		k_ELeaderboardDataRequestGlobalAroundUser = 1,
		k_ELeaderboardDataRequestFriends = 2,
		k_ELeaderboardDataRequestUsers = 3,
	}

	public enum ELeaderboardSortMethod
	{
		k_ELeaderboardSortMethodNone = 0,
		k_ELeaderboardSortMethodAscending = 1,
		k_ELeaderboardSortMethodDescending = 2,
	}

	public enum ELeaderboardDisplayType
	{
		k_ELeaderboardDisplayTypeNone = 0,
		k_ELeaderboardDisplayTypeNumeric = 1,
		k_ELeaderboardDisplayTypeTimeSeconds = 2,
		k_ELeaderboardDisplayTypeTimeMilliSeconds = 3,
	}

	public enum ELeaderboardUploadScoreMethod
	{
		k_ELeaderboardUploadScoreMethodNone = 0,
		k_ELeaderboardUploadScoreMethodKeepBest = 1,
		k_ELeaderboardUploadScoreMethodForceUpdate = 2,
	}

	public enum EWorkshopFileType
	{
		k_EWorkshopFileTypeCommunity = 0,
		k_EWorkshopFileTypeMicrotransaction = 1,
		k_EWorkshopFileTypeCollection = 2,
		k_EWorkshopFileTypeArt = 3,
		k_EWorkshopFileTypeVideo = 4,
		k_EWorkshopFileTypeScreenshot = 5,
		k_EWorkshopFileTypeGameManagedItem = 15,
	}

	public enum EItemUpdateStatus
	{
		k_EItemUpdateStatusInvalid = 0,
		k_EItemUpdateStatusPreparingConfig = 1,
		k_EItemUpdateStatusPreparingContent = 2,
		k_EItemUpdateStatusUploadingContent = 3,
		k_EItemUpdateStatusUploadingPreviewFile = 4,
		k_EItemUpdateStatusCommittingChanges = 5,
	}

	public enum ERemoteStoragePublishedFileVisibility
	{
		k_ERemoteStoragePublishedFileVisibilityPublic = 0,
		k_ERemoteStoragePublishedFileVisibilityFriendsOnly = 1,
		k_ERemoteStoragePublishedFileVisibilityPrivate = 2,
	}
}
