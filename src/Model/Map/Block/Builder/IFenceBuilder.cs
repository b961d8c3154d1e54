namespace Planet.Model.Map.Block.Builder
{
    /// <summary>
    /// The builder for fences: a post with bars toward its neighbours.
    /// </summary>
    public interface IFenceBuilder : IBlockBuilder
    {
    }
}
