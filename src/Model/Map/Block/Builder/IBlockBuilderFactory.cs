/*
 * Supplies one IBlockBuilder for each block shape, such as plain cubes, doors, logs, fences,
 * stairs and torches. Callers choose how a block is meshed by picking the builder for its shape.
 */
namespace Planet.Model.Map.Block.Builder
{
    public interface IBlockBuilderFactory
	{
	    IBlockBuilder CreateSimpleBlockBuilder();
        IBlockBuilder CreateDoorBlockBuilder();
        IBlockBuilder CreateLogBlockBuilder();
        IBlockBuilder CreateTrapBlockBuilder();
        IBlockBuilder CreateCrossBuilder();
        IBlockBuilder CreateTorchBuilder();
        IBlockBuilder CreateFenceBuilder();
        IBlockBuilder CreateFenceGateBuilder();
        IBlockBuilder CreateAsymmetricBuilder();
        IBlockBuilder CreateGridBuilder();
        IBlockBuilder CreateDirectionalBlockBuilder();
        IBlockBuilder CreateStairsBlockBuilder();
	}
}
