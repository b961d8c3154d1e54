/*
 * Describes one texture atlas: its kind, the material that draws it, its size in tiles and an
 * alpha flag. It turns that tile count into the width and height of one tile in 0..1 texture
 * space.
 */
using Planet.Enums;
using UnityEngine;

namespace Planet.Model.Atlas
{
    public class Atlas : IAtlas
    {
        public Atlas(AtlasType type, Material material)
        {
            Type = type;
            Material = material;
        }

        /// <summary>
        /// Starts as a single 1 by 1 tile, so both tile sizes come out as 1 until Width or Height
        /// is changed.
        /// </summary>
        public Atlas()
        {
            Height = 1;
            Width = 1;
        }

        public AtlasType Type
        {
            get;
            private set;
        }

        public Material Material
        {
            get;
            set;
        }

        public int Width
        {
            get;
            set;
        }

        public int Height
        {
            get;
            set;
        }

        public bool Alpha
        {
            get;
            set;
        }

        /// <summary>
        /// With Width 8 this gives 0.125, the share of the texture that one tile column spans.
        /// </summary>
        public float GetTileSizeX()
        {
            return 1.0f / Width;
        }

        public float GetTileSizeY()
        {
            return 1.0f / Height;
        }
    }
}
