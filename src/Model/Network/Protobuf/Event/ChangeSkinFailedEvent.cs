/*
 * Reports a rejected skin change. SetProtoEvent keeps the payload after the type check, and
 * ProcessEvent passes its error code to the event service on the main thread. Logging is enabled,
 * and ToString shows the error code.
 */
using Planet.Enums.Thread;
using Planet.Service.Network;
using protocol;

namespace Planet.Model.Network.Protobuf.Event
{
	public class ChangeSkinFailedEvent : ProtoEvent
	{
		private pChangeSkinFailedEvent _event;

		public override pMessage.Type GetEventType()
		{
			return pMessage.Type.CHANGE_SKIN_FAILED_EVENT;
		}

		public override void SetProtoEvent(pMessage message)
		{
			CheckMessageType(message);
			// The stored payload changes only when the envelope carries one; ProcessEvent and
			// ToString need it to be set.
			if (message.change_skin_failed_event != null)
			{
				_event = message.change_skin_failed_event;
			}
		}

		public override void ProcessEvent(IProcessEventService processEventService)
		{
			processEventService.ProcessChangeSkinFailedEvent(_event.error_code);
		}

		public override ProtoEvent Create()
		{
			return new ChangeSkinFailedEvent();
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
