/*
 * Turns a PURCHASE_FAILED message into a handler call with the error code, the refused receipt and
 * the retry flag, run on the main thread. The parser fills a Create()d copy with SetProtoEvent
 * before the reader queues ProcessEvent.
 */
using Planet.Enums.Thread;
using Planet.Service.Network;
using protocol;

namespace Planet.Model.Network.Protobuf.Event
{
    /// <summary>
    /// Reply that a purchase receipt was refused, saying whether to send it again later.
    /// </summary>
    internal class PurchaseFailedEvent : ProtoEvent
    {
        private pPurchaseFailedEvent _event;

        public override pMessage.Type GetEventType()
        {
            return pMessage.Type.PURCHASE_FAILED;
        }

        public override void SetProtoEvent(pMessage message)
        {
            CheckMessageType(message);
            // A missing payload leaves _event null, and ProcessEvent throws.
            if (message.purchase_failed_event != null)
            {
                _event = message.purchase_failed_event;
            }
        }

        public override void ProcessEvent(IProcessEventService processEventService)
        {
            // All three values come from the one stored payload; should_retry is passed as is, so
            // the decision to resend rests with the handler.
            processEventService.ProcessPurchaseFailedEvent(_event.error_code, _event.receipt, _event.should_retry);
        }

        public override ProtoEvent Create()
        {
            return new PurchaseFailedEvent();
        }

        public override Priority EventPriority
        {
            get { return Priority.MainThread; }
        }

        public override bool Logging
        {
            get { return true; }
        }

        public override string ToString()
        {
            // The log line shows the code and the retry flag but not the receipt.
            return string.Format("{0}: [error_code:{1}, should_retry:{2}]", GetEventType(), _event.error_code, _event.should_retry);
        }
    }
}
