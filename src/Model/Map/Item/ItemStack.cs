/*
 * Represents a count of one item together with a durability value, and applies the rules for
 * stacking, wear, splitting and removal. Durability counts remaining wear: a damageable stack is
 * damaged once the value falls below the item's MaxDurability and is due for removal at 0. For
 * items with subtypes, the same field selects the subtype name instead. DecreaseItemCount and
 * damage raise ItemChanged, while SplitStack, IncreaseItemCount and SetStackSize change the count
 * without raising it.
 */
using System;
using Planet.Controller.Entity;
using Planet.Enums;
using Planet.Model.Map.Block;
using Planet.Service.Map;
using Planet.Tools.Map;

namespace Planet.Model.Map.Item
{
    public class ItemStack
    {
        public event Action ItemChanged;

        public ItemStack(Item item, byte stackSize = 1, int itemDurability = 0)
        {
            this.Item = item;
            StackSize = stackSize;
            ItemDurability = (short) itemDurability;
        }

        #region Public properties
        public byte StackSize { get; private set; }
        public short ItemDurability { get; private set; }
        public Item Item { get; private set; }
        public byte MaxStackSize
        {
            get { return this.Item.MaxStackSize; }
        }
        public bool IsStackable
        {
            get
            {
                // A tool at full durability can stack if its item allows more than one per stack;
                // a worn tool never stacks.
                return this.MaxStackSize > 1
                       && (!IsItemStackDamageable || !IsItemDamaged);
            }
        }
        public bool IsItemStackDamageable
        {
            // Subtype items reuse ItemDurability as their subtype, so they are never treated as
            // wearing out.
            get { return this.Item.MaxDurability > 0 && !HasSubtypes; }
        }
        public bool HasSubtypes
        {
            get { return this.Item.HasSubtypes; }
        }
        public bool IsItemDamaged
        {
            get { return IsItemStackDamageable && ItemDurability < this.Item.MaxDurability; }
        }
        public int ItemDamageForDisplay
        {
            get { return ItemDurability; }
        }
        public string ItemName
        {
            get { return this.Item.GetName((byte) ItemDurability); }
        }
        public string DisplayItemName
        {
            get { return this.Item.GetDisplayName((byte) ItemDurability); }
        }
        public int MaxDurability
        {
            get { return this.Item.MaxDurability; }
        }
        public bool NeedToRemove
        {
            get
            {
                // A damageable stack with durability 0 counts as broken even while items remain in
                // it.
                return StackSize == 0 || (StackSize > 0 && ItemDurability == 0 && IsItemStackDamageable);
            }
        }
        #endregion

        #region Public methods

        public float GetStrVsBlock(Block.Block block)
        {
            return this.Item.GetStrengthVsBlock(block);
        }

        /// <summary>
        /// Durability is clamped at 0 before the event fires, e.g. 3 - 5 gives 0, so handlers see
        /// a broken tool as due for removal.
        /// </summary>
        private void DecreaseItemDurability(short itemDamage)
        {
            ItemDurability -= itemDamage;

            if (ItemDurability < 0)
            {
                ItemDurability = 0;
            }
            DoItemChanged();
        }

        public ItemStack SplitStack(byte count)
        {
            // The new stack copies this durability; count should not exceed StackSize, since byte
            // subtraction in an unchecked context wraps around.
            var result = new ItemStack(this.Item, count, ItemDurability);
            StackSize -= count;
            return result;
        }

        public ItemStack Clone()
        {
            return new ItemStack(this.Item, StackSize, ItemDurability);
        }

        public bool IsItemEqual(ItemStack itemStack)
        {
            // Stack sizes are ignored: equal means the same item instance and the same durability
            // or subtype.
            return this.Item == itemStack.Item && ItemDurability == itemStack.ItemDurability;
        }

        public void DamageItem(short damage)
        {
            if (IsItemStackDamageable)
            {
                DecreaseItemDurability(damage);
            }
        }

        public void DecreaseItemCount(byte count = 1)
        {
            // Removing more than the stack holds wraps the byte, e.g. 1 - 2 gives 255; the check
            // below then turns any count above MaxStackSize into 0.
            StackSize -= count;
            DoItemChanged();
            if (StackSize > MaxStackSize)
            {
                StackSize = 0;
            }
        }

        public byte IncreaseItemCount(byte count)
        {
            // Adds only what fits and returns the amount added, e.g. a stack of 60 with a maximum
            // of 64 plus 10 adds 4 and returns 4.
            if (StackSize + count > MaxStackSize)
            {
                count = (byte) (MaxStackSize - StackSize);
            }
            StackSize += count;
            return count;
        }

        public void SetStackSize(byte count)
        {
            StackSize = count;
        }

        private void DoItemChanged()
        {
            if (ItemChanged != null)
            {
                ItemChanged();
            }
        }
        
        public bool UseItem(Block.Block blockInHand, CardinalDirections side, Vector3i hitPosition, Vector3i position, IMap map,
            IBlockDataFactory blockDataFactory, IPlayerController playerController,
            IBlocksProcessService blocksProcessService, IBlockSet blockSet)
        {
            // An empty stack is never used, and Item.Use is not called for it.
            return StackSize > 0 &&
                   Item.Use(this, blockInHand, side, hitPosition, position, map, blockDataFactory, playerController,
                       blocksProcessService, blockSet);
        }

        public bool CanHarvestBlock(Block.Block block)
        {
            return Item.CanHarvestBlock(block);
        }
        #endregion
    }
}
