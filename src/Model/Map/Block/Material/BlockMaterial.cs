namespace Planet.Model.Map.Block.Material
{
    /// <summary>
    /// What a block is made of: its transparency, whether it is a liquid, whether placing a block
    /// may replace it, and whether breaking it needs a tool. Instances are shared and compared by
    /// reference.
    /// </summary>
    public class BlockMaterial
    {
        public static readonly BlockMaterial Air = new BlockMaterial(true, false, true, false);
        /// <summary>
        /// Material of the stub block that stands for cells whose chunk is not loaded.
        /// </summary>
        public static readonly BlockMaterial Unused = new BlockMaterial(false, false, false, false);
        public static readonly BlockMaterial Rock = new BlockMaterial(false, false, false, true);
        public static readonly BlockMaterial Ground = new BlockMaterial(false, false, false, false);
        /// <summary>
        /// Tall grass: see-through and replaced by any block put into its cell.
        /// </summary>
        public static readonly BlockMaterial Grass = new BlockMaterial(true, false, true, false);
        public static readonly BlockMaterial Wood = new BlockMaterial(false, false, false, false);
        public static readonly BlockMaterial Iron = new BlockMaterial(false, false, false, true);
        /// <summary>
        /// Opaque for light; the leaves blocks mark their texture as see-through themselves.
        /// </summary>
        public static readonly BlockMaterial Leaves = new BlockMaterial(false, false, false, false);
        public static readonly BlockMaterial Plants = new BlockMaterial(true, false, false, false);
        public static readonly BlockMaterial Sand = new BlockMaterial(false, false, false, false);
        /// <summary>
        /// Snow layer: see-through and replaceable.
        /// </summary>
        public static readonly BlockMaterial Snow = new BlockMaterial(true, false, true, false);
        public static readonly BlockMaterial Water = new BlockMaterial(true, true, true, false);
        public static readonly BlockMaterial Lava = new BlockMaterial(true, true, true, false);
        public static readonly BlockMaterial Ladder = new BlockMaterial(true, false, false, false);
        public static readonly BlockMaterial Fence = new BlockMaterial(true, false, false, false);
        public static readonly BlockMaterial Pumpkin = new BlockMaterial(false, false, false, false);
        public static readonly BlockMaterial Glass = new BlockMaterial(true, false, false, false);
        public static readonly BlockMaterial Cloth = new BlockMaterial(false, false, false, false);
        public static readonly BlockMaterial Ice = new BlockMaterial(true, false, false, false);
        public static readonly BlockMaterial Cactus = new BlockMaterial(true, false, false, false);
        public static readonly BlockMaterial Clay = new BlockMaterial(false, false, false, false);
        public static readonly BlockMaterial Tnt = new BlockMaterial(false, false, false, false);
        /// <summary>
        /// Torches: small, see-through, lit.
        /// </summary>
        public static readonly BlockMaterial Circuits = new BlockMaterial(true, false, false, false);
        public static readonly BlockMaterial Vine = new BlockMaterial(true, false, true, false);

        private BlockMaterial(bool isTransparent, bool isLiquid, bool replaceable, bool requiresTool)
        {
            IsTransparent = isTransparent;
            IsLiquid = isLiquid;
            Replaceable = replaceable;
            RequiresTool = requiresTool;
        }

        /// <summary>
        /// Lets sky light through and shows what lies behind it.
        /// </summary>
        public bool IsTransparent { get; private set; }

        public bool IsLiquid { get; private set; }

        /// <summary>
        /// A block being placed may take the cell this material occupies.
        /// </summary>
        public bool Replaceable { get; private set; }

        /// <summary>
        /// Breaking it drops nothing without the right tool.
        /// </summary>
        public bool RequiresTool { get; private set; }
    }
}
