/*
 * A store entry for an in-game exchange, built either from the server's pExchange or, for an item
 * already owned, from local values.
 */
using protocol;
using UnityEngine;

namespace Planet.Model.Store
{
    class ExchangeStoreItem : StoreItem, IExchangeStoreItem
    {
        public ExchangeStoreItem(pExchange exchange, string name, bool purchased) : base(exchange.id, name, exchange.revenue_amount)
        {
            Type = exchange.type;
            Cost = exchange.price;
            Key = exchange.key;
            ParentId = exchange.parent_id;

            Sprite = string.Format("ExchangeItems/{0}", exchange.key);
            Purchased = purchased;
        }

        /// <summary>
        /// Builds an owned item with revenue 0 and Cost left at 0, using the name as both the key
        /// and the sprite name.
        /// </summary>
        public ExchangeStoreItem(int id, string name, int parentId, ExchangeType type) : base(id, name, 0)
        {
            Key = name;
            ParentId = parentId;
            Purchased = true;
            Type = type;
            Sprite = string.Format("ExchangeItems/{0}", name);
        }

        public int ParentId { get; private set; }

        public string Key { get; private set; }

        public long Cost { get; private set; }
        
        public ExchangeType Type { get; private set; }

        public bool Purchased { get; set; }

        public override string PriceString
        {
            get
            {
                // Shows the cost as plain digits, so 150 gives "150".
                return Cost.ToString();
            }
        }
    }
}
