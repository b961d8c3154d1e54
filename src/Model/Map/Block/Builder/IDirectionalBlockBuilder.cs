namespace Planet.Model.Map.Block.Builder
{
    /// <summary>
    /// The builder for cubes whose faces follow their facing, such as the furnace.
    /// </summary>
    public interface IDirectionalBlockBuilder : IBlockBuilder
    {
    }
}
