/*
 * Holds durability, mining efficiency and entity damage for tool materials, with five fixed
 * presets and an all-zero Custom entry.
 */
namespace Planet.Model.Map.Item
{
    public class ToolMaterial
    {
        public static readonly ToolMaterial Wood = new ToolMaterial(59, 2f, 0, 15);
        public static readonly ToolMaterial Stone = new ToolMaterial(131, 4f, 1, 5);
        public static readonly ToolMaterial Iron = new ToolMaterial(250, 6f, 2, 14);
        public static readonly ToolMaterial Emerald = new ToolMaterial(1561, 8f, 3, 10);
        public static readonly ToolMaterial Gold = new ToolMaterial(32, 12f, 0, 22);
        public static readonly ToolMaterial Custom = new ToolMaterial(0, 0, 0, 0);
        /// <summary>
        /// Custom is left out, so loops over this array see only the five preset materials.
        /// </summary>
        public static readonly ToolMaterial[] AllToolMaterials = new[] {Wood, Stone, Iron, Emerald, Gold};

        /// <summary>
        /// Values are fixed here; the properties have private setters and nothing else in the class
        /// sets them.
        /// </summary>
        public ToolMaterial(short maxDurability, float efficiencyOnProperMaterial, int damageVsEntity, int enchantability)
        {
            EfficiencyOnProperMaterial = efficiencyOnProperMaterial;
            MaxDurability = maxDurability;
            DamageVsEntity = damageVsEntity;
        }

        public short MaxDurability { get; private set; }

        public float EfficiencyOnProperMaterial { get; private set; }
        
        public int DamageVsEntity { get; private set; }
    }
}
