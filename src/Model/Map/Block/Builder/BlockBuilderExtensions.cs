using UnityEngine;

namespace Planet.Model.Map.Block.Builder
{
    public static class BlockBuilderExtensions
    {
        /// <summary>
        /// BlockBuilder.Bounds2Vertices reached through a block's builder: the cube template
        /// scaled to the given size.
        /// </summary>
        public static Vector3[][] Bounds2Vertices(this IBlockBuilder blockBuilder, Vector3 size)
        {
            return BlockBuilder.Bounds2Vertices(size);
        }
    }
}
