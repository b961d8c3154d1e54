// Stand-in for the game server: the world, generated terrain overlaid with the blocks players changed, packed as the client's ChunkContentProvider reads it. See README.md.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace Planet.Server
{
    /// <summary>
    /// The map: rolling hills computed from each column's world position, with water up to the sea
    /// level, and the blocks players put kept apart per chunk. A block is held as an int: its id in
    /// the low byte, its metadata in the next one.
    /// </summary>
    public class World
    {
        /// <summary>Blocks in one chunk (16 x 256 x 16), the size of each plane of the chunk data.</summary>
        public const int PlaneSize = 65536;
        public const int SeaLevel = 40;
        private const byte Stone = 1, Grass = 2, Dirt = 3, Bedrock = 7, Water = 9, Sand = 12;
        private static readonly bool[] SeeThrough = new bool[256];
        private readonly Dictionary<(int, int), Dictionary<int, int>> _changes = new Dictionary<(int, int), Dictionary<int, int>>();

        static World()
        {
            // Sky light passes air, water, leaves, glass, plants, torches, doors and trapdoors.
            foreach (int id in new[] { 0, 6, 8, 9, 18, 20, 31, 32, 37, 38, 39, 40, 50, 64, 65, 71, 83, 96, 107, 167, 193, 194, 195 })
            {
                SeeThrough[id] = true;
            }
        }

        /// <summary>Index of a block in a chunk as the protocol counts it: x*4096 + z*256 + y.</summary>
        public static int Index(int x, int y, int z)
        {
            return x << 12 | z << 8 | y;
        }

        /// <summary>The y of the top terrain block of a world column.</summary>
        public static int GroundHeight(int worldX, int worldZ)
        {
            return 44 + (int)Math.Round(4 * Math.Sin(worldX / 11.0) + 3 * Math.Cos(worldZ / 9.0) + 2 * Math.Sin((worldX + worldZ) / 5.0));
        }

        private static int Generated(int y, int ground)
        {
            if (y == 0)
                return Bedrock;
            if (y < ground - 3)
                return Stone;
            if (y <= ground)
                return ground <= SeaLevel ? Sand : y == ground ? Grass : Dirt;
            return y <= SeaLevel ? Water : 0;
        }

        /// <summary>The block at an index of a chunk: the one a player put there, else the terrain's.</summary>
        public int Get(int chunkX, int chunkZ, int index)
        {
            _changes.TryGetValue((chunkX, chunkZ), out var changed);
            return Get(changed, index, GroundHeight(chunkX * 16 + (index >> 12), chunkZ * 16 + (index >> 8 & 15)));
        }

        private static int Get(Dictionary<int, int> changed, int index, int ground)
        {
            return changed != null && changed.TryGetValue(index, out int block) ? block : Generated(index & 255, ground);
        }

        public void Set(int chunkX, int chunkZ, int index, int block)
        {
            if (!_changes.TryGetValue((chunkX, chunkZ), out var changed))
                _changes[(chunkX, chunkZ)] = changed = new Dictionary<int, int>();
            changed[index] = block;
        }

        /// <summary>How many blocks players changed in a chunk.</summary>
        public int ChangeCount(int chunkX, int chunkZ)
        {
            return _changes.TryGetValue((chunkX, chunkZ), out var changed) ? changed.Count : 0;
        }

        /// <summary>The y just above the highest block of a column (0-15 local), where a player can stand.</summary>
        public int StandingHeight(int chunkX, int chunkZ, int x, int z)
        {
            int y = 255;
            while (y > 0 && (Get(chunkX, chunkZ, Index(x, y, z)) & 255) == 0)
                y--;
            return y + 1;
        }

        /// <summary>
        /// The chunk data of CHUNK_DATA: gzip of three planes of 65536 bytes in the protocol's block
        /// order (block ids, then metadata in the low 5 bits, then light: sky light 15 above the
        /// column's highest block that stops it, 0 below).
        /// </summary>
        public byte[] Pack(int chunkX, int chunkZ)
        {
            var planes = new byte[3 * PlaneSize];
            _changes.TryGetValue((chunkX, chunkZ), out var changed);
            for (int x = 0; x < 16; x++)
            {
                for (int z = 0; z < 16; z++)
                {
                    int top = -1, ground = GroundHeight(chunkX * 16 + x, chunkZ * 16 + z);
                    for (int y = 0; y < 256; y++)
                    {
                        int index = Index(x, y, z), block = Get(changed, index, ground);
                        planes[index] = (byte)block;
                        planes[PlaneSize + index] = (byte)(block >> 8 & 0x1F);
                        if (!SeeThrough[block & 255])
                            top = y;
                    }
                    for (int y = top + 1; y < 256; y++)
                        planes[2 * PlaneSize + Index(x, y, z)] = 0x0F;
                }
            }
            var packed = new MemoryStream();
            using (var gzip = new GZipStream(packed, CompressionLevel.Fastest))
            {
                gzip.Write(planes, 0, planes.Length);
            }
            return packed.ToArray();
        }
    }
}
