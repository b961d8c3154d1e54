/*
 * Block with sand material and no other behaviour; GravelBlock derives from it.
 */
using Planet.Model.Map.Block;
using Planet.Model.Map.Block.Material;

namespace Planet.Model.Map.Block.Data
{
	public class SandBlock
		: Block
	{
		public SandBlock(byte id) 
			: base(id, BlockMaterial.Sand)
		{
		}
	}
}
