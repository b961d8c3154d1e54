using Planet.Enums;
using Planet.Model.Map.Block.Material;

namespace Planet.Model.Map.Block.Data
{
    /// <summary>
    /// Planks of the four woods, in the order of the logs: oak, spruce, birch, jungle.
    /// </summary>
    public class WoodenPlanksBlock : VariantBlock
    {
        public WoodenPlanksBlock(byte id)
            : base(id, BlockMaterial.Wood,
                new[] { LangResources.Blocks.WoodOakPlanks, LangResources.Blocks.WoodSprucePlanks, LangResources.Blocks.WoodBirchPlanks, LangResources.Blocks.WoodJunglePlanks },
                new[] { "wood", "wood_spruce", "wood_birch", "wood_jungle" })
        {
        }
    }
}
