using System;
using System.Globalization;
using Planet.Tools;
using protocol;
using UnityEngine;

namespace Planet.Model.Store
{
    class PurchaseStoreItem : StoreItem, IPurchaseStoreItem
    {
        readonly string _priceString;

        /// <summary>
        /// Prefers the store's localized price string and falls back to the server's own string.
        /// </summary>
        public PurchaseStoreItem(pProduct product, PurchasableItem purchasableItem)
            : base(product.id, product.description, product.revenue_amount)
        {
            Sku = purchasableItem.Id;

            _priceString = purchasableItem.localizedPriceString ?? product.price_string;
            try
            {
                // If parsing fails, the error is only logged and Price stays 0, which the fallback
                // below then catches. Only the store's string is written in the device's format;
                // the server's is not parsed, its numeric price is taken below.
                if (purchasableItem.localizedPriceString != null)
                    Price = float.Parse(_priceString, NumberStyles.Currency);
            }
            catch (Exception e)
            {
                Logger.LogException(Logger.LogComponents.Store, e);
            }

            // A price of zero, whether unparsed or actually zero, falls back to the server's
            // numeric price.
            if (Math.Abs(Price) < float.Epsilon)
            {
                Price = product.price;
            }

            Sprite = string.Format("PurchaseItems/{0}", _priceString);
        }

        public float Price { get; private set; }

        /// <summary>
        /// The bonus is the percentage of revenue above price × ratio, rounded. For example,
        /// revenue 120 against 1 × 100 gives 20. Nothing is set when there is no excess.
        /// </summary>
        public void SetBonusAmount(float ratio)
        {
            var purchaseRevenueAmountDiff = RevenueAmount - Price * ratio;

            if (purchaseRevenueAmountDiff > 0)
            {
                var percentageDifference = purchaseRevenueAmountDiff / (Price * ratio) * 100;
                BonusAmount = MathU.RoundToInt(percentageDifference);
            }
        }

        public int BonusAmount { get; private set; }

        public string Sku { get; private set; }

        public override string PriceString
        {
            get { return _priceString; }
        }
    }
}
