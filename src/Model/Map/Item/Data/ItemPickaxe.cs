using Planet.Model.Map.Block.Material;

namespace Planet.Model.Map.Item.Data
{
    /// <summary>
    /// Digs stone, ores and metal blocks, and is the tool they need to be harvested.
    /// </summary>
    public class ItemPickaxe : ItemTool
    {
        public ItemPickaxe(int id, ToolMaterial material)
            : base(id, material, BlockMaterial.Rock, BlockMaterial.Iron, BlockMaterial.Ice)
        {
        }
    }
}
