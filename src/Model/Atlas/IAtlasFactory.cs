/*
 * Creates an IAtlas of the given AtlasType for a Material.
 */
using Planet.Enums;
using UnityEngine;

namespace Planet.Model.Atlas {
    public interface IAtlasFactory {
        IAtlas CreateAtlas(AtlasType atlasType, Material material);
    }
}
