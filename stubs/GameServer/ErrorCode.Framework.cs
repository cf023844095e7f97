// Game server stand-in: the error codes of the framework's services (the client's ErrorCodes).
namespace GameServer
{
    public static partial class ErrorCode
    {
        public const int InventoryInvalidItem = 501;
        public const int InventoryInvalidSlot = 512;
        public const int InventoryInvalidInstanceId = 513;
        public const int SpinNotFound = 703;
        public const int SpinNotEnoughResources = 704;
        public const int InGameNotFound = 801;
        public const int InBoxMessageNotFound = 1201;
        public const int InBoxMessageHasNoRewards = 1202;
        public const int FriendsInvalidUser = 1500;
        public const int FriendsUserAlreadyFriend = 1502;
        public const int FriendsUserAlreadyPending = 1503;
        public const int FriendsUserNotPending = 1504;
        public const int FriendsNotFriends = 1506;
        public const int ChestsNotEnoughResources = 1801;
        public const int ChestsInvalidInstanceId = 1813;
        public const int ChestsInvalidState = 1816;
        public const int ChestsInvalidTime = 1850;
    }
}
