using System;
using Planet.Enums.Thread;
using Planet.Service.Network;
using protocol;

namespace Planet.Model.Network.Protobuf.Event
{
    /// <summary>
    /// A message from the server. The parser keeps one prototype per message type, fills a
    /// Create()d copy with SetProtoEvent, and the reader queues ProcessEvent on the thread
    /// controller with EventPriority and TaskType.
    /// </summary>
    public abstract class ProtoEvent
    {
        public abstract pMessage.Type GetEventType();

        public abstract void SetProtoEvent(pMessage message);

        public abstract void ProcessEvent(IProcessEventService processEventService);

        public abstract ProtoEvent Create();

        public virtual bool Logging
        {
            get { return false; }
        }

        public virtual Priority EventPriority
        {
            get { return Priority.Normal; }
        }

        public virtual TaskType TaskType
        {
            get { return TaskType.Default; }
        }

        /// <summary>
        /// Throws when the message is not of this event's type, so the parser drops it.
        /// </summary>
        protected void CheckMessageType(pMessage message)
        {
            if (message.type != GetEventType())
            {
                throw new ArgumentException(GetType().Name + " cannot take a " + message.type + " message");
            }
        }

        public override string ToString()
        {
            return GetEventType().ToString();
        }
    }
}
