/*
 * TNT cube with separate top, side and bottom textures. RegisterTexture loads them from the atlas,
 * and GetFace picks one by face alone, so the look does not turn with direction or metadata.
 */
using Planet.Enums;
using Planet.Model.Atlas;
using Planet.Model.Map.Block.Material;
using UnityEngine;

namespace Planet.Model.Map.Block.Data
{
    /// <summary>
    /// Cube with its own top, side and bottom textures.
    /// </summary>
    public class TntBlock : Block
    {
        private Rect _top;
        private Rect _side;
        private Rect _bottom;

        public TntBlock(byte id)
            : base(id, BlockMaterial.Tnt)
        {
        }

        public override Rect GetFace(CubeFace face, CardinalDirections dir = CardinalDirections.North, byte metaData = 0)
        {
            // Any face other than Top and Bottom, Front and Back included, gets the side texture.
            return face == CubeFace.Top ? _top : face == CubeFace.Bottom ? _bottom : _side;
        }

        public override void RegisterTexture(IAtlasResources atlasResources)
        {
            _top = atlasResources.GetTextureRect("tnt_top");
            _side = atlasResources.GetTextureRect("tnt_side");
            _bottom = atlasResources.GetTextureRect("tnt_bottom");
        }
    }
}
