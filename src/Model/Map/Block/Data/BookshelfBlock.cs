/*
 * Wooden cube whose four side faces show the bookshelf texture while top and bottom both show the
 * wood texture. RegisterTexture fills the three rectangles from the atlas and GetFace only reads
 * them, so it must run before any face is asked for.
 */
using Planet.Enums;
using Planet.Model.Atlas;
using Planet.Model.Map.Block.Material;
using UnityEngine;

namespace Planet.Model.Map.Block.Data
{
    /// <summary>
    /// Shelves on the sides, planks on top and bottom.
    /// </summary>
    public class BookshelfBlock : Block
    {
        private Rect _top;
        private Rect _side;
        private Rect _bottom;

        public BookshelfBlock(byte id)
            : base(id, BlockMaterial.Wood)
        {
        }

        public override Rect GetFace(CubeFace face, CardinalDirections dir = CardinalDirections.North, byte metaData = 0)
        {
            // Direction and metadata are ignored, so the look never turns with placement.
            return face == CubeFace.Top ? _top : face == CubeFace.Bottom ? _bottom : _side;
        }

        public override void RegisterTexture(IAtlasResources atlasResources)
        {
            _top = atlasResources.GetTextureRect("wood");
            _side = atlasResources.GetTextureRect("bookshelf");
            _bottom = atlasResources.GetTextureRect("wood");
        }
    }
}
