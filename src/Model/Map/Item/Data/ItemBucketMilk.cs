namespace Planet.Model.Map.Item.Data
{
    /// <summary>
    /// A bucket of milk: drunk, not poured; one to a stack.
    /// </summary>
    public class ItemBucketMilk : Item
    {
        public ItemBucketMilk(int id)
            : base(id)
        {
            MaxStackSize = 1;
        }
    }
}
