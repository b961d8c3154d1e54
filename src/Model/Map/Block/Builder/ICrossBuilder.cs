namespace Planet.Model.Map.Block.Builder
{
    /// <summary>
    /// The builder for plants: two crossed quads.
    /// </summary>
    public interface ICrossBuilder : IBlockBuilder
    {
    }
}
