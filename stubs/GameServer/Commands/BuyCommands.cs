// Game server stand-in: the Buy service: no store can confirm a receipt here, so every purchase answers unpaid (InAppInvalidReceipt).
using Newtonsoft.Json.Linq;

namespace GameServer.Commands
{
    public static class BuyCommands
    {
        [Command("Buy/InApp")]
        private static JObject InApp(CommandContext context)
        {
            if (Server.Data.Section("inApps")[context.String("inApp")] == null)
            {
                throw new CommandError(ErrorCode.InAppNotFound);
            }
            throw new CommandError(ErrorCode.InAppInvalidReceipt);
        }

        [Command("Buy/Sale")]
        private static JObject Sale(CommandContext context)
        {
            if (Replies.ActiveSales(context.Now)[context.String("saleId")] == null)
            {
                throw new CommandError(ErrorCode.SaleNotFound);
            }
            throw new CommandError(ErrorCode.InAppInvalidReceipt);
        }
    }
}
