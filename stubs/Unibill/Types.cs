// Stand-in for Unibill (in-app billing): the items, events, reasons and states it reports. See README.md.
namespace Unibill
{
    /// <summary>How an item may be bought.</summary>
    public enum PurchaseType
    {
        Consumable
    }

    /// <summary>An item the game asks the store to list.</summary>
    public class ProductDefinition
    {
        public ProductDefinition(string id, PurchaseType type)
        {
            Id = id;
            Type = type;
        }

        public string Id { get; private set; }
        public PurchaseType Type { get; private set; }
    }

    /// <summary>Why a purchase did not go through.</summary>
    public enum PurchaseFailureReason
    {
        BILLING_UNAVAILABLE,
        ERR_USER_CANCELED,
        FAILED,
        ITEM_UNAVAILABLE,
        PAYMENT_DECLINED_DUE_TO_INSUFFICIENT_FUNDS,
        PURCHASING_UNAVAILABLE,
        SIGNATURE_INVALID,
        USER_CANCELLED
    }

    /// <summary>A completed purchase with the store's receipt.</summary>
    public class PurchaseEvent
    {
        public PurchaseEvent(PurchasableItem purchasedItem, string receipt)
        {
            PurchasedItem = purchasedItem;
            Receipt = receipt;
        }

        public PurchasableItem PurchasedItem { get; private set; }
        public string Receipt { get; private set; }
    }

    /// <summary>A purchase that was refused or cancelled.</summary>
    public class PurchaseFailedEvent
    {
        public PurchaseFailedEvent(PurchasableItem purchasedItem, PurchaseFailureReason reason)
        {
            PurchasedItem = purchasedItem;
            Reason = reason;
        }

        public PurchasableItem PurchasedItem { get; private set; }
        public PurchaseFailureReason Reason { get; private set; }
    }

    /// <summary>A start-up problem. The stand-in has none, so <see cref="Unibiller.Errors"/> is always empty.</summary>
    public enum UnibillError
    {
    }
}

namespace Unibill.Impl
{
    /// <summary>The store behind the biller.</summary>
    public enum BillingPlatform
    {
        AmazonAppStore,
        AppleAppStore,
        FakeStore,
        GooglePlayStore,
        UnityEditor,
        iOS
    }
}

/// <summary>How start-up went.</summary>
public enum UnibillState
{
    SUCCESS,
    CRITICAL_ERROR
}

/// <summary>An item the store lists, with its store id and price text.</summary>
public class PurchasableItem
{
    public PurchasableItem(string id)
    {
        Id = id;
        name = id;
        AvailableToPurchase = true;
    }

    public string Id { get; private set; }
    public string name { get; private set; }
    /// <summary>Null: the stand-in has no store prices, so the game shows the server's.</summary>
    public string localizedPriceString { get; private set; }
    public bool AvailableToPurchase { get; private set; }

    public override string ToString()
    {
        return Id;
    }
}
