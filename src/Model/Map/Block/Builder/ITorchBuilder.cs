namespace Planet.Model.Map.Block.Builder
{
    /// <summary>
    /// The builder for torches, upright or leaning on a wall.
    /// </summary>
    public interface ITorchBuilder : IBlockBuilder
    {
    }
}
