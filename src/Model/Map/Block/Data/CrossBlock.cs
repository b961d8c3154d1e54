using Planet.Enums;
using Planet.Model.Map.Block.Builder;
using Planet.Model.Map.Block.Material;
using Planet.Tools.Map;

namespace Planet.Model.Map.Block.Data
{
    /// <summary>
    /// Block drawn as two crossed quads (plants, torches, cactus). It hides nothing around it and
    /// is drawn whatever its neighbours are.
    /// </summary>
    public class CrossBlock : Block
    {
        private const byte AllFaces = 0x3f;

        public CrossBlock(byte id, BlockMaterial material)
            : base(id, material)
        {
            IsCube = false;
            IsSolid = false;
        }

        public override void InitBuilder(IBlockBuilderFactory blockBuilderFactory)
        {
            BlockBuilder = blockBuilderFactory.CreateCrossBuilder();
            Vertices = BlockBuilder.Vertices;
        }

        /// <summary>
        /// Light is taken from the block's own cell.
        /// </summary>
        public override Vector3i GetAlphaCoords(CubeFace face)
        {
            return Vector3i.Zero;
        }

        public override byte GetVisibleFaces(BlockData blockData, Vector3i worldPos, IMap map, CubeFace? onlyFace = null)
        {
            return onlyFace.HasValue ? (byte)(1 << (int)onlyFace.Value) : AllFaces;
        }
    }
}
