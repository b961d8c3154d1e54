/*
 * Ground block whose top face shows dry or wet farmland depending on its metadata, with plain dirt
 * on every other face; RegisterTexture loads all three textures.
 */
using Planet.Enums;
using Planet.Model.Atlas;
using Planet.Model.Map.Block.Material;
using Planet.Service.Map;
using Planet.Tools.Map;

using UnityEngine;

using Rect = UnityEngine.Rect;

namespace Planet.Model.Map.Block.Data
{
    public class FarmlandBlock : Block
    {

        public FarmlandBlock(byte id) 
            : base(id, BlockMaterial.Ground)
        {
        }

        private Rect _farmlandDry, _farmlandWet, _dirt;

        public override Rect GetFace(CubeFace face, CardinalDirections dir = CardinalDirections.North,
            byte metaData = 0x00)
        {
            // Metadata above 1 picks the wet top, so 0 and 1 stay dry. Example: metaData 2 on Top
            // returns _farmlandWet.
            return face == CubeFace.Top && metaData > 1 ? _farmlandWet : (face == CubeFace.Top ? _farmlandDry : _dirt);
        }

        public override void RegisterTexture(IAtlasResources atlasResources)
        {
            _farmlandDry = atlasResources.GetTextureRect("farmland_dry");
            _farmlandWet = atlasResources.GetTextureRect("farmland_wet");
            _dirt = atlasResources.GetTextureRect("dirt");
        }
    }
}
