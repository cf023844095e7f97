/*
 * Integer constants for server result codes, grouped by feature in ranges: 1 to 12 for general
 * call, connection, download and version outcomes, then 100 sessions, 200s buildings, 300s items,
 * 500s inventory, 700s spin, 1100 quests, 1200s inbox, 1500 friends, 1800s chests and 1900s social
 * links.
 */
namespace zaltanix
{
	/// <summary>
	/// The server result codes that the client reads by name, with the names and values of
	/// ErrorCodesInverse.
	/// </summary>
	public static class ErrorCodes
	{
		/// <summary>
		/// Success is 1, not 0, and no constant here is 0; being const, the values compile into
		/// calling code, so changing one needs those assemblies rebuilt.
		/// </summary>
		public const int ResultOK = 1;
		public const int ResultCallError = 2;
		public const int UnexpectedException = 3;
		public const int ConnectionError = 4;
		public const int ErrorDownloadingGameData = 5;
		public const int ClientVersionRequireUpdate = 12;
		public const int ResultSessionNotFound = 100;
		public const int BuildingsNone = 200;
		public const int BuildingsNoResources = 201;
		public const int BuildingsMainBuildingMissing = 204;
		public const int BuildingsInvalidMainBuildingLevel = 205;
		public const int BuildingsMaxQuantityReached = 206;
		public const int BuildingsMaxLevelReached = 207;
		public const int BuildingsInvalidTemplateId = 211;
		public const int BuildingsNoProduction = 212;
		public const int BuildingsInvalidInstanceId = 213;
		public const int BuildingsInvalidId = 214;
		public const int BuildingUsedId = 215;
		public const int BuildingStateInvalid = 216;
		public const int BuildingsWorkerNotAvailable = 217;
		/// <summary>
		/// The x50 codes, 250 here and 1850 for chests, are both the invalid-time errors.
		/// </summary>
		public const int BuildingsInvalidTime = 250;
		public const int ItemsNone = 300;
		public const int ItemsSourceItemNotFound = 352;
		public const int InventoryInvalidItem = 501;
		public const int InventoryInvalidSlot = 512;
		public const int InventoryInvalidInstanceId = 513;
		public const int SpinNotEnoughResources = 704;
		public const int QuestsNotFound = 1100;
		public const int InBoxMessageHasNoRewards = 1202;
		public const int FriendsInvalidUser = 1500;
		public const int ChestsNotEnoughResources = 1801;
		public const int ChestsInvalidInstanceId = 1813;
		public const int ChestsInvalidState = 1816;
		public const int ChestsInvalidTime = 1850;
		public const int SocialNetworkLinkDoesNotExist = 1902;
	}
}
