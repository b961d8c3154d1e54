/*
 * Announces that a nearby player is gone. SetProtoEvent keeps the neighbour_removed_event payload
 * after the type check. ProcessEvent passes the player id, cast to int, to the event service on
 * the main thread.
 */
using Planet.Enums.Thread;
using Planet.Service.Network;
using protocol;

namespace Planet.Model.Network.Protobuf.Event
{
	internal class NeighbourRemovedEvent : ProtoEvent
	{
		private pNeighbourRemovedEvent _event;


		public override pMessage.Type GetEventType()
		{
			return pMessage.Type.NEIGHBOUR_REMOVED_EVENT;
		}

		public override void SetProtoEvent(pMessage message)
		{
			CheckMessageType(message);
			// The payload is kept only if present; ProcessEvent reads player_id from it.
			if (message.neighbour_removed_event != null)
			{
				_event = message.neighbour_removed_event;
			}
		}

		public override void ProcessEvent(IProcessEventService processEventService)
		{
			processEventService.ProcessNeighbourRemovedEvent((int)_event.player_id);
		}

		public override ProtoEvent Create()
		{
			return new NeighbourRemovedEvent();
		}

		public override Priority EventPriority
		{
			get { return Priority.MainThread; }
		}
	}
}
