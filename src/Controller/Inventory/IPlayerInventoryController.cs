/*
 * Shared inventory contract for the local player. It counts, locates, adds and removes item
 * stacks, checks dig time and harvesting against a Block, and holds the selected item and its
 * index. NotifyInventoryChanged hands subscribers the IInventoryPlayer.
 */
using Planet.Model.Inventory;
using Planet.Model.Map.Block;
using Planet.Model.Map.Item;
using System;

namespace Planet.Controller.Inventory {
    public interface IPlayerInventoryController {
        event Action<IInventoryPlayer> NotifyInventoryChanged;

        int GetItemCount(byte id, short itemDurability) ;
        int GetInventorySlotContainItem(Item item);
        int GetInventorySlotContainItem(int itemId);
        bool AddItemStackToInventory(ItemStack itemStack);
        bool RemoveItemStackFromInventory(ItemStack itemStack);
        bool CanPutToInventory(ItemStack itemStack);
        float GetCurrentToolDigTime(Block block);
        void DecreaseCurrentItemCount();
        bool CanHarvestBlock(Block block);
        ItemStack CurrentItem { get; set; }
        int CurrentItemIndex { get; }
        IInventoryPlayer Inventory { get; }
    }
}
