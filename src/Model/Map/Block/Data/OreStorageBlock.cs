/*
 * Iron-material block with no behaviour beyond the base Block.
 */
using Planet.Model.Map.Block;
using Planet.Model.Map.Block.Material;

namespace Planet.Model.Map.Block.Data
{
	public class OreStorageBlock : Block
	{
		public OreStorageBlock(byte id)
			: base(id, BlockMaterial.Iron)
		{
		}
	}
}
