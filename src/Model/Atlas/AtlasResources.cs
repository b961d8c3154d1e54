/*
 * Holds the game's texture atlases and looks up where each named sprite lies in its texture. The
 * constructor reads the block atlas XML into a table that maps sprite names to UV rects, creates
 * six atlases through the factory, and loads two block textures as texture packs. SetTexturePack
 * swaps the texture on the block and NGUI materials. Skin packs are loaded later by LoadAtlases,
 * which must run before GetSkinTextureRect because the skin table is only created there.
 * ParseTextureData reads each sprite's pixel box and turns it into a rect: a UV rect for block
 * atlases and a position-only form for skins.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using Planet.Enums;
using Planet.Model.Map.Block;
using Planet.Model.Options;
using Planet.Tools;
using Uniject.Impl;
using UnityEngine;

namespace Planet.Model.Atlas
{
    public class AtlasResources : IAtlasResources
    {
        /// <summary>
        /// Pixel size used when the XML has no TextureAtlas element. Skin positions are always
        /// divided by this value, whatever size the XML declares.
        /// </summary>
        private const int DefaultTextureSize = 512;

        private readonly IAtlas _cloudsAtlas;

        private readonly IAtlas _handAtlas;

        private readonly IAtlas _nguiAtlas;

        private readonly IAtlas _opaqueAtlas;

        /// <summary>
        /// Filled only in the constructor with two packs, so SetTexturePack with any other enum
        /// value throws KeyNotFoundException.
        /// </summary>
        private readonly Dictionary<TexturePack, Texture2D> _texturePacks = new Dictionary<TexturePack, Texture2D>();

        /// <summary>
        /// Keyed by the path strings passed to LoadAtlases; loading the same path again overwrites
        /// its entry.
        /// </summary>
        private readonly Dictionary<string, Texture2D> _skinTexture = new Dictionary<string, Texture2D>();

        /// <summary>
        /// Maps a sprite name (the text before its first dot) to a UV rect in the block atlas. It
        /// is parsed once, so every texture pack is read with this one layout.
        /// </summary>
        private readonly Dictionary<string, Rect> _textures;

        private readonly IAtlas _translucentAtlas;

        private readonly IAtlas _transparentAtlas;

        /// <summary>
        /// For each skin pack, maps sprite names to rects. It stays null until LoadAtlases runs and
        /// is replaced completely on each call.
        /// </summary>
        private Dictionary<string, Dictionary<string, Rect>> _skinAtlases;

        public AtlasResources(IAtlasFactory atlasFactory, [Resource("Materials/Opaque")] Material opaqueMaterial,
            [Resource("Materials/Transparent")] Material transparentMaterial, [Resource("Materials/Water")] Material translucentMaterial,
            [Resource("Materials/HandMaterial")] Material handMaterial, [Resource("Materials/Environment/Cloud")] Material cloudMaterial,
            [Resource("Materials/NGUI")] Material nguiMaterial)
        {
            _textures = ParseTextureData("Atlases/Blocks/blocks", AtlasType.Opaque);
            _handAtlas = atlasFactory.CreateAtlas(AtlasType.Hand, handMaterial);
            _cloudsAtlas = atlasFactory.CreateAtlas(AtlasType.Clouds, cloudMaterial);
            _opaqueAtlas = atlasFactory.CreateAtlas(AtlasType.Opaque, opaqueMaterial);
            _transparentAtlas = atlasFactory.CreateAtlas(AtlasType.Transparent, transparentMaterial);
            _translucentAtlas = atlasFactory.CreateAtlas(AtlasType.Translucent, translucentMaterial);
            _nguiAtlas = atlasFactory.CreateAtlas(AtlasType.NGUI, nguiMaterial);
            _texturePacks.Add(TexturePack.Default, Resources.Load<Texture2D>("Atlases/Blocks/blocks"));
            _texturePacks.Add(TexturePack.Pack1, Resources.Load<Texture2D>("Atlases/Blocks/blocks2"));
        }

        public void SetTexturePack(TexturePack texturePack)
        {
            // The same texture goes onto four materials, while the hand and cloud materials keep
            // the textures they already have.
            _opaqueAtlas.Material.mainTexture = _texturePacks[texturePack];
            _translucentAtlas.Material.mainTexture = _texturePacks[texturePack];
            _transparentAtlas.Material.mainTexture = _texturePacks[texturePack];
            _nguiAtlas.Material.mainTexture = _texturePacks[texturePack];
        }

        public IAtlas HandAtlas
        {
            get { return _handAtlas; }
        }

        public IAtlas CloudsAtlas
        {
            get { return _cloudsAtlas; }
        }

        public IAtlas TransparentAtlas
        {
            get { return _transparentAtlas; }
        }

        public IAtlas TranslucentAtlas
        {
            get { return _translucentAtlas; }
        }

        public IAtlas OpaqueAtlas
        {
            get { return _opaqueAtlas; }
        }

        public IAtlas NGUIAtlas
        {
            get { return _nguiAtlas; }
        }

        /// <summary>
        /// Items are drawn through the same transparent atlas object, not a separate one.
        /// </summary>
        public IAtlas ItemAtlas
        {
            get { return _transparentAtlas; }
        }

        /// <summary>
        /// Translucent takes priority, so a block flagged as both translucent and transparent gets
        /// the translucent atlas.
        /// </summary>
        public IAtlas GetAtlas(Block block)
        {
            return block.IsTranslucent ? TranslucentAtlas :
                block.IsTransparentTexture ? TransparentAtlas : OpaqueAtlas;
        }

        public Rect GetTextureRect(string name)
        {
            // An unknown name returns a zero-sized rect at the origin instead of throwing.
            return _textures.ContainsKey(name) ? _textures[name] : new Rect();
        }

        /// <summary>
        /// Sprites are stored under names like "Sprites/hat", so the caller passes only "hat". An
        /// unknown atlas silently gives (0,0). An unknown sprite is logged and also gives (0,0).
        /// </summary>
        public Vector2 GetSkinTextureRect(string name, string atlasName)
        {
            var rect = new Rect();

            if (_skinAtlases.ContainsKey(atlasName))
            {
                var textures = _skinAtlases[atlasName];
                name = string.Format("Sprites/{0}", name);

                if (textures.ContainsKey(name))
                {
                    rect = textures[name];
                }
                else
                {
                    Tools.Logger.LogError(Logger.LogComponents.Store,
                                          string.Format("Texture with name: {0} not found in atlas {1}!", name, atlasName));
                }
            }

            // Only the rect's origin is returned: for skins, the fractional x and the flipped y
            // computed in ParseTextureData.
            return new Vector2(rect.x, rect.y);
        }

        public void LoadAtlases(List<string> atlasList)
        {
            // Drops all skin rects loaded earlier, but _skinTexture is not cleared, so textures
            // from earlier calls can still be reached by name.
            _skinAtlases = new Dictionary<string, Dictionary<string, Rect>>();

            foreach (var atlasPath in atlasList)
            {
                // The same path names both the XML TextAsset and the Texture2D it describes.
                var atlasTextures = ParseTextureData(
                    string.Format("Atlases/Skins/{0}/SkinPack", atlasPath), AtlasType.Skins);
                _skinTexture[atlasPath] = Resources.Load<Texture2D>(string.Format("Atlases/Skins/{0}/SkinPack", atlasPath));
                _skinAtlases.Add(atlasPath, atlasTextures);
            }
        }

        public Texture2D GetSkinTextureByName(string name)
        {
            if (!_skinTexture.ContainsKey(name))
            {
                Tools.Logger.LogError(Logger.LogComponents.Store,
                                      string.Format("Texture with name \"{0}\" is missing!", name));
                // A missing name falls back to the first loaded texture. If nothing has been
                // loaded yet, First throws InvalidOperationException.
                return _skinTexture.First().Value;
            }

            return _skinTexture[name];
        }

        /// <summary>
        /// Reads the TextAsset as XML, element by element. A TextureAtlas element sets the pixel
        /// size, and each sprite element with an "n" attribute adds one entry. A missing asset
        /// returns an empty table, and a repeated sprite name makes Add throw ArgumentException.
        /// </summary>
        private Dictionary<string, Rect> ParseTextureData(string path, AtlasType type = AtlasType.Opaque)
        {
            var textures = new Dictionary<string, Rect>();
            var textAsset = Resources.Load<TextAsset>(path);
            if (textAsset == null)
            {
                Logger.Log(Logger.LogComponents.IO, string.Format("There is no file with path: {0}", path));
                return textures;
            }

            var stream = new MemoryStream(Encoding.UTF8.GetBytes(textAsset.text));

            var reader = XmlReader.Create(stream);

            var textureAtlasWidth = DefaultTextureSize;
            var textureAtlasHeight = DefaultTextureSize;
            var offsetWidth = 0.0f;
            var offsetHeight = 0.0f;

            while (reader.Read())
            {
                if (reader.IsStartElement("TextureAtlas"))
                {
                    textureAtlasWidth = int.Parse(reader.GetAttribute("width"));
                    textureAtlasHeight = int.Parse(reader.GetAttribute("height"));
                    // Insets each rect by 0.025 texel on every side; for a 512-wide atlas that is
                    // about 0.0000488 in UV units. This keeps edge sampling inside the sprite.
                    offsetWidth = 0.025f/textureAtlasWidth;
                    offsetHeight = 0.025f/textureAtlasHeight;
                }

                // A TextureAtlas element is not itself a sprite, so the loop moves on once the
                // size is read.
                if (!reader.IsStartElement("sprite")) continue;

                var name = reader.GetAttribute("n");
                if (name == null) continue;
                // Keeps only the text before the first dot, so "stone.png" becomes "stone".
                name = name.Split('.')[0];
                float left = int.Parse(reader.GetAttribute("x"));
                float top = int.Parse(reader.GetAttribute("y"));

                float width = int.Parse(reader.GetAttribute("w"));
                float height = int.Parse(reader.GetAttribute("h"));

                Rect rect;
                switch (type)
                {
                    case AtlasType.Opaque:
                    case AtlasType.Transparent:
                    case AtlasType.Translucent:
                        rect = new Rect();
                        {
                            rect.xMin = left/textureAtlasWidth + offsetWidth;
                            rect.xMax = (left + width)/textureAtlasWidth - offsetWidth;
                            // Y is flipped because the XML counts y down from the top, while UV
                            // counts it up. In a 512 atlas, a sprite with x=64 w=32 y=0 h=32 spans
                            // x 0.125..0.1875 and y 0.9375..1, each narrowed by the inset.
                            rect.yMin = 1 - (top + height)/textureAtlasHeight + offsetHeight;
                            rect.yMax = 1 - top/textureAtlasHeight - offsetHeight;
                        }
                        break;
                    case AtlasType.Skins:
                        // Skins ignore the declared atlas size and always divide by 512. With
                        // left=600, x becomes 600/512 minus its floor, which is 0.171875; top=128
                        // gives y 0.75. The rect's width and height fields hold the atlas pixel
                        // size, not the sprite size.
                        var textureAtlasSize = new Vector2(DefaultTextureSize, DefaultTextureSize);
                        rect = new Rect(left/textureAtlasSize.x - Mathf.Floor(left/textureAtlasSize.x),
                                        1 - top/textureAtlasSize.y, textureAtlasWidth, textureAtlasHeight);
                        break;
                    default:
                        // Hand, clouds, NGUI and any other kinds reach this line and throw.
                        throw new ArgumentOutOfRangeException("type");
                }
                textures.Add(name, rect);
            }

            reader.Close();

            return textures;
        }
    }
}
