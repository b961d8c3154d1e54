using Planet.Enums;

namespace Planet.Model.Map.Item.Data
{
    /// <summary>
    /// Durability and protection per armour material, like ToolMaterial for tools. A piece's
    /// durability is its slot's base times the material's factor.
    /// </summary>
    public class ArmorMaterial
    {
        /// <summary>
        /// Base durability per slot, indexed by ArmorType.
        /// </summary>
        private static readonly int[] BaseDurability = {11, 16, 15, 13};

        public static readonly ArmorMaterial Leather = new ArmorMaterial(5, new[] {1, 3, 2, 1});
        public static readonly ArmorMaterial Gold = new ArmorMaterial(7, new[] {2, 5, 3, 1});
        public static readonly ArmorMaterial Iron = new ArmorMaterial(15, new[] {2, 6, 5, 2});
        public static readonly ArmorMaterial Diamond = new ArmorMaterial(33, new[] {3, 8, 6, 3});

        private readonly int _durabilityFactor;
        private readonly int[] _damageReduction;

        private ArmorMaterial(int durabilityFactor, int[] damageReduction)
        {
            _durabilityFactor = durabilityFactor;
            _damageReduction = damageReduction;
        }

        public int GetDurability(ArmorType armorType)
        {
            return BaseDurability[(int)armorType] * _durabilityFactor;
        }

        public int GetDamageReduction(ArmorType armorType)
        {
            return _damageReduction[(int)armorType];
        }
    }
}
