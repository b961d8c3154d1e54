/*
 * Wraps the server's notice that an action was rejected. SetProtoEvent checks the envelope type
 * and keeps the action_failed_event payload. ProcessEvent hands the action type and error code to
 * the event service on the main thread. Logging is on, and ToString prints both fields.
 */
using Planet.Enums.Thread;
using Planet.Service.Network;
using protocol;

namespace Planet.Model.Network.Protobuf.Event
{
	internal class ActionFailedEvent : ProtoEvent
	{
		private pActionFailedEvent _event;

		public override pMessage.Type GetEventType()
		{
			return pMessage.Type.ACTION_FAILED_EVENT;
		}

		public override void SetProtoEvent(pMessage message)
		{
			CheckMessageType(message);
			// ProcessEvent and ToString read _event's fields, so they expect this call to have
			// found a payload first.
			if (message.action_failed_event != null)
			{
				_event = message.action_failed_event;
			}
		}

		public override void ProcessEvent(IProcessEventService processEventService)
		{
			processEventService.ProcessActionFailedEvent(_event.action_type, _event.error_code);
		}

		public override ProtoEvent Create()
		{
			return new ActionFailedEvent();
		}

		public override bool Logging
		{
            get {
                return true;
            }
		}

		public override string ToString ()
		{
			return string.Format ("{0}: [error_code:{1}; action_type:{2}]",GetEventType(), _event.error_code, _event.action_type);
		}

		public override Priority EventPriority
		{
			get { return Priority.MainThread; }
		}
	}
}
