using System.Collections.Generic;
using Planet.Model.Map.Block.Builder;
using Planet.Model.Map.Block.Material;
using UnityEngine;

namespace Planet.Model.Map.Block.Data
{
    /// <summary>
    /// Layer of snow on the ground, replaced by any block put into its cell. Metadata 0..7 is
    /// the number of layers above the first, an eighth of a block each; it does not hinder
    /// walking.
    /// </summary>
    public class SnowPlateBlock : Block
    {
        private const float LayerHeight = 0.125f;

        public SnowPlateBlock(byte id)
            : base(id, BlockMaterial.Snow)
        {
            IsCube = false;
            IsSolid = false;
        }

        protected override Vector3 DefaultSize
        {
            get { return new Vector3(1f, LayerHeight, 1f); }
        }

        /// <summary>
        /// The asymmetric builder draws the layer's own vertices, which the simple one does not.
        /// </summary>
        public override void InitBuilder(IBlockBuilderFactory blockBuilderFactory)
        {
            BlockBuilder = blockBuilderFactory.CreateAsymmetricBuilder();
            Vertices = BlockBuilder.Bounds2Vertices(DefaultSize);
        }

        public override Vector3 GetSize(byte metaData)
        {
            return new Vector3(1f, ((metaData & 7) + 1) * LayerHeight, 1f);
        }

        public override void AddCollisionBoxesToList(IMap map, int x, int y, int z, AABB entityAABB, List<AABB> collisionList)
        {
        }
    }
}
