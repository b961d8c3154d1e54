/*
 * Adds nothing to Block; the caller supplies both id and material.
 */
using Planet.Model.Map.Block.Material;

namespace Planet.Model.Map.Block.Data
{
	public class GlowStoneBlock : Block
	{
		public GlowStoneBlock(byte id, BlockMaterial material)
			: base(id, material)
		{
		}
	}
}
