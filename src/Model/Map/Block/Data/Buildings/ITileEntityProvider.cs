namespace Planet.Model.Map.Block.Data.Buildings
{
    /// <summary>
    /// Marks a block that keeps extra state of its own on the server, such as a furnace or a chest.
    /// </summary>
    public interface ITileEntityProvider
    {
    }
}
