/*
 * Rock-material ore block that records at construction whether it is the glowing form.
 */
using Planet.Model.Map.Block;
using Planet.Model.Map.Block.Material;
using Planet.Tools.Map;
using UnityEngine;

namespace Planet.Model.Map.Block.Data
{
	public class RedstoneOreBlock : Block
	{
		readonly bool _glowing;

		public RedstoneOreBlock(byte id, bool glowing)
			: base(id, BlockMaterial.Rock)
		{
			_glowing = glowing;
		}
			
	}
}
