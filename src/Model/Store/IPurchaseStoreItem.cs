/*
 * Extends IStoreItem with a SKU, a float Price and an int BonusAmount set from a float ratio.
 */
namespace Planet.Model.Store
{
    public interface IPurchaseStoreItem : IStoreItem
    {
        int BonusAmount { get; }
        float Price { get; }
        string Sku { get; }

        void SetBonusAmount(float ratio);
    }
}
