/*
 * Wooden container block with no behaviour of its own beyond ContainerBlock.
 */
using Planet.Model.Map.Block;
using Planet.Model.Map.Block.Material;
using Planet.Tools.Map;
using UnityEngine;

namespace Planet.Model.Map.Block.Data
{
	public class NoteBlock : ContainerBlock
	{
		public NoteBlock(byte id)
			: base(id, BlockMaterial.Wood)
		{
		}
	}
}
