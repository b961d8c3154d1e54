namespace Planet.Model.Map.Block.Builder
{
    /// <summary>
    /// The builder for trapdoors, lying flat or standing open.
    /// </summary>
    public interface ITrapDoorBuilder : IBlockBuilder
    {
    }
}
