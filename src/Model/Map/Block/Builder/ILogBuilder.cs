namespace Planet.Model.Map.Block.Builder
{
    /// <summary>
    /// The builder for logs, whose end faces follow the log's axis.
    /// </summary>
    public interface ILogBuilder : IBlockBuilder
    {
    }
}
