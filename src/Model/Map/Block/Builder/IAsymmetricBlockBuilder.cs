namespace Planet.Model.Map.Block.Builder
{
    /// <summary>
    /// The builder for blocks turned to face a direction, such as the ladder.
    /// </summary>
    public interface IAsymmetricBlockBuilder : IBlockBuilder
    {
    }
}
