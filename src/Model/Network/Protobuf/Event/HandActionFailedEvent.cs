/*
 * Reports that a hand action was refused. SetProtoEvent keeps the payload after checking the
 * envelope type, and ProcessEvent passes its error code to the event service. Logging is on and
 * ToString prints the code, while priority comes from the base class.
 */
using Planet.Enums.Thread;
using Planet.Service.Network;
using protocol;

namespace Planet.Model.Network.Protobuf.Event
{
	internal class HandActionFailedEvent : ProtoEvent
	{
		private pHandActionFailedEvent _event;

		public override pMessage.Type GetEventType()
		{
			return pMessage.Type.HAND_ACTION_FAILED_EVENT;
		}

		public override void SetProtoEvent(pMessage message)
		{
			CheckMessageType(message);
			// The field is overwritten only if the envelope holds this payload.
			if (message.hand_action_failed_event != null)
			{
				_event = message.hand_action_failed_event;
			}
		}

		public override void ProcessEvent(IProcessEventService processEventService)
		{
			processEventService.ProcessHandActionFailedEvent(_event.error_code);
		}

		public override ProtoEvent Create()
		{
			return new HandActionFailedEvent();
		}

		public override bool Logging
		{
            get {
                return true;
            }
		}

		public override string ToString ()
		{
			return string.Format ("{0}: [error_code:{1}]",GetEventType(), _event.error_code);
		}
	}
}
