/*
 * Small plant block sized 0.19 by 0.6 by 0.19 and centred in its cell, using the plant behaviour
 * of its base class for everything else.
 */
using Planet.Enums;
using Planet.Model.Map.Block.Material;
using Planet.Service.Map;
using Planet.Tools;
using Planet.Tools.Map;

using UnityEngine;

using Rect = UnityEngine.Rect;

namespace Planet.Model.Map.Block.Data
{
    public class FlowerBlock : PlantBlock
    {
        public FlowerBlock(byte id) : base(id, BlockMaterial.Plants)
        {
        }

        /// <summary>
        /// HalfSize is computed from Size, so Size must stay declared first.
        /// </summary>
        private static readonly Vector3 Size = new Vector3(0.19f, 0.6f, 0.19f);
        private static readonly Vector3 HalfSize = Size / 2;
        public override Vector3 GetSize(byte metaData)
        {
            return Size;
        }

        public override Vector3 GetOffset(byte metaData)
        {
            // 0.5 - 0.095 = 0.405 on x and z puts the stem in the middle.
            return new Vector3(0.5f - HalfSize.x, 0, 0.5f - HalfSize.z);
        }
    }
}
