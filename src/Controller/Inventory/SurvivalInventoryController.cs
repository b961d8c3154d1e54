/*
 * Survival-mode inventory controller that resets the player inventory from given arrays, removes
 * stacks flagged for removal, and derives dig time and harvest ability from the selected hot bar
 * item. Dig time is block hardness times a tool modifier times the base dig time.
 */
using Planet.Model.Inventory;
using Planet.Model.Map.Block;
using Planet.Model.Map.Block.Data;
using Planet.Model.Options;

namespace Planet.Controller.Inventory
{
	public class SurvivalInventoryController : PlayerInventoryController, ISurvivalInventoryController
	{
		public SurvivalInventoryController(IInventorySurvival inventorySurvival, ISetupProtocolSettings setupProtocolSettings) :
			base(setupProtocolSettings)
		{
			Inventory = inventorySurvival;
		}


		#region Method

		/// <summary>
		/// Only the arrays that are passed in replace the cleared ones, and each is assigned
		/// directly rather than copied.
		/// </summary>
		public void Init(Model.Map.Item.ItemStack[] inventory = null, Model.Map.Item.ItemStack[] armor = null, Model.Map.Item.ItemStack[] hotbar = null)
		{
			Inventory.ClearAll();

			if (inventory != null)
				Inventory.MainInventory = inventory;
			if (armor != null)
				Inventory.ArmorInventory = armor;
			if (hotbar != null)
				Inventory.HotBar = hotbar;
			
			DoNotifyInventoryChanged();
		}

		public override void DecreaseCurrentItemCount()
		{
			// Requires a selected item, since CurrentItem is null when nothing is selected.
			CurrentItem.DecreaseItemCount(1);
		}

		/// <summary>
		/// Runs when the selected stack raises ItemChanged. It clears flagged stacks from the main,
		/// armor and hot bar arrays.
		/// </summary>
		protected override void CheckInventoryItems()
		{
			for (var i = 0; i < Inventory.MainInventory.Length; i++)
			{
				var itemStack = Inventory.MainInventory[i];
				if (itemStack != null && itemStack.NeedToRemove)
					Inventory.MainInventory[i] = null;
			}

			for (var i = 0; i < Inventory.ArmorInventory.Length; i++)
			{
				var itemStack = Inventory.ArmorInventory[i];
				if (itemStack != null && itemStack.NeedToRemove)
					Inventory.ArmorInventory[i] = null;
			}

			for (var i = 0; i < Inventory.HotBar.Length; i++)
			{
				var itemStack = Inventory.HotBar[i];
				if (itemStack != null && itemStack.NeedToRemove)
					Inventory.HotBar[i] = null;
			}


			DoNotifyInventoryChanged();
		}



		/// <summary>
		/// With no held item and a block that needs a tool, the modifier is 1.5 × 3.33 = 4.995.
		/// With a held item that cannot harvest an ore block and has strength 2, it is 1.5 × 3.33 /
		/// 2 ≈ 2.50.
		/// </summary>
		protected override float GetCurrentToolDigModifier(Block block)
		{
			const float OreHarvestModifier = 3.33f;
			var digModifier = 1.5f;
			if (CurrentItem != null)
			{
				if (!CurrentItem.CanHarvestBlock(block) && block is OreBlock)
				{
					digModifier *= OreHarvestModifier;
				}
				digModifier /= CurrentItem.GetStrVsBlock(block);
			}
			else
			{
				if (block.Material.RequiresTool)
				{
					digModifier *= OreHarvestModifier;
				}
			}

			return digModifier;
		}

		public override float GetCurrentToolDigTime(Block block)
		{
			return block.BlockHardness * GetCurrentToolDigModifier(block) *
			       ProtocolSettings.BaseDigTime;
		}

		/// <summary>
		/// Blocks that need a tool can only be harvested with a held item that can harvest them and
		/// has strength greater than 1.
		/// </summary>
		public override bool CanHarvestBlock(Block block)
		{
			if (!block.Material.RequiresTool) return true;
			if (CurrentItemIndex == -1) return false;
			var heldItem = Inventory.HotBar[CurrentItemIndex];
			return heldItem != null && heldItem.CanHarvestBlock(block) && heldItem.GetStrVsBlock(block) > 1.0f;
		}

		#endregion


	}
}
