/*
 * Common base of exchange and purchase items: int id, name, long revenue amount, price string and
 * sprite string.
 */
namespace Planet.Model.Store
{
    public interface IStoreItem
    {
        int Id { get; }
        string Name { get; }
        long RevenueAmount { get; }
        string PriceString { get; }
        string Sprite { get; }
    }
}
