/*
 * Turns a PURCHASE_SUCCEEDED message into a handler call with the accepted receipt and the product
 * ids it bought, run on the main thread after SetProtoEvent has stored the payload.
 */
using Planet.Enums.Thread;
using Planet.Service.Network;
using protocol;

namespace Planet.Model.Network.Protobuf.Event
{
    /// <summary>
    /// Reply that a purchase receipt was accepted, with the products it bought.
    /// </summary>
    internal class PurchaseSucceededEvent : ProtoEvent
    {
        private pPurchaseSucceededEvent _event;

        public override pMessage.Type GetEventType()
        {
            return pMessage.Type.PURCHASE_SUCCEEDED;
        }

        public override void SetProtoEvent(pMessage message)
        {
            CheckMessageType(message);
            // A missing payload leaves _event null, and ProcessEvent throws.
            if (message.purchase_succeeded_event != null)
            {
                _event = message.purchase_succeeded_event;
            }
        }

        public override void ProcessEvent(IProcessEventService processEventService)
        {
            // product_ids goes to the handler straight from the payload, with no filtering, so an
            // empty collection arrives empty.
            processEventService.ProcessPurchaseSucceededEvent(_event.receipt, _event.product_ids);
        }

        public override ProtoEvent Create()
        {
            return new PurchaseSucceededEvent();
        }

        public override Priority EventPriority
        {
            get { return Priority.MainThread; }
        }

        /// <summary>
        /// Logged, but with no ToString override, so the log shows only the type name from the
        /// base.
        /// </summary>
        public override bool Logging
        {
            get { return true; }
        }
    }
}
