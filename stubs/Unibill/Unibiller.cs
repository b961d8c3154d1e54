// Stand-in for Unibill (in-app billing): the biller, which lists its items and takes no payment. See README.md.
using System;
using System.Collections.Generic;
using System.Linq;
using Unibill;
using Unibill.Impl;
using UnityEngine;

/// <summary>
/// The billing entry point. <see cref="Initialise"/> lists the given items at once; every
/// purchase asked for is answered unpaid (BILLING_UNAVAILABLE) on the next frame, after the
/// caller has had its turn. Only a test may report a paid purchase, through
/// <see cref="ReportPurchaseForTest"/>.
/// </summary>
public static class Unibiller
{
    private static PurchasableItem[] _items = new PurchasableItem[0];
    private static BillingRunner _runner;

    public static event Action<UnibillState> onBillerReady;
    public static event Action<PurchaseEvent> onPurchaseCompleteEvent;
    public static event Action<PurchaseFailedEvent> onPurchaseFailed;
    public static event Action<PurchasableItem> onPurchaseDeferred;
    public static event Action<bool> onTransactionsRestored;

    /// <summary>Google Play: the platform whose receipts the game sends to its server.</summary>
    public static BillingPlatform BillingPlatform
    {
        get { return BillingPlatform.GooglePlayStore; }
    }

    public static UnibillError[] Errors
    {
        get { return new UnibillError[0]; }
    }

    public static PurchasableItem[] AllPurchasableItems
    {
        get { return _items; }
    }

    public static bool Initialised { get; private set; }

    /// <summary>Lists one item per definition and reports ready straight away.</summary>
    public static void Initialise(List<ProductDefinition> products)
    {
        _items = products.Select(p => new PurchasableItem(p.Id)).ToArray();
        Initialised = true;
        if (onBillerReady != null)
        {
            onBillerReady(UnibillState.SUCCESS);
        }
    }

    /// <summary>Asks to buy an item; the answer, on the next frame, is always a failure (no payment is taken here).</summary>
    public static void initiatePurchase(string purchasableId, string developerPayload = "")
    {
        PurchasableItem item = Find(purchasableId);
        if (_runner == null)
        {
            GameObject runner = new GameObject("Unibill");
            UnityEngine.Object.DontDestroyOnLoad(runner);
            _runner = runner.AddComponent<BillingRunner>();
        }
        _runner.Pending.Enqueue(() =>
        {
            if (onPurchaseFailed != null)
            {
                onPurchaseFailed(new PurchaseFailedEvent(item, PurchaseFailureReason.BILLING_UNAVAILABLE));
            }
        });
    }

    /// <summary>For tests only: reports a paid purchase of a listed item with the given receipt, as a store would.</summary>
    public static void ReportPurchaseForTest(string purchasableId, string receipt)
    {
        if (onPurchaseCompleteEvent != null)
        {
            onPurchaseCompleteEvent(new PurchaseEvent(Find(purchasableId), receipt));
        }
    }

    private static PurchasableItem Find(string id)
    {
        PurchasableItem item = _items.FirstOrDefault(i => i.Id == id);
        if (item == null)
        {
            throw new ArgumentException("Unibill: unknown item " + id);
        }
        return item;
    }

    /// <summary>The hidden behaviour that answers purchases on the frame after they were asked.</summary>
    private sealed class BillingRunner : MonoBehaviour
    {
        public readonly Queue<Action> Pending = new Queue<Action>();

        private void Update()
        {
            for (int n = Pending.Count; n > 0; n--)
            {
                Pending.Dequeue()();
            }
        }
    }
}
