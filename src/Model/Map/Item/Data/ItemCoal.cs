namespace Planet.Model.Map.Item.Data
{
    /// <summary>
    /// Coal: a crafting and furnace material with no use of its own.
    /// </summary>
    public class ItemCoal : Item
    {
        public ItemCoal(int id)
            : base(id)
        {
        }
    }
}
