/*
 * Reports a completed exchange. SetProtoEvent stores the exchange_succeeded_event payload when one
 * is present. ProcessEvent forwards only the exchange id to the event service, scheduled on the
 * main thread.
 */
using Planet.Enums.Thread;
using Planet.Service.Network;
using protocol;

namespace Planet.Model.Network.Protobuf.Event
{
    internal class ExchangeSucceededEvent : ProtoEvent
    {
        private pExchangeSucceededEvent _event;

        /// <summary>
        /// Gives a blank instance with no payload. SetProtoEvent must run before ProcessEvent,
        /// because ProcessEvent reads the exchange id from the stored payload.
        /// </summary>
        public override ProtoEvent Create()
        {
            return new ExchangeSucceededEvent();
        }

        public override pMessage.Type GetEventType()
        {
            return pMessage.Type.EXCHANGE_SUCCEEDED_EVENT;
        }

        public override void ProcessEvent(IProcessEventService processEventService)
        {
            processEventService.ProcessExchangeSucceededEvent(_event.exchange_id);
        }

        public override void SetProtoEvent(pMessage message)
        {
            CheckMessageType(message);
            if (message.exchange_succeeded_event != null)
            {
                _event = message.exchange_succeeded_event;
            }
        }

        public override Priority EventPriority
        {
            get { return Priority.MainThread; }
        }
    }
}
