/*
 * Backs blocks whose sub-types share one id and differ by metadata. Four parallel arrays, indexed
 * by sub-type, hold the name key, texture name, localised name and texture rect. Names stay null
 * and rects stay default until UpdateLocalization and RegisterTexture fill them, and every getter
 * passes metadata through Index first.
 */
using Planet.Enums;
using Planet.Model.Atlas;
using Planet.Model.Map.Block.Material;
using UnityEngine;

namespace Planet.Model.Map.Block.Data
{
    /// <summary>
    /// Cube with sub-types chosen by metadata, each with its own name key and texture; metadata
    /// past the last sub-type shows the first.
    /// </summary>
    public abstract class VariantBlock : Block
    {
        private readonly string[] _keys;
        /// <summary>
        /// This must have at least as many entries as the keys, because RegisterTexture walks the
        /// rect array, which is sized by the keys, and reads this array at each index.
        /// </summary>
        private readonly string[] _textureNames;
        private readonly string[] _names;
        private readonly Rect[] _textures;

        protected VariantBlock(byte id, BlockMaterial material, string[] keys, string[] textureNames)
            : base(id, material)
        {
            _keys = keys;
            _textureNames = textureNames;
            _names = new string[keys.Length];
            _textures = new Rect[keys.Length];
        }

        public override int SubBlocksCount
        {
            get { return _keys.Length; }
        }

        private int Index(byte metaData)
        {
            // Out-of-range metadata falls back to sub-type 0. With four keys, metadata 2 gives 2,
            // but 4 or 200 gives 0.
            return metaData < _keys.Length ? metaData : 0;
        }

        public override string GetName(byte metaData = 0)
        {
            return _names[Index(metaData)];
        }

        public override string GetDisplayName(byte metaData = 0)
        {
            return GetName(metaData);
        }

        public override Rect GetFace(CubeFace face, CardinalDirections dir = CardinalDirections.North, byte metaData = 0)
        {
            // One rect serves all six faces, since face and direction are ignored.
            return _textures[Index(metaData)];
        }

        public override void RegisterTexture(IAtlasResources atlasResources)
        {
            for (var i = 0; i < _textures.Length; i++)
                _textures[i] = atlasResources.GetTextureRect(_textureNames[i]);
        }

        public override void UpdateLocalization()
        {
            for (var i = 0; i < _names.Length; i++)
                _names[i] = LangResources.Get(_keys[i], "Blocks");
        }
    }
}
