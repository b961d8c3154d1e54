using Planet.Model.Map.Block;

namespace Planet.Model.Map.Item.Data
{
    /// <summary>
    /// The item of a stairs block; its inventory icon is drawn as stairs.
    /// </summary>
    public class ItemStairs : ItemBlock
    {
        public ItemStairs(int id, IBlockSet blockSet)
            : base(id, blockSet)
        {
            BlockType = Planet.Enums.BlockType.Stairs;
        }
    }
}
