using Planet.Enums.Thread;
using Planet.Service.Network;
using protocol;

namespace Planet.Model.Network.Protobuf.Event
{
    /// <summary>
    /// A chat line and its sender; the sender's own lines come back this way too.
    /// </summary>
    internal class ProtoChatEvent : ProtoEvent
    {
        private pChatEvent _event;

        public override pMessage.Type GetEventType()
        {
            return pMessage.Type.CHAT_EVENT;
        }

        public override void SetProtoEvent(pMessage message)
        {
            CheckMessageType(message);
            // A missing payload leaves _event null, and ProcessEvent throws.
            if (message.chat_event != null)
            {
                _event = message.chat_event;
            }
        }

        public override void ProcessEvent(IProcessEventService processEventService)
        {
            processEventService.ProcessProtoChatEvent((int)_event.player_id, _event.message);
        }

        public override ProtoEvent Create()
        {
            return new ProtoChatEvent();
        }

        public override Priority EventPriority
        {
            get { return Priority.MainThread; }
        }
    }
}
