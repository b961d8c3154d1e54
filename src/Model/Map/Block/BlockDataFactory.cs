/*
 * Creates BlockData whose Data byte carries flags taken from the block set. The solid flag is set
 * when the block is not transparent, the transparent-texture flag when its texture has holes, and
 * the visible flag for any non-zero id with a block. The flags are ORed into the caller's data, so
 * callers should pass only metadata in the low five bits. Id 0 gets no flags.
 */
namespace Planet.Model.Map.Block
{
    public class BlockDataFactory : IBlockDataFactory
    {
        /// <summary>
        /// Shared stub value with light 1/1, built without flags, so it reads as transparent and
        /// not visible.
        /// </summary>
        public static readonly BlockData StubBlockData = new BlockData((byte)BlockType.Stub, 0, 1, 1);

        /// <summary>
        /// The flags take the top three bits of Data, above the five metadata bits that
        /// BlockData.Metadata reads.
        /// </summary>
        public const byte SolidBlockMask = 0x80;
        public const byte VisibleBlockMask = 0x40;
        public const byte TransparentTextureMask = 0x20;

        private readonly IBlockSet _blockSet;

        public BlockDataFactory(IBlockSet blockSet)
        {
            _blockSet = blockSet;
        }

        public BlockData CreateBlockData(byte blockId, byte data = 0, byte skyLight = 1, byte blockLight = 1)
        {
            if (blockId != 0)
            {
                var block = _blockSet[blockId];
                // An id with no block in the set keeps the caller's data unchanged, so it reads as
                // not visible and transparent.
                if (block != null)
                {
                    if (!block.IsTransparent)
                    {
                        data |= SolidBlockMask;
                    }

                    if (block.IsTransparentTexture)
                    {
                        data |= TransparentTextureMask;
                    }
                    data |= VisibleBlockMask;
                }
            }

            return new BlockData(blockId, data, skyLight, blockLight);
        }
        
        public BlockData CreateBlockData(Block block, byte data = 0)
        {
            var id = block != null ? block.Id : (byte)0;
            // The flags come from the block set's entry for this id, not from the passed block
            // object.
            if (id != 0)
            {
                if (!_blockSet[id].IsTransparent)
                {
                    data |= SolidBlockMask;
                }

                if (_blockSet[id].IsTransparentTexture)
                {
                    data |= TransparentTextureMask;
                }
                data |= VisibleBlockMask;
            }

            return new BlockData(block, data);
        }

        public BlockData CreateBlockData(Block block, byte data, byte light)
        {
            var id = block != null ? block.Id : (byte)0;
            if (id != 0)
            {
                if (!_blockSet[id].IsTransparent)
                {
                    data |= SolidBlockMask;
                }

                if (_blockSet[id].IsTransparentTexture)
                {
                    data |= TransparentTextureMask;
                }
                data |= VisibleBlockMask;
            }

            // Passes the light byte through unchanged, while the other block overload fixes light
            // at 0x11.
            return new BlockData(block, data, light);
        }
    }
}
