/*
 * Rock-material block that adds nothing beyond the base Block.
 */
using Planet.Model.Map.Block;
using Planet.Model.Map.Block.Builder;
using Planet.Model.Map.Block.Material;
using Planet.Tools;
using UnityEngine;

namespace Planet.Model.Map.Block.Data
{
	public class NetherrackBlock : Block
	{
		public NetherrackBlock(byte id)
			: base(id, BlockMaterial.Rock)
		{
		}
	}
}
