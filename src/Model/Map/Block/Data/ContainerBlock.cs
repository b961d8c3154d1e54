using Planet.Model.Map.Block.Material;
using Planet.Service.Map;
using Planet.Tools.Map;

namespace Planet.Model.Map.Block.Data
{
    /// <summary>
    /// Block the player uses by clicking it; the use is sent to the server.
    /// </summary>
    public class ContainerBlock : Block
    {
        public ContainerBlock(byte id, BlockMaterial material)
            : base(id, material)
        {
            BlockContainer = true;
        }

        public override bool IsInteractive
        {
            get { return true; }
        }

        public override bool OnBlockActivated(IMap map, IBlocksProcessService blocksProcessService, Vector3i position, BlockData blockData)
        {
            return true;
        }
    }
}
