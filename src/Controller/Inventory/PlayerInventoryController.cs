/*
 * Shared inventory logic for one player: finding items in the main inventory, merging or removing
 * stacks, and tracking the selected hot bar slot. Adding fills matching partial stacks before
 * empty slots. A stack placed in an empty main slot also goes into the first free hot bar slot as
 * the same object, so both arrays can share it. The selected hot bar stack has CheckInventoryItems
 * subscribed to its ItemChanged event, and that subscription moves when the selection changes or
 * the stack is removed. Subclasses assign Inventory and override the dig and harvest hooks.
 */
using System;
using Planet.Model.Inventory;
using Planet.Model.Map.Block;
using Planet.Model.Map.Block.Data;
using Planet.Model.Map.Item;
using Planet.Model.Options;

namespace Planet.Controller.Inventory
{
	public abstract class PlayerInventoryController : IPlayerInventoryController
	{
		public event Action<IInventoryPlayer> NotifyInventoryChanged;
		protected readonly ISetupProtocolSettings ProtocolSettings;

		protected PlayerInventoryController(ISetupProtocolSettings protocolSettings)
		{
			ProtocolSettings = protocolSettings;
		}

		/// <summary>
		/// Returns the first main slot whose item equals the given one, or -1 if there is none; it
		/// scans MaxInventorySize slots, not the array length.
		/// </summary>
		public int GetInventorySlotContainItem(Item item)
		{
			for (var i = 0; i < Inventory.MaxInventorySize; i++)
			{
				if (Inventory.MainInventory[i] == null || !Inventory.MainInventory[i].Item.Equals(item)) continue;
				return i;
			}

			return -1;
		}

		public int GetInventorySlotContainItem(int itemId)
		{
			for (var i = 0; i < Inventory.MaxInventorySize; i++)
			{
				if (Inventory.MainInventory[i] == null || Inventory.MainInventory[i].Item.Id != itemId) continue;
				return i;
			}

			return -1;
		}

		/// <summary>
		/// Adds up stack sizes for the item id, and durability only has to match on stacks that
		/// have subtypes. For example, stacks of 5 and 3 with the same id but different durability
		/// count as 8 when HasSubtypes is false.
		/// </summary>
		public int GetItemCount(byte id, short itemDurability)
		{
			var itemCount = 0;
			for (var i = 0; i < Inventory.MaxInventorySize; i++)
			{
				var itemStack = Inventory.MainInventory[i];
				if (itemStack == null || itemStack.Item.Id != id || itemStack.ItemDurability != itemDurability && itemStack.HasSubtypes)
					continue;
				itemCount += itemStack.StackSize;
			}

			return itemCount;
		}

		/// <summary>
		/// -1 means nothing is selected.
		/// </summary>
		public int CurrentItemIndex { get; private set; }

		public ItemStack CurrentItem
		{
			// Returns null for -1 or any other out-of-range index.
			get { return CurrentItemIndex < Inventory.HotBar.Length && CurrentItemIndex >= 0 ? Inventory.HotBar[CurrentItemIndex] : null; }
			set
			{
				if (value == null)
				{
					// Clearing the selection only unsubscribes the old stack; that stack stays on
					// the hot bar.
					if (CurrentItemIndex != -1)
						if (Inventory.HotBar[CurrentItemIndex] != null)
							Inventory.HotBar[CurrentItemIndex].ItemChanged -= CheckInventoryItems;

					CurrentItemIndex = -1;

					DoNotifyInventoryChanged();
				}
				else
				{
					if (CurrentItemIndex != -1)
						if (Inventory.HotBar[CurrentItemIndex] != null)
							Inventory.HotBar[CurrentItemIndex].ItemChanged -= CheckInventoryItems;
					var index = -1;

					for (var i = 0; i < Inventory.HotBar.Length; i++)
					{
						if (Inventory.HotBar[i] != value) continue;
						index = i;
						break;
					}

					// When the stack is not already on the bar, everything shifts one slot right
					// and the last slot is dropped; the new stack goes into slot 0. For example,
					// [A,B,C] becomes [null,A,B] and then [D,A,B].
					if (index == -1)
					{
						ShiftHotBarItems(Inventory.HotBar.Length - 1);
						index = 0;
					}

					Inventory.HotBar[index] = value;
					CurrentItemIndex = index;

					Inventory.HotBar[index].ItemChanged += CheckInventoryItems;

					DoNotifyInventoryChanged();
				}
			}
		}

		/// <summary>
		/// Moves items out of itemStack, so the caller's stack shrinks as they are placed. If room
		/// runs out partway, it returns false after a partial transfer and does not notify.
		/// </summary>
		public bool AddItemStackToInventory(ItemStack itemStack)
		{
			if (itemStack == null) return false;

			var restStackSize = itemStack.StackSize;
			do
			{
				var stackIndex = GetFirstAvailableStackIndex(itemStack);

				if (stackIndex == -1)
					stackIndex = FirstEmptyStackIndex;

				if (stackIndex == -1)
					return false;

				var mainItemStack = Inventory.MainInventory[stackIndex];

				byte stackRest;

				if (mainItemStack == null)
				{
					var newStack = itemStack.Clone();
					newStack.SetStackSize(restStackSize);

					Inventory.MainInventory[stackIndex] = newStack;

					stackRest = restStackSize;

					// Also puts the new stack on the hot bar if a hot bar slot is free.
					AddItemStackToHotBar(newStack);
				}
				else stackRest = mainItemStack.IncreaseItemCount(restStackSize);
				// The value returned by IncreaseItemCount is taken off the incoming stack, so the
				// loop runs until nothing is left.
				itemStack.DecreaseItemCount(stackRest);
				restStackSize = itemStack.StackSize;
			} while (restStackSize > 0);
			DoNotifyInventoryChanged();
			return true;
		}

		/// <summary>
		/// Removes matching stacks slot by slot. For example, removing 10 from slots holding 6 and
		/// 8 clears the first slot and leaves 4 in the second.
		/// </summary>
		public bool RemoveItemStackFromInventory(ItemStack itemStack)
		{
			if (itemStack == null) return false;

			do
			{
				var stackIndex = GetFirstStackIndex(itemStack);
				if (stackIndex == -1) return false;

				var restItemCount = itemStack.StackSize;
				var mainStack = Inventory.MainInventory[stackIndex];

				if (restItemCount >= mainStack.StackSize)
				{
					restItemCount -= mainStack.StackSize;
					Inventory.MainInventory[stackIndex] = null;
					for (var i = 0; i < Inventory.HotBar.Length; i++)
					{
						// A cleared stack is also removed from every hot bar slot that holds the
						// same object, and it loses its change subscription.
						if (!ReferenceEquals(Inventory.HotBar[i], mainStack)) continue;
						mainStack.ItemChanged -= CheckInventoryItems;
						Inventory.HotBar[i] = null;
					}
					itemStack.SetStackSize(restItemCount);
				}
				else
				{
					restItemCount = (byte) (mainStack.StackSize - restItemCount);
					mainStack.SetStackSize(restItemCount);
					itemStack.SetStackSize(0);
				}
			} while (itemStack.StackSize > 0);

			DoNotifyInventoryChanged();
			return true;
		}


		/// <summary>
		/// True if there is room for at least one item, not necessarily the whole stack.
		/// </summary>
		public bool CanPutToInventory(ItemStack itemStack)
		{
			return FirstEmptyStackIndex != -1 || GetFirstAvailableStackIndex(itemStack) != -1;
		}


		public IInventoryPlayer Inventory { get; protected set; }


		protected virtual float GetCurrentToolDigModifier(Block block)
		{
			return 1.0f;
		}

		/// <summary>
		/// By default the dig time is the base dig time for every block.
		/// </summary>
		public virtual float GetCurrentToolDigTime(Block block)
		{
			return ProtocolSettings.BaseDigTime;
		}


		#region Method

		public virtual void DecreaseCurrentItemCount() { }

		public virtual bool CanHarvestBlock(Block block)
		{
			return false;
		}

		protected virtual void CheckInventoryItems() { }

		protected void DoNotifyInventoryChanged()
		{
			if (NotifyInventoryChanged != null)
				NotifyInventoryChanged(Inventory);
		}

		/// <summary>
		/// If every hot bar slot is full, the stack is stored only in the main inventory.
		/// </summary>
		private void AddItemStackToHotBar(ItemStack itemStack)
		{
			for (var i = 0; i < Inventory.HotBar.Length; i++)
			{
				if (Inventory.HotBar[i] != null) continue;
				Inventory.HotBar[i] = itemStack;
				return;
			}
		}

		private int GetFirstStackIndex(ItemStack itemStack)
		{
			for (var i = 0; i < Inventory.MainInventory.Length; i++)
			{
				var mainItemStack = Inventory.MainInventory[i];
				if (mainItemStack == null || !mainItemStack.Equals(itemStack)) continue;
				return i;
			}

			return -1;
		}

		/// <summary>
		/// Finds a partial stack with the same id and durability that is stackable and below its
		/// maximum size.
		/// </summary>
		private int GetFirstAvailableStackIndex(ItemStack itemStack)
		{
			for (var i = 0; i < Inventory.MainInventory.Length; i++)
			{
				var mainItemStack = Inventory.MainInventory[i];
				if (mainItemStack != null && mainItemStack.Item.Id == itemStack.Item.Id && mainItemStack.IsStackable &&
				    mainItemStack.StackSize < mainItemStack.MaxStackSize && mainItemStack.ItemDurability == itemStack.ItemDurability)
					return i;
			}

			return -1;
		}

		private void ShiftHotBarItems(int index)
		{
			for (var i = index - 1; i >= 0; i--)
			{
				Inventory.HotBar[i + 1] = Inventory.HotBar[i];
			}
			Inventory.HotBar[0] = null;
		}
		#endregion

		#region Properties

		private int FirstEmptyStackIndex
		{
			get
			{
				for (var i = 0; i < Inventory.MaxInventorySize; i++)
				{
					if (Inventory.MainInventory[i] == null)
						return i;
				}
				return -1;
			}
		}

		#endregion
	}
}
