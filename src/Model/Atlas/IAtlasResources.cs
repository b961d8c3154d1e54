/*
 * Atlas registry: fixed atlases by role, the atlas for a given Block, texture rects by name, and
 * skin textures and rects by name and atlas name. It also switches texture packs and loads atlases
 * from a list of names.
 */
using Planet.Model.Map.Block;
using Planet.Model.Options;
using System.Collections.Generic;
using UnityEngine;

namespace Planet.Model.Atlas {
    public interface IAtlasResources {

        IAtlas TransparentAtlas { get; }
        IAtlas TranslucentAtlas { get; }
        IAtlas OpaqueAtlas { get; }
        IAtlas ItemAtlas { get; }
        IAtlas CloudsAtlas { get; }
        IAtlas HandAtlas { get; }
        IAtlas GetAtlas(Block block);
        IAtlas NGUIAtlas { get; }

        Rect GetTextureRect(string name);
        Vector2 GetSkinTextureRect(string name, string atlasName);

        void SetTexturePack(TexturePack texturePack);
        void LoadAtlases(List<string> atlasList);
        Texture2D GetSkinTextureByName(string name);
    }
}
