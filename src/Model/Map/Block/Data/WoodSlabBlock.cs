/*
 * Wooden slab that keeps the stone slab's single or double shape and behaviour but uses the wood
 * material, with one texture for top and sides.
 */
using Planet.Model.Atlas;
using Planet.Model.Map.Block.Material;

namespace Planet.Model.Map.Block.Data
{
    /// <summary>
    /// Wooden slab: the planks texture on every face.
    /// </summary>
    public class WoodSlabBlock : StoneSlabBlock
    {
        public WoodSlabBlock(byte id, bool isDouble)
            : base(id, isDouble, BlockMaterial.Wood)
        {
        }

        public override void RegisterTexture(IAtlasResources atlasResources)
        {
            // Both faces take the rect registered under TextureName, so top and sides look the
            // same.
            TopTexture = SideTexture = atlasResources.GetTextureRect(TextureName);
        }
    }
}
