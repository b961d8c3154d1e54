using Planet.Service.Network;
using protocol;

namespace Planet.Model.Network.Protobuf.Event
{
    /// <summary>
    /// Reply that using a block was refused, with an error code; the handler only logs it.
    /// </summary>
    internal class UseBlockFailed : ProtoEvent
    {
        private pUseBlockFailedEvent _event;

        public override pMessage.Type GetEventType()
        {
            return pMessage.Type.USE_BLOCK_FAILED;
        }

        public override void SetProtoEvent(pMessage message)
        {
            CheckMessageType(message);
            // A missing payload leaves _event null, and ProcessEvent throws.
            if (message.use_block_failed_event != null)
            {
                _event = message.use_block_failed_event;
            }
        }

        public override void ProcessEvent(IProcessEventService processEventService)
        {
            processEventService.ProcessUseBlockFailedEvent(_event.error_code);
        }

        public override ProtoEvent Create()
        {
            return new UseBlockFailed();
        }
    }
}
