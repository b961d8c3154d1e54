/*
 * Shared base for store entries: id, name and revenue are fixed at construction, while subclasses
 * set Sprite and supply PriceString.
 */
namespace Planet.Model.Store
{
    abstract class StoreItem : IStoreItem
    {
        protected StoreItem(int id, string name, long revenueAmount)
        {
            Id = id;
            Name = name;
            RevenueAmount = revenueAmount;
        }

        public int Id { get; private set; }

        public string Name { get; private set; }

        public long RevenueAmount { get; private set; }

        public string Sprite { get; protected set; }

        public abstract string PriceString { get; }
    }
}
