using Planet.Enums.Thread;
using Planet.Service.Network;
using protocol;

namespace Planet.Model.Network.Protobuf.Event
{
    /// <summary>
    /// Reply that registration succeeded, with the guest or the Facebook credentials to log in with.
    /// </summary>
    internal class RegisterSucceeded : ProtoEvent
    {
        private pRegisterSucceededEvent _event;

        public override pMessage.Type GetEventType()
        {
            return pMessage.Type.REGISTER_SUCCEEDED;
        }

        public override void SetProtoEvent(pMessage message)
        {
            CheckMessageType(message);
            // A missing payload leaves _event null, and ProcessEvent throws.
            if (message.register_succeeded_event != null)
            {
                _event = message.register_succeeded_event;
            }
        }

        public override void ProcessEvent(IProcessEventService processEventService)
        {
            processEventService.ProcessRegisterSucceeded(_event.facebook_login_credentials, _event.guest_login_credentials);
        }

        public override ProtoEvent Create()
        {
            return new RegisterSucceeded();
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
