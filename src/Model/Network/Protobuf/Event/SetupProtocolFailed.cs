using Planet.Enums.Thread;
using Planet.Service.Network;
using protocol;

namespace Planet.Model.Network.Protobuf.Event
{
    /// <summary>
    /// Reply that the protocol was refused, with an error code and the store address of a newer client.
    /// </summary>
    internal class SetupProtocolFailed : ProtoEvent
    {
        private pSetupProtocolFailedEvent _event;

        public override pMessage.Type GetEventType()
        {
            return pMessage.Type.SETUP_PROTOCOL_FAILED;
        }

        public override void SetProtoEvent(pMessage message)
        {
            CheckMessageType(message);
            // A missing payload leaves _event null, and ProcessEvent throws.
            if (message.setup_protocol_failed_event != null)
            {
                _event = message.setup_protocol_failed_event;
            }
        }

        public override void ProcessEvent(IProcessEventService processEventService)
        {
            processEventService.ProcessSetupProtocolFailed(_event.error_code, _event.market_url);
        }

        public override ProtoEvent Create()
        {
            return new SetupProtocolFailed();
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
            return string.Format("{0}: [error_code:{1}]", GetEventType(), _event.error_code);
        }
    }
}
