/*
 * Relays another player's hand gesture. SetProtoEvent keeps the hand_event payload, and
 * ProcessEvent maps the protobuf gesture to the client's ActionType. It forwards the action with
 * the player id, and an item id travels only for weapon changes. Priority comes from the base
 * class.
 */
using Planet.Enums;
using Planet.Service.Network;
using protocol;

namespace Planet.Model.Network.Protobuf.Event
{
	internal class HandEvent : ProtoEvent
	{
		private pHandEvent _event;

		public override pMessage.Type GetEventType()
		{
			return pMessage.Type.HAND_EVENT;
		}

		public override void SetProtoEvent(pMessage message)
		{
			CheckMessageType(message);

			if (message.hand_event != null)
			{
				_event = message.hand_event;
			}
		}

		public override void ProcessEvent(IProcessEventService processEventService)
		{
			ActionType actionType = GetActionType(_event.gesture);
			// For ChangeWeapon the item is cast to int and sent; every other action sends -1 as
			// the item.
			processEventService.ProcessHandEvent((int)_event.player_id, actionType, actionType==ActionType.ChangeWeapon?(int)_event.item:-1);
		}

		public override ProtoEvent Create()
		{
			return new HandEvent();
		}

		private static ActionType GetActionType(HandGesture gesture)
		{
			switch (gesture)
			{
				case HandGesture.CLICK:
					return ActionType.Click;

				case HandGesture.HOLD_START:
					return ActionType.HoldStart;

				case HandGesture.HOLD_FINISH:
					return ActionType.HoldFinish;

				case HandGesture.CHANGE_WEAPON:
					return ActionType.ChangeWeapon;

				// Any gesture outside the four listed cases is treated as a Click.
				default:
					return ActionType.Click;
			}
		}
	}
}
