// Game server stand-in: the result and error codes it answers (the client's ErrorCodes table, same values); services added later put theirs in a part of their own.
namespace GameServer
{
    public static partial class ErrorCode
    {
        public const int ResultOK = 1;
        public const int ResultCallError = 2;
        public const int ErrorDownloadingGameData = 5;
        public const int BadSign = 10;
        public const int BadParameters = 11;
        public const int ResultSessionNotFound = 100;
        public const int UnableToLoadUser = 400;
        public const int InAppNotFound = 800;
        public const int InGameInsufficientResources = 802;
        public const int InAppInvalidReceipt = 803;
        public const int UserUnknownResource = 902;
        public const int UserResourcePremiumNotFound = 903;
        public const int QuestsNotFound = 1100;
        public const int QuestsAlreadyClaimed = 1103;
        public const int SaleNotFound = 1302;
        public const int SocialNetworkLinkAlreadyExists = 1901;
        public const int SocialNetworkLinkDoesNotExist = 1902;
    }
}
