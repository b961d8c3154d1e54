/*
 * Reports a failed exchange. SetProtoEvent keeps the exchange_failed_event payload after the type
 * check. ProcessEvent passes its error code together with the exchange id to the event service on
 * the main thread.
 */
using Planet.Enums.Thread;
using Planet.Service.Network;
using protocol;

namespace Planet.Model.Network.Protobuf.Event
{
	internal class ExchangeFailedEvent : ProtoEvent
	{
		private pExchangeFailedEvent _event;

		public override ProtoEvent Create()
		{
			return new ExchangeFailedEvent();
		}

		public override pMessage.Type GetEventType()
		{
			return pMessage.Type.EXCHANGE_FAILED_EVENT;
		}

		public override void ProcessEvent(IProcessEventService processEventService)
		{
			// The error code comes first and the exchange id second, matching the service method's
			// parameters.
			processEventService.ProcessExchangeFailedEvent(_event.error_code, _event.exchange_id);
		}

		public override void SetProtoEvent(pMessage message)
		{
			CheckMessageType(message);
			if (message.exchange_failed_event != null)
			{
				_event = message.exchange_failed_event;
			}
		}

		public override Priority EventPriority
		{
			get { return Priority.MainThread; }
		}
	}
}
