/*
 * Announces a player appearing nearby. SetProtoEvent keeps the neighbour_added_event payload.
 * ProcessEvent builds an EnemyInfo from it, including a world position and rotation derived from
 * the protobuf position, and hands it to the event service on the main thread.
 */
using Planet.Service.Network;
using protocol;
using UnityEngine;
using Planet.Enums.Thread;
using Planet.Model.Network.Multiplayer;
using Planet.Model.Map;

namespace Planet.Model.Network.Protobuf.Event
{
	internal class NeighbourAddedEvent : ProtoEvent
	{
		private pNeighbourAddedEvent _event;

		public override pMessage.Type GetEventType()
		{
			return pMessage.Type.NEIGHBOUR_ADDED_EVENT;
		}

		public override void SetProtoEvent(pMessage message)
		{
			CheckMessageType(message);
			if (message.neighbour_added_event != null)
			{
				_event = message.neighbour_added_event;
			}
		}

		public override void ProcessEvent(IProcessEventService processEventService)
		{
			// The position goes through Chunk.ToWorldPosition. Rotation is only about the Y axis,
			// the yaw multiplied by a fixed factor, with X and Z left at 0.
			var playerPosition = new EnemyPosition()
			{
				Position = Chunk.ToWorldPosition(_event.player_position),
				Rotation = new Vector3(0, _event.player_position.yaw * 1.4055399f, 0)
			};

			// The player id is cast to int; nickname, skin and hand item are copied as they are.
			var enemyInfo = new EnemyInfo
			{
				Id = (int)_event.player_id,
				Name = _event.player_nickname,
				SkinId = _event.player_skin,
				WeaponId = _event.player_hand_item,
				MpPosition = playerPosition
			};
			processEventService.ProcessNeighbourAddedEvent(enemyInfo);
		}

		public override ProtoEvent Create()
		{
			return new NeighbourAddedEvent();
		}

		public override Priority EventPriority
		{
			get { return Priority.MainThread; }
		}
	}
}
