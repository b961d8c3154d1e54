/*
 * Turns a block into mesh geometry: Build writes into a given mesh at a map position, while
 * BuildTool returns a standalone mesh for the block.
 */
using Planet.Enums;
using Planet.Tools.Map;
using UnityEngine;

namespace Planet.Model.Map.Block.Builder
{
	public interface IBlockBuilder
	{
        Vector3[][] Vertices { get; }
        bool Build(Vector3i localPos, Vector3i worldPos, IMap map, IMeshData mesh, bool onlyLight, BlockData blockData, Block block, CubeFace? onlyFace = null);
        IMeshData BuildTool(Block block, byte metaData = 0);
	}
}
