/*
 * Sequentially laid out value holding block coordinates, chunk coordinates, a type byte and a data
 * byte.
 */
using System;
using System.Runtime.InteropServices;

namespace Planet.Model.Map.Block
{
	[StructLayout(LayoutKind.Sequential)]
	public struct BlockInfo
	{
		public short x;
        public short y;
        public short z;
        public short chunkX;
        public short chunkZ;

		public Byte blockType;
        
		public Byte BlockData { get; set; }
	}
}
