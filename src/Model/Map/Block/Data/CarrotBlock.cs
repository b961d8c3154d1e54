/*
 * Crop with four growth stages instead of the base eight. It hands CropsBlock a four-entry size
 * table and texture array, so the base clamps any stage above 3 to the last entry and loads only
 * TextureName_0 to _3.
 */
using UnityEngine;

namespace Planet.Model.Map.Block.Data
{
    /// <summary>
    /// Four growth stages, like the potato.
    /// </summary>
    public class CarrotBlock : CropsBlock
    {
        private static readonly Vector3[] GrowthSizes = Stages(4, 0.9f);
        private readonly Rect[] _textures = new Rect[4];

        public CarrotBlock(byte id)
            : base(id)
        {
        }

        protected override Vector3[] Size
        {
            get { return GrowthSizes; }
        }

        protected override Rect[] Textures
        {
            get { return _textures; }
        }
    }
}
