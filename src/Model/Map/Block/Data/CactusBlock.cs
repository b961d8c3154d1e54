/*
 * Cactus column 0.875 wide and a full block high, centred in its cell, with separate top, side and
 * bottom textures. GetSize and GetOffset together give the drawn box, and RegisterTexture fills
 * the face rectangles that GetFace returns. Placement is allowed only on sand or on another
 * cactus.
 */
using Planet.Enums;
using Planet.Model.Atlas;
using Planet.Model.Map.Block.Material;
using Planet.Tools.Map;
using UnityEngine;

namespace Planet.Model.Map.Block.Data
{
    /// <summary>
    /// Column slightly narrower than a block, standing on sand or on another cactus.
    /// </summary>
    public class CactusBlock : CrossBlock
    {
        private static readonly Vector3 Size = new Vector3(0.875f, 1f, 0.875f);
        private Rect _side;
        private Rect _top;
        private Rect _bottom;

        public CactusBlock(byte id)
            : base(id, BlockMaterial.Cactus)
        {
        }

        public override Vector3 GetSize(byte metaData)
        {
            return Size;
        }

        public override Vector3 GetOffset(byte metaData)
        {
            // Centring: (1 - 0.875) / 2 = 0.0625 on X and Z, so the column spans 0.0625..0.9375. Y
            // stays 0 so it stands on the floor of its cell.
            return new Vector3((1f - Size.x) / 2, 0, (1f - Size.z) / 2);
        }

        public override Rect GetFace(CubeFace face, CardinalDirections dir = CardinalDirections.North, byte metaData = 0)
        {
            return face == CubeFace.Top ? _top : face == CubeFace.Bottom ? _bottom : _side;
        }

        public override bool CanBePlaced(IMap map, CardinalDirections side, Vector3i hitPosition)
        {
            // hitPosition + side is the cell the cactus would go into, and one below it is the
            // ground that has to hold it.
            var groundPos = hitPosition + side + Vector3i.Down;
            var ground = map.GetBlock(groundPos.X, groundPos.Y, groundPos.Z);
            // An empty cell (null) fails, and a block with this same Id allows stacking.
            return ground != null && (ground.Id == Id || ground.Material == BlockMaterial.Sand)
                   && base.CanBePlaced(map, side, hitPosition);
        }

        public override void RegisterTexture(IAtlasResources atlasResources)
        {
            _side = atlasResources.GetTextureRect("cactus_side");
            _top = atlasResources.GetTextureRect("cactus_top");
            _bottom = atlasResources.GetTextureRect("cactus_bottom");
        }
    }
}
