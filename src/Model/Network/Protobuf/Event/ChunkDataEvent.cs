/*
 * Delivers one chunk's data from the server. SetProtoEvent keeps the chunk_data_event payload, and
 * ChunkPosition rebuilds the chunk's x and z as a Vector2i. ProcessEvent hands both to the event
 * service. Unlike most events here, it runs with High priority instead of on the main thread and
 * is tagged with the ChunkData task type.
 */
using protocol;
using Planet.Enums.Thread;
using Planet.Service.Network;
using Planet.Tools.Map;

namespace Planet.Model.Network.Protobuf.Event
{
	internal class ChunkDataEvent : ProtoEvent
	{
		private pChunkDataEvent _event;

		public override void SetProtoEvent(pMessage message)
        {
			CheckMessageType(message);

			// An envelope without chunk data returns early and leaves _event as it was;
			// ChunkPosition, ProcessEvent and ToString all read it.
			if (message.chunk_data_event == null)
			{
            	return ;
			}
			_event = message.chunk_data_event;
        }

		public Vector2i ChunkPosition
        {
            // A new Vector2i is built from the payload's x and z on every read.
            get { return new Vector2i(_event.chunk_position.x, _event.chunk_position.z); }
        }

		public override void ProcessEvent(IProcessEventService processEventService)
        {
			processEventService.ProcessChunkDataEvent(ChunkPosition, _event);
        }


		public override ProtoEvent Create()
		{
			return new ChunkDataEvent();
		}

		public override pMessage.Type GetEventType()
		{
			return pMessage.Type.CHUNK_DATA_EVENT;
		}

		public override Priority EventPriority
        {
			get { return Priority.High; }
        }

        public override TaskType TaskType
        {
            get { return TaskType.ChunkData; }
        }

		public override string ToString ()
		{
			return string.Format ("{0}: [Position:{1}]", GetEventType(), ChunkPosition);
		}
	}
}
