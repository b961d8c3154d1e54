/*
 * Reports that joining a map failed. SetProtoEvent keeps the join_map_failed_event payload after
 * the type check. ProcessEvent passes its error code to the event service on the main thread.
 * Logging is on, and ToString prints the event type and error code.
 */
using Planet.Enums.Thread;
using Planet.Service.Network;
using protocol;

namespace Planet.Model.Network.Protobuf.Event
{
	internal class JoinMapFailed : ProtoEvent
	{
		private pJoinMapFailedEvent _event;

		public override pMessage.Type GetEventType()
		{
			return pMessage.Type.JOIN_MAP_FAILED_EVENT;
		}

		public override void SetProtoEvent(pMessage message)
		{
			CheckMessageType(message);
			// If no payload is present the previous value stays; ProcessEvent and ToString read
			// the error code from it.
			if (message.join_map_failed_event != null)
			{
				_event = message.join_map_failed_event;
			}
		}

		public override void ProcessEvent (IProcessEventService processEventService)
		{
			processEventService.ProcessJoinMapFailed (_event.error_code);
		}

		public override ProtoEvent Create()
		{
			return new JoinMapFailed();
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
