namespace Planet.Model.Map.Block.Builder
{
    /// <summary>
    /// The builder for fence gates, turned and opened by metadata.
    /// </summary>
    public interface IFenceGateBuilder : IBlockBuilder
    {
    }
}
