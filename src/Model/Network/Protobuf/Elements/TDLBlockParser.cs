/*
 * Packs and unpacks block values held in ints. A TDL word keeps type, data and light in fixed bit
 * ranges, and a position index is built from local x, y and z. PackTDL and PackPos are undone by
 * the Extract methods within the ranges noted below.
 */
using Planet.Tools.Map;

namespace Planet.Model.Network.Protobuf.Elements
{
    internal class TDLBlockParser
    {
        private const int BlockLightOffset = 24;
        private const int BlockDataOffset = 16;

        public static byte ExtractType(int blockTdl)
        {
            return (byte)(blockTdl & 0xFFFF);
        }

        public static byte ExtractLight(int blockTdl)
        {
            return (byte)((blockTdl >> BlockLightOffset) & 0xFF);
        }

        public static byte ExtractData(int blockTdl)
        {
            return (byte)((blockTdl >> BlockDataOffset) & 0xFF);
        }

        /// <summary>
        /// Reverses PackPos, assuming y is 0-255 and z is 0-15. For example, 8970 gives x =
        /// 8970/4096 = 2, remainder 778, then y = 778%256 = 10 and z = 778/256 = 3.
        /// </summary>
        public static Vector3i ExtractPosition(int blockId)
        {
            int x = blockId/(256*16);
            int y = (blockId%(256*16))%256;
            int z = (blockId%(256*16))/256;
            return new Vector3i(x, y, z);
        }

        /// <summary>
        /// Example: type 5, data 2, light 0 gives 5 | 2&lt;&lt;16 = 131077. A light of 128 or more
        /// sets the sign bit and makes the int negative, but the mask in ExtractLight still
        /// recovers it.
        /// </summary>
        public static int PackTDL(byte blockType, byte blockData, byte blockLight = 0)
        {
            // 24-31 (8 bits) light level
            // 16-23 (8 bits) block data
            //  0-15 (16 bits) block type
            return (blockType & 0xFFFF) | blockData << BlockDataOffset | blockLight << BlockLightOffset;
        }

        /// <summary>
        /// Y takes the lowest 256 values, Z steps by 256 and X by 4096, so indexes stay distinct
        /// only while y &lt; 256 and z &lt; 16.
        /// </summary>
        public static int PackPos(Vector3i localBlockPosition)
        {
            return localBlockPosition.Y + (localBlockPosition.Z * 256) + (localBlockPosition.X * 256 * 16);
        }
    }
}
