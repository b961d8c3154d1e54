/*
 * Turns a server PLAYER_MOVE_EVENT into an enemy movement update. SetProtoEvent keeps the payload,
 * and ProcessEvent forwards the player id, position and is_instant flag. Priority and logging come
 * from the base class.
 */
using Planet.Service.Network;
using protocol;

namespace Planet.Model.Network.Protobuf.Event
{
	internal class EnemyMoveEvent : ProtoEvent
	{
		private pPlayerMoveEvent _event;

		public override ProtoEvent Create()
		{
			return new EnemyMoveEvent();
		}

		public override pMessage.Type GetEventType()
		{
			return pMessage.Type.PLAYER_MOVE_EVENT;
		}

		public override void ProcessEvent(IProcessEventService processEventService)
		{
			// The player id is cast to int for the service call; the position is passed as the
			// protobuf value.
			processEventService.ProcessEnemyMoveEvent((int)_event.player_id, _event.player_position, _event.is_instant);
		}

		public override void SetProtoEvent(pMessage message)
		{
			CheckMessageType(message);
			if (message.player_move_event != null)
			{
				_event = message.player_move_event;
			}
		}
	}
}
