/*
 * Reports a rejected nickname change. SetProtoEvent takes the payload from the envelope, and
 * ProcessEvent forwards only its error code to the event service on the main thread. Logging is
 * enabled, and ToString shows the event type with the error code.
 */
using Planet.Enums.Thread;
using Planet.Service.Network;
using protocol;

namespace Planet.Model.Network.Protobuf.Event
{
	public class ChangeNicknameFailedEvent : ProtoEvent
	{
		private pChangeNicknameFailedEvent _event;

		public override pMessage.Type GetEventType()
		{
			return pMessage.Type.CHANGE_NICKNAME_FAILED_EVENT;
		}

		public override void SetProtoEvent(pMessage message)
		{
			CheckMessageType(message);
			// _event is replaced only when a payload exists; ProcessEvent and ToString both read
			// its error code.
			if (message.change_nickname_failed_event != null)
			{
				_event = message.change_nickname_failed_event;
			}
		}

		public override void ProcessEvent(IProcessEventService processEventService)
		{
			processEventService.ProcessChangeNicknameFailedEvent(_event.error_code);
		}

		public override ProtoEvent Create()
		{
			return new ChangeNicknameFailedEvent();
		}

		public override Priority EventPriority
		{
			get { return Priority.MainThread; }
		}

		public override bool Logging {
            get {
                return true;
            }
		}

		public override string ToString ()
		{
			return string.Format ("{0}: [error_code:{1}]", GetEventType(), _event.error_code);
		}
	}
}
