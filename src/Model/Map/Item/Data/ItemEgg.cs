namespace Planet.Model.Map.Item.Data
{
    /// <summary>
    /// An egg; sixteen to a stack.
    /// </summary>
    public class ItemEgg : Item
    {
        public ItemEgg(int id)
            : base(id)
        {
            MaxStackSize = 16;
        }
    }
}
