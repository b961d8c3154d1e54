/*
 * Reports a failed login. SetProtoEvent keeps the login_failed_event payload after the type check.
 * ProcessEvent hands the whole payload, not just its code, to the event service on the main
 * thread. Logging is on, and ToString prints the error code.
 */
using Planet.Enums.Thread;
using Planet.Service.Network;
using protocol;

namespace Planet.Model.Network.Protobuf.Event
{
	internal class LoginFailed : ProtoEvent
	{
		private pLoginFailedEvent _event;

		public override void SetProtoEvent(pMessage message)
		{
			CheckMessageType(message);
			// Only a present payload replaces _event; ProcessEvent and ToString both need one
			// stored.
			if (message.login_failed_event != null)
			{
				_event = message.login_failed_event;
			}
		}

		public override void ProcessEvent(IProcessEventService processEventService)
		{
			processEventService.ProcessLoginFailed(_event);
		}

		public override pMessage.Type GetEventType()
		{
			return pMessage.Type.LOGIN_FAILED_EVENT;
		}

		public override ProtoEvent Create()
		{
			return new LoginFailed();
		}

		public override Priority EventPriority
		{
			get { return Priority.MainThread; }
		}

		public override bool Logging
		{
            get {
                return true;
            }
		}

		public override string ToString()
		{
			return string.Format("{0}: [error_code:{1}]",GetEventType(), _event.error_code);
		}
	}
}
