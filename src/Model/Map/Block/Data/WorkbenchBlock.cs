/*
 * A crafting table as a container cube with three textures: one shared by top and bottom, one for
 * the front, and one for the remaining sides.
 */
using Planet.Enums;
using Planet.Model.Atlas;
using Planet.Model.Map.Block.Material;
using UnityEngine;

namespace Planet.Model.Map.Block.Data
{
    /// <summary>
    /// Crafting table, used by clicking it.
    /// </summary>
    public class WorkbenchBlock : ContainerBlock
    {
        private Rect _top;
        private Rect _side;
        private Rect _front;

        public WorkbenchBlock(byte id)
            : base(id, BlockMaterial.Wood)
        {
        }

        public override Rect GetFace(CubeFace face, CardinalDirections dir = CardinalDirections.North, byte metaData = 0)
        {
            // Direction and metadata are ignored, so the front texture always goes on the Front
            // cube face.
            return face == CubeFace.Top || face == CubeFace.Bottom ? _top : face == CubeFace.Front ? _front : _side;
        }

        public override void RegisterTexture(IAtlasResources atlasResources)
        {
            // Until this runs, all three rects are default and every face draws with them.
            _top = atlasResources.GetTextureRect("workbench_top");
            _side = atlasResources.GetTextureRect("workbench_side");
            _front = atlasResources.GetTextureRect("workbench_front");
        }
    }
}
