using Planet.Model.Map.Block.Material;

namespace Planet.Model.Map.Block.Data
{
    /// <summary>
    /// Plain dirt; DirtWithGrassBlock adds the grass faces.
    /// </summary>
    public class DirtBlock : Block
    {
        public DirtBlock(byte id)
            : base(id, BlockMaterial.Ground)
        {
        }
    }
}
