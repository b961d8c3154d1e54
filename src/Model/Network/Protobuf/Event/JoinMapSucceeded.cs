/*
 * Confirms a map join. SetProtoEvent keeps the join_map_succeeded_event payload. ProcessEvent
 * hands the player info and server tick to the event service on the main thread. Logging is on,
 * and ToString shows the player's position in world coordinates together with the tick.
 */
using Planet.Enums.Thread;
using Planet.Model.Map;
using Planet.Service.Network;
using protocol;

namespace Planet.Model.Network.Protobuf.Event
{
	public class JoinMapSucceeded : ProtoEvent
	{
		private pJoinMapSucceededEvent _event;

		public override Priority EventPriority
		{
			get
			{
				return Priority.MainThread;
			}
		}

		public override ProtoEvent Create()
		{
			return new JoinMapSucceeded();
		}

		public override pMessage.Type GetEventType()
		{
			return pMessage.Type.JOIN_MAP_SUCCEEDED_EVENT;
		}

		public override void ProcessEvent(IProcessEventService processEventService)
		{
		    processEventService.ProcessJoinMapSucceeded(_event.player_info, _event.tick);
		}

		public override void SetProtoEvent(pMessage message)
		{
			CheckMessageType(message);
			if (message.join_map_succeeded_event != null)
			{
				_event = message.join_map_succeeded_event;
			}
		}

        public override bool Logging
        {
            get { return true; }
        }

        public override string ToString()
        {
            // Chunk.ToWorldPosition converts the protobuf position only for this text; the service
            // receives the unconverted player_info.
            return string.Format("{0}: [player_position:{1}, tick:{2}]",GetEventType(), Chunk.ToWorldPosition(_event.player_info.position), _event.tick);
        }
	}
}
