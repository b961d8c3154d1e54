/*
 * Reports a completed logout. SetProtoEvent checks the envelope type and keeps the payload when
 * present. ProcessEvent ignores it and only tells the event service the logout succeeded, on the
 * main thread with logging on.
 */
using Planet.Enums.Thread;
using Planet.Service.Network;
using protocol;

namespace Planet.Model.Network.Protobuf.Event
{
	internal class LogoutSucceeded : ProtoEvent
	{
		private pLogoutSucceededEvent _event;

		public override pMessage.Type GetEventType()
		{
			return pMessage.Type.LOGOUT_SUCCEEDED_EVENT;
		}

		public override void SetProtoEvent(pMessage message)
		{
			CheckMessageType(message);
			// The stored payload is not read anywhere in this class.
			if (message.logout_succeeded_event != null)
			{
				_event = message.logout_succeeded_event;
			}
		}

		public override void ProcessEvent(IProcessEventService processEventService)
		{
			processEventService.ProcessLogoutSucceeded();
		}

		public override ProtoEvent Create()
		{
			return new LogoutSucceeded();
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
