/*
 * Carries a granted bonus from the server. SetProtoEvent verifies the envelope type and keeps the
 * bonus_granted_event payload. ProcessEvent then passes the whole payload to the event service,
 * scheduled on the main thread.
 */
using Planet.Enums.Thread;
using Planet.Service.Network;
using protocol;

namespace Planet.Model.Network.Protobuf.Event
{
	internal class BonusGrantedEvent : ProtoEvent
	{
		private pBonusGrantedEvent _event;

		public override pMessage.Type GetEventType()
		{
			return pMessage.Type.BONUS_GRANTED_EVENT;
		}

		public override void SetProtoEvent(pMessage message)
		{
			CheckMessageType(message);
			if (message.bonus_granted_event != null)
			{
				_event = message.bonus_granted_event;
			}
		}

		public override void ProcessEvent(IProcessEventService processEventService)
		{
			processEventService.ProcessBonusGrantedEvent(_event);
		}

		/// <summary>
		/// Returns a fresh empty instance that has no payload until SetProtoEvent runs on it.
		/// </summary>
		public override ProtoEvent Create()
		{
			return new BonusGrantedEvent();
		}

		public override Priority EventPriority
		{
			get { return Priority.MainThread; }
		}
	}
}
