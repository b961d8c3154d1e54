using System;
using Planet.Model.Map.Block.Material;

namespace Planet.Model.Map.Item.Data
{
    /// <summary>
    /// A tool of some material: one to a stack, worn down from the material's durability, and
    /// digging the materials it is made for as much faster as the material allows.
    /// </summary>
    public abstract class ItemTool : Item
    {
        private readonly BlockMaterial[] _effectiveOn;

        protected ItemTool(int id, ToolMaterial material, params BlockMaterial[] effectiveOn)
            : base(id)
        {
            Material = material;
            _effectiveOn = effectiveOn;
            MaxStackSize = 1;
            MaxDurability = material.MaxDurability;
        }

        public ToolMaterial Material { get; private set; }

        public override float GetStrengthVsBlock(Block.Block block)
        {
            return IsEffectiveOn(block) ? Material.EfficiencyOnProperMaterial : 1f;
        }

        public override bool CanHarvestBlock(Block.Block block)
        {
            return IsEffectiveOn(block);
        }

        private bool IsEffectiveOn(Block.Block block)
        {
            return Array.IndexOf(_effectiveOn, block.Material) >= 0;
        }
    }
}
