/*
 * Extends IStoreItem with a cost, key, parent id and protocol ExchangeType; Purchased is its only
 * settable member.
 */
using protocol;

namespace Planet.Model.Store
{
    public interface IExchangeStoreItem : IStoreItem
    {
        long Cost { get; }
        string Key { get; }
        int ParentId { get; }
        bool Purchased { get; set; }
        ExchangeType Type { get; }
    }
}
