using Planet.Enums;
using Planet.Model.Atlas;
using Planet.Model.Map.Block;
using Planet.Model.Map.Block.Builder;
using UnityEngine;

namespace Planet.Model.Map.Item.Data
{
    /// <summary>
    /// The item of a palette block, with the block's id. Its names, icon, sub-items and category
    /// are the block's; a cube shows as a cube and is held as the block's own mesh.
    /// </summary>
    public class ItemBlock : Item
    {
        private readonly Block.Block _block;

        public ItemBlock(int id, IBlockSet blockSet)
            : base(id)
        {
            _block = blockSet[id];
            BlockId = id;
            BlockType = _block.IsCube ? Planet.Enums.BlockType.Cube : Planet.Enums.BlockType.Flat;
            ItemCategory = _block.ItemCategory;
            HasSubtypes = _block.SubBlocksCount > 1;
            Name = _block.GetName(0);
        }

        public override int SubItemsCount
        {
            get { return _block.SubBlocksCount; }
        }

        public override string GetName(byte metaData = 0)
        {
            return _block.GetName(metaData);
        }

        public override string GetDisplayName(byte metaData = 0)
        {
            return _block.GetDisplayName(metaData);
        }

        public override Rect GetPreviewFace(CubeFace face, byte metaData = 0)
        {
            return _block.GetPreviewFace(face, metaData);
        }

        public override IMeshData BuildTool(IItemBuilder itemBuilder, byte metaData = 0)
        {
            return _block.IsCube ? _block.BuildTool(metaData) : base.BuildTool(itemBuilder, metaData);
        }

        /// <summary>
        /// The block's textures serve; the item has none of its own.
        /// </summary>
        public override void RegisterTexture(IAtlasResources atlasResources)
        {
        }

        /// <summary>
        /// The block localises its own name; the key given to SetKeyName is already that name.
        /// </summary>
        public override void UpdateLocalization()
        {
            Name = _block.GetName(0);
        }
    }
}
