/*
 * Grass-covered dirt cube: the top uses the grass texture, the four sides the grass-edged side
 * texture, and the bottom plain dirt. RegisterTexture loads the three rectangles, and GetFace
 * picks one by face alone, ignoring direction and metadata.
 */
using Planet.Enums;
using Planet.Model.Atlas;
using UnityEngine;

namespace Planet.Model.Map.Block.Data
{
    /// <summary>
    /// Dirt with grass on top: grass top, grass-edged sides, dirt bottom.
    /// </summary>
    public class DirtWithGrassBlock : DirtBlock
    {
        private Rect _top;
        private Rect _side;
        private Rect _bottom;

        public DirtWithGrassBlock(byte id)
            : base(id)
        {
        }

        public override Rect GetFace(CubeFace face, CardinalDirections dir = CardinalDirections.North, byte metaData = 0)
        {
            return face == CubeFace.Top ? _top : face == CubeFace.Bottom ? _bottom : _side;
        }

        public override void RegisterTexture(IAtlasResources atlasResources)
        {
            _top = atlasResources.GetTextureRect("grass_top");
            _side = atlasResources.GetTextureRect("grass_side");
            _bottom = atlasResources.GetTextureRect("dirt");
        }
    }
}
