namespace Planet.Model.Map.Block.Builder
{
    /// <summary>
    /// The builder for flat blocks laid on a side of their cell, such as vines.
    /// </summary>
    public interface IGridBuilder : IBlockBuilder
    {
    }
}
