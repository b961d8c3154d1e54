using Planet.Enums.Thread;
using Planet.Service.Network;
using protocol;

namespace Planet.Model.Network.Protobuf.Event
{
    /// <summary>
    /// The user's account changed, such as coins or owned items; the handler receives the whole account.
    /// </summary>
    internal class UserAccountUpdatedEvent : ProtoEvent
    {
        private pUserAccountUpdatedEvent _event;

        public override pMessage.Type GetEventType()
        {
            return pMessage.Type.USER_ACCOUNT_UPDATED;
        }

        public override void SetProtoEvent(pMessage message)
        {
            CheckMessageType(message);
            // A missing payload leaves _event null, and ProcessEvent throws.
            if (message.user_account_updated_event != null)
            {
                _event = message.user_account_updated_event;
            }
        }

        public override void ProcessEvent(IProcessEventService processEventService)
        {
            processEventService.ProcessUserAccountUpdatedEvent(_event.user_account_info);
        }

        public override ProtoEvent Create()
        {
            return new UserAccountUpdatedEvent();
        }

        public override Priority EventPriority
        {
            get { return Priority.MainThread; }
        }

        public override bool Logging
        {
            get { return true; }
        }
    }
}
