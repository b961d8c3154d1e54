/*
 * Builds a fixed table of up to 256 items indexed by numeric id, and answers lookups by id, by
 * name and by category. The constructor fills the table in a set order: block-backed items come
 * from the block set first, then each factory-made item is added, and AddItem throws if an id is
 * already taken. Once the table is full, every item id is grouped under its category. The set also
 * subscribes to the localization service, so every stored item re-reads its text when the language
 * changes. Enumeration and all lookups read the same backing array.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Planet.Enums;
using Planet.Model.Map.Block;
using Planet.Model.Map.Item.Data;
using Planet.Model.Options;
using Planet.Service.Localization;
using Planet.Tools;

namespace Planet.Model.Map.Item
{
    public class ItemSet : IEnumerable, IItemSet, IEnumerable<Item>
    {
        #region Variables

        private readonly IBlockSet _blockSet;
        private readonly IItemFactory _itemFactory;
        private readonly ISetupProtocolSettings _setupProtocolSettings;
        /// <summary>
        /// Slot index equals item id, so valid ids run from 0 to 255 and an empty slot is null;
        /// storing an id of 256 or more fails with IndexOutOfRangeException at the array access.
        /// </summary>
        private readonly Item[] _items = new Item[256];

        /// <summary>
        /// Holds the item ids for each category; every ItemCategory value gets a list, possibly
        /// empty, so a lookup by any category value finds a key.
        /// </summary>
        private readonly Dictionary<ItemCategory, List<int>>
            _itemsByCategories = new Dictionary<ItemCategory, List<int>>();

        #endregion

        #region Constructor

        public ItemSet(IItemFactory itemFactory, IBlockSet blockSet, ILocalizationService localizationService,
            ISetupProtocolSettings setupProtocolSettings)
        {
            _itemFactory = itemFactory;
            _blockSet = blockSet;
            _setupProtocolSettings = setupProtocolSettings;

            // Each later language change runs UpdateLocalization over the whole table, and the
            // service holds a reference to this set through the handler.
            localizationService.LocalizationChanged += LocalizationServiceOnLocalizationChanged;

            // Must run before the category loop below, which reads the filled table.
            Init();

            // A list is created for each category first, so the Add below never meets a missing
            // key.
            foreach (ItemCategory category in Enum.GetValues(typeof (ItemCategory)))
            {
                _itemsByCategories.Add(category, new List<int>());
            }

            for (int i = 0; i < _items.Length; i++)
            {
                Item item = _items[i];
                if (item == null)
                    continue;

                // Slots are visited in ascending order, so each category list ends up sorted by
                // id.
                _itemsByCategories[item.ItemCategory].Add((int) item.Id);
            }
        }

        #endregion

        #region Public properties

        /// <summary>
        /// Ids outside 0..255 return null without logging; an in-range id with no item logs an
        /// error and also returns null.
        /// </summary>
        public Item this[int id]
        {
            get
            {
                if (id >= 0 && id < _items.Length)
                {
                    if (_items[id] == null)
                    {
                        Logger.LogError(Logger.LogComponents.Errors, "null ID " + id);
                        return null;
                    }
                    return _items[id];
                }

                return null;
            }
        }

        /// <summary>
        /// Scans all 256 slots comparing Name with ordinal string equality, returns the lowest-id
        /// match, and logs a warning when nothing matches.
        /// </summary>
        public Item this[string name]
        {
            get
            {
                for (int i = 0; i < _items.Length; i++)
                {
                    if (_items[i] != null && _items[i].Name == name)
                        return _items[i];
                }

                Logger.LogWarning("Unknown tool name: ", name);
                return null;
            }
        }

        /// <summary>
        /// Returns the backing array itself, null slots included, so writes through it change this
        /// set.
        /// </summary>
        public Item[] Items
        {
            get { return _items; }
        }

        public Dictionary<ItemCategory, List<int>> ItemsByCategories
        {
            get { return _itemsByCategories; }
        }

        #endregion

        #region IEnumerable<Item>,IEnumerable Members

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// Lazily yields the non-null items in ascending id order, reading the array at each step
        /// rather than a copy.
        /// </summary>
        public IEnumerator<Item> GetEnumerator()
        {
            int i = 0;
            while (i < _items.Length)
            {
                Item item = _items[i];
                if (item != null)
                    yield return item;

                i++;
            }
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Special block ids get dedicated item types first, and the loop afterwards gives every
        /// other palette block a plain ItemBlock; id 44 always becomes a slab.
        /// </summary>
        private void AddBlockSet()
        {
            _items[44] = new ItemSlab(44, 43, _blockSet).SetKeyName(_blockSet[44].GetName(0));
            // When new block types are disabled, fences, gates, stairs and slab 126 are skipped
            // here and fall through to the generic loop, which makes plain ItemBlocks for any of
            // those blocks present in the set.
            if (!_setupProtocolSettings.DisableNewBlockTypes)
            {
                _items[85] = new ItemFence(85, _blockSet).SetKeyName(_blockSet[85].GetName(0));
                _items[107] = new ItemFenceGate(107, _blockSet).SetKeyName(_blockSet[107].GetName(0));
                _items[53] = new ItemStairs(53, _blockSet).SetKeyName(_blockSet[53].GetName(0));
                _items[67] = new ItemStairs(67, _blockSet).SetKeyName(_blockSet[67].GetName(0));
                _items[108] = new ItemStairs(108, _blockSet).SetKeyName(_blockSet[108].GetName(0));
                _items[114] = new ItemStairs(114, _blockSet).SetKeyName(_blockSet[114].GetName(0));
                _items[109] = new ItemStairs(109, _blockSet).SetKeyName(_blockSet[109].GetName(0));
                _items[128] = new ItemStairs(128, _blockSet).SetKeyName(_blockSet[128].GetName(0));
                _items[134] = new ItemStairs(134, _blockSet).SetKeyName(_blockSet[134].GetName(0));
                _items[135] = new ItemStairs(135, _blockSet).SetKeyName(_blockSet[135].GetName(0));
                _items[136] = new ItemStairs(136, _blockSet).SetKeyName(_blockSet[136].GetName(0));

                _items[126] = new ItemSlab(126, 125, _blockSet).SetKeyName(_blockSet[126].GetName(0));
            }

            for (int i = 0; i < _blockSet.BlocksCount; i++)
            {
                Block.Block block = _blockSet[i];
                // Skips missing blocks, ids already filled by the special cases above, and blocks
                // flagged to stay out of the palette.
                if (block == null || _items[(int) block.Id] != null || block.DontAddToPalette)
                {
                    continue;
                }
                
                // Key names use the block's name for subtype 0.
                _items[(int) block.Id] = new ItemBlock(block.Id, _blockSet).SetKeyName(block.GetName(0));
            }
        }

        private void AddItem(Item item)
        {
            // Null items are ignored silently.
            if (item == null)
            {
                return;
            }
            
            // Rejects a clash with a block item or an earlier factory item; because the check
            // comes first, nothing is stored when it throws.
            if (_items[(int) item.Id] != null)
            {
                throw new InvalidOperationException("There is already such item id in the set. ID: " +
                                                    item.Id);
            }

            // Registers the item's texture with the block set's atlas and loads its current text
            // before the item is placed in the table.
            item.RegisterTexture(_blockSet.AtlasResources);
            item.UpdateLocalization();
            _items[(int) item.Id] = item;
        }

        private void Init()
        {
            // Blocks go in first so that a factory item reusing a block id throws in AddItem; if
            // factory items came first, the block loop would skip the taken slot and the clash
            // would pass silently.
            AddBlockSet();

            AddItem(_itemFactory.CreateShears());

            AddItem(_itemFactory.CreateWoodSword());
            AddItem(_itemFactory.CreateWoodShovel());
            AddItem(_itemFactory.CreateWoodPickAxe());
            AddItem(_itemFactory.CreateWoodAxe());
            AddItem(_itemFactory.CreateWoodHoe());

            AddItem(_itemFactory.CreateStoneSword());
            AddItem(_itemFactory.CreateStoneShovel());
            AddItem(_itemFactory.CreateStonePickAxe());
            AddItem(_itemFactory.CreateStoneAxe());
            AddItem(_itemFactory.CreateStoneHoe());

            AddItem(_itemFactory.CreateIronSword());
            AddItem(_itemFactory.CreateIronShovel());
            AddItem(_itemFactory.CreateIronPickAxe());
            AddItem(_itemFactory.CreateIronAxe());
            AddItem(_itemFactory.CreateIronHoe());

            AddItem(_itemFactory.CreateGoldSword());
            AddItem(_itemFactory.CreateGoldShovel());
            AddItem(_itemFactory.CreateGoldPickAxe());
            AddItem(_itemFactory.CreateGoldAxe());
            AddItem(_itemFactory.CreateGoldHoe());

            AddItem(_itemFactory.CreateDiamondSword());
            AddItem(_itemFactory.CreateDiamondPickAxe());
            AddItem(_itemFactory.CreateDiamondAxe());
            AddItem(_itemFactory.CreateDiamondHoe());

            AddItem(_itemFactory.CreateWoodDoorItem());
            AddItem(_itemFactory.CreateIronDoorItem());
            AddItem(_itemFactory.CreateSpruceDoorItem());
            AddItem(_itemFactory.CreateBirchDoorItem());
            AddItem(_itemFactory.CreateJungleDoorItem());

            AddItem(_itemFactory.CreateBedItem());

            AddItem(_itemFactory.CreateStick());

            AddItem(_itemFactory.CreateIronIngot());
            AddItem(_itemFactory.CreateGoldIngot());
            AddItem(_itemFactory.CreateDiamondIngot());

            AddItem(_itemFactory.CreateCoal());

            AddItem(_itemFactory.CreateRawBeef());
            AddItem(_itemFactory.CreateRawPorkchop());
            AddItem(_itemFactory.CreateRottenFlesh());
            AddItem(_itemFactory.CreateSteak());
            AddItem(_itemFactory.CreateCookedPorkchop());

            AddItem(_itemFactory.CreateEgg());
            AddItem(_itemFactory.CreateBread());

            AddItem(_itemFactory.CreateRawChicken());
            AddItem(_itemFactory.CreateCookedChicken());

            AddItem(_itemFactory.CreateCarrot());

            AddItem(_itemFactory.CreatePotato());
            AddItem(_itemFactory.CreateCookedPotato());
            AddItem(_itemFactory.CreatePoisonousPotato());

            AddItem(_itemFactory.CreateSpiderEye());

            AddItem(_itemFactory.CreateMelon());

            AddItem(_itemFactory.CreateLeatherHelmet());
            AddItem(_itemFactory.CreateLeatherChestPlate());
            AddItem(_itemFactory.CreateLeatherLeggins());
            AddItem(_itemFactory.CreateLeatherBoots());

            AddItem(_itemFactory.CreateGoldHelmet());
            AddItem(_itemFactory.CreateGoldChestPlate());
            AddItem(_itemFactory.CreateGoldLeggins());
            AddItem(_itemFactory.CreateGoldBoots());

            AddItem(_itemFactory.CreateIronHelmet());
            AddItem(_itemFactory.CreateIronChestPlate());
            AddItem(_itemFactory.CreateIronLeggins());
            AddItem(_itemFactory.CreateIronBoots());

            AddItem(_itemFactory.CreateDiamondHelmet());
            AddItem(_itemFactory.CreateDiamondChestPlate());
            AddItem(_itemFactory.CreateDiamondLeggins());
            AddItem(_itemFactory.CreateDiamondBoots());

            AddItem(_itemFactory.CreateLeatherItem());

            AddItem(_itemFactory.CreateSeeds());
            AddItem(_itemFactory.CreateWheat());
            AddItem(_itemFactory.CreatePumpkinSeeds());
            AddItem(_itemFactory.CreateMelonSeeds());

            AddItem(_itemFactory.CreateBucketEmpty());
            AddItem(_itemFactory.CreateBucketWater());
            AddItem(_itemFactory.CreateBucketLava());
            AddItem(_itemFactory.CreateBucketMilk());

            AddItem(_itemFactory.CreateFeather());
            AddItem(_itemFactory.CreateString());
        }

        #endregion

        #region Event handlers
        private void LocalizationServiceOnLocalizationChanged()
        {
            UpdateLocalization();
        }

        /// <summary>
        /// Refreshes the text of every stored item, block-backed or factory-made.
        /// </summary>
        private void UpdateLocalization()
        {
            for (int i = 0; i < _items.Length; i++)
            {
                Item item = _items[i];
                if (item != null)
                {
                    item.UpdateLocalization();
                }
            }
        }

        #endregion
    }
}
