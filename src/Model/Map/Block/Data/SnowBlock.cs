using Planet.Model.Map.Block.Material;

namespace Planet.Model.Map.Block.Data
{
    /// <summary>
    /// Full block of snow, unlike the replaceable snow layer (SnowPlateBlock).
    /// </summary>
    public class SnowBlock : Block
    {
        public SnowBlock(byte id)
            : base(id, BlockMaterial.Ground)
        {
        }
    }
}
