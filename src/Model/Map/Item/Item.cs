using Planet.Controller.Entity;
using Planet.Enums;
using Planet.Model.Atlas;
using Planet.Model.Map.Block;
using Planet.Model.Map.Block.Builder;
using Planet.Service.Map;
using Planet.Tools.Map;
using UnityEngine;

namespace Planet.Model.Map.Item
{
    /// <summary>
    /// Base item type. Set up through chained setters (which return Item, hence the casts in
    /// ItemFactory). Using an item places the block BlockId names (none for 0), as the block's own
    /// placement rules allow; tools, food and the like override what they do differently.
    /// </summary>
    public class Item
    {
        /// <summary>
        /// Where a held flat item sits and how it is turned (Euler degrees) in the hand.
        /// </summary>
        private static readonly Vector3 ToolOffset = new Vector3(0f, -0.8f, 0f);
        private static readonly Vector3 ToolRotation = new Vector3(0f, -45f, 0f);

        private string _keyName;
        private string _textureName;
        private Rect _texture;

        protected Item(int id)
        {
            Id = (byte)id;
            MaxStackSize = 64;
            BlockType = Planet.Enums.BlockType.Flat;
        }

        public byte Id { get; private set; }

        public string Name { get; protected set; }

        public ItemCategory ItemCategory { get; protected set; }

        /// <summary>
        /// The icon shape in the inventory (Planet.Enums.BlockType, not the block ids).
        /// </summary>
        public Planet.Enums.BlockType BlockType { get; protected set; }

        /// <summary>
        /// The block that using the item places; 0 for none.
        /// </summary>
        public int BlockId { get; protected set; }

        public bool DontAddToPalette { get; private set; }

        /// <summary>
        /// The creative palette offers one stack per sub-item, with the sub-index as durability.
        /// </summary>
        public virtual int SubItemsCount
        {
            get { return 1; }
        }

        public byte MaxStackSize { get; protected set; }

        /// <summary>
        /// 0 when the item takes no damage; a new damageable stack starts at this value.
        /// </summary>
        public int MaxDurability { get; protected set; }

        public bool HasSubtypes { get; protected set; }

        public Item SetKeyName(string key)
        {
            _keyName = key;
            return this;
        }

        public Item SetDontAddToPalette(bool dontAdd = true)
        {
            DontAddToPalette = dontAdd;
            return this;
        }

        public Item SetTextureName(string name)
        {
            _textureName = name;
            return this;
        }

        public virtual string GetName(byte metaData = 0)
        {
            return Name;
        }

        public virtual string GetDisplayName(byte metaData = 0)
        {
            return Name;
        }

        public virtual Rect GetPreviewFace(CubeFace face, byte metaData = 0)
        {
            return _texture;
        }

        /// <summary>
        /// How many times faster than by hand the item digs the block.
        /// </summary>
        public virtual float GetStrengthVsBlock(Block.Block block)
        {
            return 1f;
        }

        /// <summary>
        /// Whether digging the block with this item yields it where the block needs a tool.
        /// </summary>
        public virtual bool CanHarvestBlock(Block.Block block)
        {
            return false;
        }

        /// <summary>
        /// Uses the item on the side of the block at hitPosition; position is the cell on that
        /// side. Places blockInHand there when it may be placed and returns true, after which the
        /// caller takes one item from the stack.
        /// </summary>
        public virtual bool Use(ItemStack stack, Block.Block blockInHand, CardinalDirections side, Vector3i hitPosition, Vector3i position,
            IMap map, IBlockDataFactory blockDataFactory, IPlayerController playerController, IBlocksProcessService blocksProcessService,
            IBlockSet blockSet)
        {
            if (blockInHand == null || !blockInHand.CanBePlaced(map, side, hitPosition))
                return false;
            var direction = blockInHand.IsPlacedRelativePlayer() ? playerController.GetPlayerDirection() : side;
            var metaData = blockInHand.GetMetaData(direction, map, position, (byte)stack.ItemDurability);
            blocksProcessService.PutBlock(blockInHand.Id, metaData.DataLo, position);
            return true;
        }

        /// <summary>
        /// The mesh of the item held in the hand.
        /// </summary>
        public virtual IMeshData BuildTool(IItemBuilder itemBuilder, byte metaData = 0)
        {
            return itemBuilder.BuildItem(this, ToolOffset, ToolRotation);
        }

        public virtual void RegisterTexture(IAtlasResources atlasResources)
        {
            _texture = atlasResources.GetTextureRect(_textureName);
        }

        public virtual void UpdateLocalization()
        {
            Name = LangResources.Get(_keyName, "Items");
        }
    }
}
