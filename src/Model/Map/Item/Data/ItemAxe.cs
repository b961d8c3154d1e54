using Planet.Model.Map.Block.Material;

namespace Planet.Model.Map.Item.Data
{
    /// <summary>
    /// Digs wood, planks and pumpkins.
    /// </summary>
    public class ItemAxe : ItemTool
    {
        public ItemAxe(int id, ToolMaterial material)
            : base(id, material, BlockMaterial.Wood, BlockMaterial.Pumpkin)
        {
        }
    }
}
