namespace Planet.Model.Inventory
{
    /// <summary>
    /// The creative player inventory, bound apart so each mode keeps its own contents.
    /// </summary>
    public interface IInventoryCreative : IInventoryPlayer
    {
    }
}
