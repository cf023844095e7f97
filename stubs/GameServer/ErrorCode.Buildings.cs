// Game server stand-in: the error codes of the BuildingService and of User/ConvertResource (the client's ErrorCodes).
namespace GameServer
{
    public static partial class ErrorCode
    {
        public const int BuildingsInvalidTemplateId = 211;
        public const int BuildingsInvalidInstanceId = 213;
        public const int BuildingUsedId = 215;
        public const int UserFillWarehouseInsufficientPremium = 904;
    }
}
