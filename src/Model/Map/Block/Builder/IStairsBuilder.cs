namespace Planet.Model.Map.Block.Builder
{
    /// <summary>
    /// The builder for stairs: a half slab and a step, turned by metadata.
    /// </summary>
    public interface IStairsBuilder : IBlockBuilder
    {
    }
}
