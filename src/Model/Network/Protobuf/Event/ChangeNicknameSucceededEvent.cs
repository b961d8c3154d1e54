/*
 * Reports an accepted nickname change. SetProtoEvent checks the envelope type and keeps the
 * change_nickname_succeeded_event payload. ProcessEvent then passes the confirmed nickname to the
 * event service on the main thread. Logging is enabled, and ToString prints the nickname.
 */
using Planet.Enums.Thread;
using Planet.Service.Network;
using protocol;

namespace Planet.Model.Network.Protobuf.Event
{
	public class ChangeNicknameSucceededEvent : ProtoEvent
	{
		private pChangeNicknameSucceededEvent _event;

		public override pMessage.Type GetEventType()
		{
			return pMessage.Type.CHANGE_NICKNAME_SUCCEEDED_EVENT;
		}

		public override void SetProtoEvent(pMessage message)
		{
			CheckMessageType(message);
			if (message.change_nickname_succeeded_event != null)
			{
				_event = message.change_nickname_succeeded_event;
			}
		}

		public override void ProcessEvent(IProcessEventService processEventService)
		{
			// The nickname is the only payload field read here, and ToString reads the same field.
			processEventService.ProcessChangeNicknameSucceededEvent(_event.nickname);
		}

		public override ProtoEvent Create()
		{
			return new ChangeNicknameSucceededEvent();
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
			return string.Format ("{0}: [nickname:{1}]", GetEventType(), _event.nickname);
		}
	}
}
