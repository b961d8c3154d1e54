using Planet.Model.Map.Block.Material;

namespace Planet.Model.Map.Block.Data
{
    /// <summary>
    /// Plain cube; its texture is set by the factory.
    /// </summary>
    public class SoulSandBlock : Block
    {
        public SoulSandBlock(byte id)
            : base(id, BlockMaterial.Sand)
        {
        }
    }
}
