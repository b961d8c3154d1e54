/*
 * Texture atlas with a settable Material, width, height and alpha flag, a read-only AtlasType, and
 * per-axis tile sizes.
 */
using Planet.Enums;
using UnityEngine;

namespace Planet.Model.Atlas {
    public interface IAtlas {
        Material Material { get; set; }

        int Width { get; set; }
        int Height { get; set; }
        bool Alpha { get; set; }

        AtlasType Type { get; }

        float GetTileSizeX();
        float GetTileSizeY();
    }
}
