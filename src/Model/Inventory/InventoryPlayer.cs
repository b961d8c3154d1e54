/*
 * Base player inventory holding three item-stack arrays: main, armor and hot bar. Subclasses
 * allocate MainInventory and report its length through MaxInventorySize. The indexer and ClearAll
 * use that value as their bound, so the two must match. The armor array has four slots. The hot
 * bar starts at nine slots and can be resized later.
 */
using System;
using Planet.Model.Map.Item;

namespace Planet.Model.Inventory
{
    public abstract class InventoryPlayer : IInventoryPlayer
    {
        private const int ArmorInventorySize = 4;
        public const int MaxHotBarSize = 9;
        private const int MaxStackSize = 64;

        public abstract int MaxInventorySize { get; }

        protected InventoryPlayer()
        {
            ArmorInventory = new ItemStack[ArmorInventorySize];
            HotBar = new ItemStack[MaxHotBarSize];
            // -1 means no item is selected. Only this class can set the property, and no other
            // member of it does.
            CurrentItemIndex = -1;
        }

        public int CurrentItemIndex { get; private set; }

        public ItemStack this[int index]
        {
            // A read outside 0 to MaxInventorySize - 1 returns null instead of throwing.
            get { return index < MaxInventorySize && index >= 0 ? MainInventory[index] : null; }
            set
            {
                var auxData = MainInventory;
                // A write at or above MaxInventorySize throws ArgumentOutOfRangeException. For
                // example, index 36 in a 36-slot survival inventory throws.
                if (index >= MaxInventorySize)
                {
                    throw new ArgumentOutOfRangeException("index : " + index + " greater then maximum inventory size: " + MaxInventorySize);
                }
                auxData[index] = value;
            }
        }

        public int InventoryStackLimit
        {
            // Each stack is capped at 64 items, the same for every item.
            get { return MaxStackSize; }
        }

        public void ClearAll()
        {
            for (int i = 0; i < MaxInventorySize; ++i)
            {
                MainInventory[i] = null;
            }
            for (int i = 0; i < ArmorInventorySize; ++i)
            {
                ArmorInventory[i] = null;
            }
            for (int i = 0; i < HotBar.Length; ++i)
            {
                HotBar[i] = null;
            }
        }

        public ItemStack[] Contents
        {
            // Returns the main array itself, so writes through Contents change the inventory.
            get { return MainInventory; }
        }

        public ItemStack[] MainInventory { get; set; }
        public ItemStack[] ArmorInventory { get; set; }
        public ItemStack[] HotBar { get; set; }

        /// <summary>
        /// Resizing keeps the first min(old, new) slots; shrinking 9 to 5 drops slots 5 to 8.
        /// ClearAll walks the current hot bar length, so any size is cleared.
        /// </summary>
        public void SetHotBarSize(int size)
        {
            var oldHotBar = HotBar;
            HotBar = new ItemStack[size];
            Array.Copy(oldHotBar, HotBar, Math.Min(oldHotBar.Length, size));
        }
    }
}
