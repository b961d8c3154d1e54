/*
 * Creates BlockData values either from a raw block id with light levels or from a Block instance.
 */
namespace Planet.Model.Map.Block
{
	public interface IBlockDataFactory
	{
		BlockData CreateBlockData (byte blockId, byte data = 0, byte skyLight = 1, byte blockLight = 1);
		BlockData CreateBlockData(Block block, byte data = 0);
		BlockData CreateBlockData(Block block, byte data, byte light);
	}
}
