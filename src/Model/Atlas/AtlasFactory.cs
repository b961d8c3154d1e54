/*
 * Builds an Atlas for a given atlas kind and material, behind the IAtlasFactory interface.
 */
using Planet.Enums;
using UnityEngine;

namespace Planet.Model.Atlas
{
    public class AtlasFactory : IAtlasFactory
    {
        public IAtlas CreateAtlas(AtlasType atlasType, Material material)
        {
            return new Atlas(atlasType, material);
        }
    }
}
