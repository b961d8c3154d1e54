using Planet.Enums;

namespace Planet.Model.Map.Item.Data
{
    /// <summary>
    /// A piece of armour for one slot; one to a stack, worn down from the durability its material
    /// gives that slot.
    /// </summary>
    public class ItemArmor : Item
    {
        public ItemArmor(int id, ArmorType armorType, ArmorMaterial material)
            : base(id)
        {
            ArmorType = armorType;
            Material = material;
            DamageReduceAmount = material.GetDamageReduction(armorType);
            MaxStackSize = 1;
            MaxDurability = material.GetDurability(armorType);
        }

        public ArmorType ArmorType { get; private set; }

        public ArmorMaterial Material { get; private set; }

        /// <summary>
        /// Armour points the piece gives while worn.
        /// </summary>
        public int DamageReduceAmount { get; private set; }
    }
}
