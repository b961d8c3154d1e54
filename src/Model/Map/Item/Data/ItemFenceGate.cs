using Planet.Model.Map.Block;

namespace Planet.Model.Map.Item.Data
{
    /// <summary>
    /// The item of the fence gate block, shown flat in the inventory.
    /// </summary>
    public class ItemFenceGate : ItemBlock
    {
        public ItemFenceGate(int id, IBlockSet blockSet)
            : base(id, blockSet)
        {
            BlockType = Planet.Enums.BlockType.Flat;
        }
    }
}
