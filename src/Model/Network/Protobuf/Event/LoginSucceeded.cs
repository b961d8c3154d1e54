/*
 * Reports a successful login. SetProtoEvent keeps the login_succeeded_event payload, and
 * ProcessEvent passes it whole to the event service on the main thread. Logging is turned on.
 */
using Planet.Enums.Thread;
using Planet.Service.Network;
using protocol;

namespace Planet.Model.Network.Protobuf.Event
{
	internal class LoginSucceeded : ProtoEvent
	{
		private pLoginSucceededEvent _event;

		public override pMessage.Type GetEventType()
		{
			return pMessage.Type.LOGIN_SUCCEEDED_EVENT;
		}

		public override void ProcessEvent(IProcessEventService processEventService)
		{
			processEventService.ProcessLoginSucceeded(_event);
		}

		public override void SetProtoEvent(pMessage message)
		{
			CheckMessageType(message);
			if (message.login_succeeded_event != null)
			{
				_event = message.login_succeeded_event;
			}
		}

		/// <summary>
		/// Each call yields a new instance with no payload, so SetProtoEvent must fill it before
		/// ProcessEvent runs.
		/// </summary>
		public override ProtoEvent Create()
		{
			return new LoginSucceeded();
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
