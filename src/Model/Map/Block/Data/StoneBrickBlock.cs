/*
 * Stone brick block with four variants. The name list and the texture-name list are passed to
 * VariantBlock in matching order, so index i of one belongs with index i of the other.
 */
using Planet.Enums;
using Planet.Model.Map.Block.Material;

namespace Planet.Model.Map.Block.Data
{
    /// <summary>
    /// Stone bricks: plain, mossy, cracked, chiseled.
    /// </summary>
    public class StoneBrickBlock : VariantBlock
    {
        public StoneBrickBlock(byte id)
            : base(id, BlockMaterial.Rock,
                new[] { LangResources.Blocks.StoneBrick, LangResources.Blocks.MossyStoneBrick, LangResources.Blocks.CrackedStoneBrick, LangResources.Blocks.ChiseledStoneBrick },
                new[] { "stone_brick", "mossystone_brick", "crackedstone_brick", "chiseledstone_brick" })
        {
        }
    }
}
