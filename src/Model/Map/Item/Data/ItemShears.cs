using Planet.Model.Map.Block.Material;

namespace Planet.Model.Map.Item.Data
{
    /// <summary>
    /// Cuts leaves quickly and wool faster than a hand; one to a stack, 238 uses.
    /// </summary>
    public class ItemShears : Item
    {
        public ItemShears(int id)
            : base(id)
        {
            MaxStackSize = 1;
            MaxDurability = 238;
        }

        public override float GetStrengthVsBlock(Block.Block block)
        {
            return block.Material == BlockMaterial.Leaves ? 15f : block.Material == BlockMaterial.Cloth ? 5f : 1f;
        }

        public override bool CanHarvestBlock(Block.Block block)
        {
            return block.Material == BlockMaterial.Leaves;
        }
    }
}
