/*
 * Reports an accepted skin change. SetProtoEvent keeps the change_skin_succeeded_event payload
 * after the type check. ProcessEvent passes the new skin value to the event service on the main
 * thread. Logging is enabled, and ToString comes from the base class.
 */
using Planet.Enums.Thread;
using Planet.Service.Network;
using protocol;

namespace Planet.Model.Network.Protobuf.Event
{
	public class ChangeSkinSucceededEvent : ProtoEvent
	{
		private pChangeSkinSucceededEvent _event;

		public override pMessage.Type GetEventType()
		{
			return pMessage.Type.CHANGE_SKIN_SUCCEEDED_EVENT;
		}

		public override void SetProtoEvent(pMessage message)
		{
			CheckMessageType(message);
			if (message.change_skin_succeeded_event != null)
			{
				_event = message.change_skin_succeeded_event;
			}
		}

		public override void ProcessEvent(IProcessEventService processEventService)
		{
			processEventService.ProcessChangeSkinSucceededEvent(_event.skin);
		}

		public override ProtoEvent Create()
		{
			return new ChangeSkinSucceededEvent();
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
	}
}
