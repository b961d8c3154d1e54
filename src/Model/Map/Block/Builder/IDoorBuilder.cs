namespace Planet.Model.Map.Block.Builder
{
    /// <summary>
    /// The builder for doors, whose slab follows the door's metadata.
    /// </summary>
    public interface IDoorBuilder : IBlockBuilder
    {
    }
}
