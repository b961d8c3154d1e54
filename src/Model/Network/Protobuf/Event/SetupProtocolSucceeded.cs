/*
 * Turns a SETUP_PROTOCOL_SUCCEEDED message into a handler call that hands over the server's
 * protocol settings, run on the main thread after SetProtoEvent has stored the payload.
 */
using Planet.Enums.Thread;
using Planet.Service.Network;
using protocol;

namespace Planet.Model.Network.Protobuf.Event
{
    /// <summary>
    /// Reply that the protocol is set up, with the server's settings.
    /// </summary>
    internal class SetupProtocolSucceeded : ProtoEvent
    {
        private pSetupProtocolSucceededEvent _event;

        public override pMessage.Type GetEventType()
        {
            return pMessage.Type.SETUP_PROTOCOL_SUCCEEDED;
        }

        public override void SetProtoEvent(pMessage message)
        {
            // The type check runs before the payload is read, so a mismatched message throws
            // instead of storing anything.
            CheckMessageType(message);
            // A missing payload leaves _event null, and ProcessEvent throws.
            if (message.setup_protocol_succeeded_event != null)
            {
                _event = message.setup_protocol_succeeded_event;
            }
        }

        public override void ProcessEvent(IProcessEventService processEventService)
        {
            // protocol_settings is passed whole; reading its fields is left to the handler.
            processEventService.ProcessSetupProtocolSucceededEvent(_event.protocol_settings);
        }

        public override ProtoEvent Create()
        {
            return new SetupProtocolSucceeded();
        }

        public override Priority EventPriority
        {
            get { return Priority.MainThread; }
        }

        public override bool Logging
        {
            // Logged, unlike the base default; with no ToString override the log shows only the
            // type name.
            get { return true; }
        }
    }
}
