using System.IO;
using Planet.Enums;
using Planet.Model.Network.Protobuf;
using ProtoBuf;
using protocol;

namespace Planet
{
    /// <summary>
    /// A message to the server: each action fills its payload field of Msg in its constructor.
    /// </summary>
    public abstract class ProtoAction
    {
        private static readonly WrldSerializer Serializer = new WrldSerializer();

        protected readonly pMessage Msg = new pMessage();

        public abstract pMessage.Type ProtoActionType { get; }

        /// <summary>
        /// The payload this action set in Msg.
        /// </summary>
        protected abstract IExtensible ProtoMessage { get; }

        /// <summary>
        /// The game states in which the action may be sent.
        /// </summary>
        public abstract GameState RequiredGameState { get; }

        public virtual bool Logging
        {
            get { return false; }
        }

        /// <summary>
        /// Whether the player did it; only such actions reset the idle timer.
        /// </summary>
        public virtual bool IsHumanAction
        {
            get { return true; }
        }

        /// <summary>
        /// Writes the message framed as on the wire: its length as four big-endian bytes, then the
        /// pMessage.
        /// </summary>
        public void Serialize(Stream stream)
        {
            Msg.type = ProtoActionType;
            Serializer.SerializeWithLengthPrefix(stream, Msg, typeof(pMessage), PrefixStyle.Fixed32BigEndian, 0);
        }

        public override string ToString()
        {
            return ProtoActionType.ToString();
        }
    }
}
