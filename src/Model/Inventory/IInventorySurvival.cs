namespace Planet.Model.Inventory
{
    /// <summary>
    /// The survival player inventory, bound apart so each mode keeps its own contents.
    /// </summary>
    public interface IInventorySurvival : IInventoryPlayer
    {
    }
}
