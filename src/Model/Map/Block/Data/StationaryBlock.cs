using Planet.Model.Map.Block.Material;

namespace Planet.Model.Map.Block.Data
{
    /// <summary>
    /// Still water or lava: drawn like the flowing one.
    /// </summary>
    public class StationaryBlock : FlowingBlock
    {
        public StationaryBlock(byte id, BlockMaterial blockMaterial)
            : base(id, blockMaterial)
        {
        }
    }
}
