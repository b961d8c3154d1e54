/*
 * Fills the creative inventory with every item the palette should offer. Init clears the inventory
 * and walks every ItemCategory value and each item id listed for that category. It skips missing
 * items and items flagged DontAddToPalette, adds one single-count stack per sub-item, and finally
 * sends one change notification.
 */
using System;
using Planet.Enums;
using Planet.Model.Inventory;
using Planet.Model.Map.Item;
using Planet.Model.Options;

namespace Planet.Controller.Inventory
{
    public class CreativeInventoryController : PlayerInventoryController, ICreativeInventoryController
    {
        private readonly IItemSet _itemSet;
        private readonly IItemStackFactory _itemStackFactory;

        public CreativeInventoryController(IInventoryCreative inventoryCreative, 
            IItemSet itemSet, 
            IItemStackFactory itemStackFactory,
            ISetupProtocolSettings setupProtocolSettings)
            : base(setupProtocolSettings)
        {
            _itemSet = itemSet;
            _itemStackFactory = itemStackFactory;
            Inventory = inventoryCreative;
        }

        public void Init()
        {
            Inventory.ClearAll();

            foreach (ItemCategory enumCategory in Enum.GetValues(typeof(ItemCategory)))
            {
                // Requires ItemsByCategories to supply a list for every ItemCategory value.
                for (int i = 0; i < _itemSet.ItemsByCategories[enumCategory].Count; i++)
                {
                    int itemId = _itemSet.ItemsByCategories[enumCategory][i];
                    Item item = _itemSet[itemId];

                    if (item == null || item.DontAddToPalette)
                        continue;

                    // One stack is added per sub-item index: an item with SubItemsCount 3 adds
                    // stacks with sub-index 0, 1 and 2, each of count 1, and a count of 0 adds
                    // nothing.
                    int itemCount = item.SubItemsCount;
                    for( int j = 0; j < itemCount; ++j )
                        AddItemStackToInventory( _itemStackFactory.CreateItemStack( item.Id, 1, j ) );
                }
            }

            // Raised once, after all the additions, rather than once per stack.
            DoNotifyInventoryChanged();
        }
    }
}
