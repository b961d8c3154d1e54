using Planet.Model.Map.Block.Material;

namespace Planet.Model.Map.Block.Data
{
    /// <summary>
    /// Plain rock; obsidian derives from it.
    /// </summary>
    public class StoneBlock : Block
    {
        public StoneBlock(byte id)
            : base(id, BlockMaterial.Rock)
        {
        }
    }
}
