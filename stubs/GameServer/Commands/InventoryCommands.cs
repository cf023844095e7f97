// Game server stand-in: the InventoryService: moving an item to a slot (of the same or another inventory; an item already there takes the source slot), swapping two slots and removing a quantity of an item.
using System;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace GameServer.Commands
{
    public static class InventoryCommands
    {
        [Command("InventoryService/Move")]
        private static JObject Move(CommandContext context)
        {
            UserRecord.InventoryRecord source = Inventory(context, context.String("dynamicInventoryId"));
            UserRecord.InventoryRecord target = Inventory(context, context.String("targetInventoryId"));
            Exchange(source, context.Int("sourceSlotId"), target, context.Int("targetSlotId"));
            return InventoriesReply(context);
        }

        [Command("InventoryService/Swap")]
        private static JObject Swap(CommandContext context)
        {
            UserRecord.InventoryRecord inventory = Inventory(context, context.String("dynamicInventoryId"));
            Exchange(inventory, context.Int("sourceSlotId"), inventory, context.Int("targetSlotId"));
            return InventoriesReply(context);
        }

        [Command("InventoryService/Remove")]
        private static JObject Remove(CommandContext context)
        {
            UserRecord.InventoryRecord inventory = Inventory(context, context.String("dynamicInventoryId"));
            string itemId = context.String("dynamicItemId");
            UserRecord.SlotRecord slot = inventory.slots.FirstOrDefault(s => s.itemId == itemId);
            UserRecord.ItemRecord item;
            if (slot == null || !context.User.items.TryGetValue(itemId, out item))
            {
                throw new CommandError(ErrorCode.InventoryInvalidItem);
            }
            item.quantity = Math.Max(item.quantity - context.Int("quantity"), 0);
            if (item.quantity == 0)
            {
                inventory.slots.Remove(slot);
                context.User.items.Remove(itemId);
            }
            return InventoriesReply(context);
        }

        private static UserRecord.InventoryRecord Inventory(CommandContext context, string id)
        {
            UserRecord.InventoryRecord inventory;
            if (!context.User.inventories.TryGetValue(id, out inventory))
            {
                throw new CommandError(ErrorCode.InventoryInvalidInstanceId);
            }
            return inventory;
        }

        // the source slot's item goes to the target slot, and the target's item (if any) to the source slot
        private static void Exchange(UserRecord.InventoryRecord source, int sourcePosition, UserRecord.InventoryRecord target, int targetPosition)
        {
            UserRecord.SlotRecord sourceSlot = source.slots.FirstOrDefault(slot => slot.position == sourcePosition);
            if (sourceSlot == null)
            {
                throw new CommandError(ErrorCode.InventoryInvalidItem);
            }
            JArray sizes = Server.Data.Section("inventories")[target.templateId]?["size"] as JArray;
            int size = sizes != null && sizes.Count > target.level ? (int)sizes[target.level] : 0;
            if (targetPosition < 0 || targetPosition >= size || (source == target && sourcePosition == targetPosition))
            {
                throw new CommandError(ErrorCode.InventoryInvalidSlot);
            }
            UserRecord.SlotRecord targetSlot = target.slots.FirstOrDefault(slot => slot.position == targetPosition);
            source.slots.Remove(sourceSlot);
            if (targetSlot != null)
            {
                target.slots.Remove(targetSlot);
                source.slots.Add(new UserRecord.SlotRecord { position = sourcePosition, itemId = targetSlot.itemId });
            }
            target.slots.Add(new UserRecord.SlotRecord { position = targetPosition, itemId = sourceSlot.itemId });
        }

        private static JObject InventoriesReply(CommandContext context)
        {
            return new JObject
            {
                ["dynamicData"] = new JObject { ["inventories"] = Replies.Inventories(context.User), ["items"] = Replies.Items(context.User) }
            };
        }
    }
}
