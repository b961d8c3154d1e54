/*
 * A wool cube with 16 colour sub-types. The name keys and the texture names are given in the same
 * order, so metadata n picks the nth entry of each.
 */
using Planet.Enums;
using Planet.Model.Map.Block.Material;

namespace Planet.Model.Map.Block.Data
{
    /// <summary>
    /// Wool in 16 colours, metadata 0 (white) to 15 (black).
    /// </summary>
    public class WoolBlock : VariantBlock
    {
        /// <summary>
        /// This order ties metadata to colour. Each entry becomes a texture name, so index 3 gives
        /// "wool_colored_light_blue", and metadata above 15 shows white.
        /// </summary>
        private static readonly string[] Colours =
        {
            "white", "orange", "magenta", "light_blue", "yellow", "lime", "pink", "gray",
            "silver", "cyan", "purple", "blue", "brown", "green", "red", "black"
        };

        public WoolBlock(byte id)
            : base(id, BlockMaterial.Cloth,
                new[]
                {
                    LangResources.Blocks.Wool, LangResources.Blocks.WoolOrange, LangResources.Blocks.WoolMagenta,
                    LangResources.Blocks.WoolLightBlue, LangResources.Blocks.WoolYellow, LangResources.Blocks.WoolLime,
                    LangResources.Blocks.WoolPink, LangResources.Blocks.WoolGrey, LangResources.Blocks.WoolLightGrey,
                    LangResources.Blocks.WoolCyan, LangResources.Blocks.WoolPurple, LangResources.Blocks.WoolBlue,
                    LangResources.Blocks.WoolBrown, LangResources.Blocks.WoolGreen, LangResources.Blocks.WoolRed,
                    LangResources.Blocks.WoolBlack
                },
                System.Array.ConvertAll(Colours, colour => "wool_colored_" + colour))
        {
        }
    }
}
