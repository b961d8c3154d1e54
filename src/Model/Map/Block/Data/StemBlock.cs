using Planet.Model.Atlas;
using UnityEngine;

namespace Planet.Model.Map.Block.Data
{
    /// <summary>
    /// Pumpkin or melon stem: a thin crop whose height grows with its stage; one texture.
    /// </summary>
    public class StemBlock : CropsBlock
    {
        private static readonly Vector3[] GrowthSizes = Stages(8, 0.25f);

        public StemBlock(byte id)
            : base(id)
        {
        }

        protected override Vector3[] Size
        {
            get { return GrowthSizes; }
        }

        public override void RegisterTexture(IAtlasResources atlasResources)
        {
            var texture = atlasResources.GetTextureRect(TextureName);
            for (var i = 0; i < Textures.Length; i++)
                Textures[i] = texture;
        }
    }
}
