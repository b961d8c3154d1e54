/*
 * Gravel block that inherits everything from SandBlock, including sand material.
 */
namespace Planet.Model.Map.Block.Data
{
	public class GravelBlock : SandBlock
	{
		public GravelBlock(byte id) 
			: base(id)
		{ }
	}
}
