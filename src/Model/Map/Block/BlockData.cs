/*
 * Packs a block's id, a flag-and-metadata byte and two 4-bit light levels into a small value type.
 * The Data byte holds three flag bits set by BlockDataFactory (solid, visible, transparent
 * texture) above 5 bits of metadata. The Light byte holds block light in its high nibble and sky
 * light in its low nibble. Category checks such as IsFluid and IsObstacle compare only the id
 * against BlockType values.
 */
namespace Planet.Model.Map.Block
{
    public struct BlockData
    {
        public BlockData(byte id) : this()
        {
            Id = id;
        }

        /// <summary>
        /// Both light values are expected in 0 to 15. This constructor does not mask them, unlike
        /// the BlockLight and SkyLight setters. For example, blockLight 1 and skyLight 1 pack to
        /// 0x11.
        /// </summary>
        public BlockData(byte id, byte data = 0, byte skyLight = 1, byte blockLight = 1) : this()
        {
            Id = id;
            Data = data;
            Light = (byte)((blockLight << 4) | skyLight);
        }

        public BlockData(Block block, byte data = 0) : this()
        {
            // A null block is stored as id 0, the id for which the factory adds no flags.
            Id = block != null ? block.Id : (byte)0;
            Data = data;
            // 0x11 is sky light 1 and block light 1, the same packing the id-based constructor
            // gives by default.
            Light = 0x11;
        }

        public BlockData(Block block, byte data, byte light) : this()
        {
            Id = block != null ? block.Id : (byte)0;
            Data = data;
            Light = light;
        }

        public byte Data { get; set; }
        public byte Light { get; set; }
        public byte Id { get; private set; }
        
        public byte Metadata
        {
            // Keeps the low five bits, 0 to 31, below the three flag bits. For example, Data 0xC3
            // gives metadata 3.
            get { return (byte)(Data & 0x1f); }
        }
        
        public bool IsBlockVisible
        {
            get { return 0 != (Data & BlockDataFactory.VisibleBlockMask); }
        }
        
        public bool IsTransparent
        {
            // Transparent here means the solid flag is clear, so data built without the factory
            // reads as transparent and not visible.
            get { return 0 == (Data & BlockDataFactory.SolidBlockMask); }
        }

        public bool IsTransparentTexture
        {
            get { return 0 != (Data & BlockDataFactory.TransparentTextureMask); }
        }

        public bool IsPartlyTransparent
        {
            get
            {
                return Id == (byte)BlockType.TallGrass;
            }
        }

        public bool IsStub
        {
            get
            {
                return Id == (byte)BlockType.Stub;
            }
        }

        public byte BlockLight
        {
            get { return (byte)((Light >> 4));  }
            // Example: Light 0x11 with BlockLight set to 7 becomes 0x71. The sky nibble is kept
            // and the new value is masked to 4 bits.
            set { Light = (byte)((Light & 0x0f) | ((value & 0x0f) << 4));  }
        }

        public byte SkyLight
        {
            get { return (byte)(Light & 0x0f); }
            // Example: Light 0x71 with SkyLight set to 15 becomes 0x7F, and the block nibble is
            // kept.
            set { Light = (byte)((Light & 0xf0) | (value & 0x0f)); }
        }

        public bool IsEmpty
        {
            get { return Id == (byte)BlockType.Air; }
        }

        public bool IsLadder
        {
            get { return Id == (byte)BlockType.Ladder; }
        }

        public bool IsDoor
        {
            get { return Id == (byte)BlockType.WoodenDoor || Id == (byte)BlockType.IronDoor || Id == (byte)BlockType.FenceDoor 
                || Id == (byte)BlockType.BigReedDoor || Id == (byte)BlockType.BigWoodenDoor; }
        }

        public bool IsDestroyable
        {
            get
            {
                // Air, fluids and stubs count as not destroyable. Bedrock is not excluded here; it
                // is reported separately by IsIndestructible.
                return !(IsEmpty || IsFluid || IsStub);
            }
        }

        public bool IsIndestructible
        {
            get { return Id == (byte) BlockType.Bedrock; }
        }

        /// <summary>
        ///     Indicates if this block is fluid (for example water, lava, ...)
        /// </summary>
        public bool IsFluid
        {
            get { return Id == (byte)BlockType.LavaFlow || Id == (byte)BlockType.LavaStationary || Id == (byte)BlockType.FlowingWater || Id == (byte)BlockType.StationaryWater; }
        }

        /// <summary>
        ///     Indicates if this block is cross
        /// </summary>
        public bool IsCrossBlock
        {
            get
            {
                return Id == (byte)BlockType.Cactus || Id == (byte)BlockType.Torch ||
                       Id == (byte)BlockType.RedstoneTorchBurning || Id == (byte)BlockType.RedstoneTorchNotBurning
                       || Id == (byte)BlockType.ReedBlock || Id == (byte)BlockType.HugeBrownMushroom || Id == (byte)BlockType.HugeRedMushroom
                       || Id == (byte)BlockType.DeadBush || Id == (byte)BlockType.Potatoes || Id == (byte)BlockType.Sapling
                       || Id == (byte)BlockType.SugarCain || Id == (byte)BlockType.YellowFlower || Id == (byte)BlockType.RedFlower
                       || Id == (byte)BlockType.BrownMushroom || Id == (byte)BlockType.RedMushroom || Id == (byte)BlockType.TallGrass;
            }
        }

        public bool IsObstacle
        {
            get
            {
                // Block.AddCollisionBoxesToList keeps a box only when this check passes. So air,
                // fluids, cross blocks, ladders and pressure plates never add collision boxes.
                return !(IsEmpty || IsFluid || IsCrossBlock || IsLadder || Id == (byte)BlockType.PressurePlate);
            }
        }
    }
}
