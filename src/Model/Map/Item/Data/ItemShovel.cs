using Planet.Model.Map.Block.Material;

namespace Planet.Model.Map.Item.Data
{
    /// <summary>
    /// Digs dirt, grass, sand, gravel, clay and snow.
    /// </summary>
    public class ItemShovel : ItemTool
    {
        public ItemShovel(int id, ToolMaterial material)
            : base(id, material, BlockMaterial.Ground, BlockMaterial.Grass, BlockMaterial.Sand, BlockMaterial.Clay, BlockMaterial.Snow)
        {
        }
    }
}
