using System;
using System.IO;
using ProtoBuf;
using ProtoBuf.Meta;

namespace Planet.Model.Network.Protobuf
{
    /// <summary>
    /// The protocol's serializer, with the API of a precompiled protobuf-net model; here it is
    /// protobuf-net's runtime model built from the [ProtoContract] classes in namespace protocol.
    /// </summary>
    public class WrldSerializer
    {
        private static readonly RuntimeTypeModel Model = RuntimeTypeModel.Default;

        /// <summary>
        /// Reads one length-prefixed message. The end of the stream is the peer closing the link, so
        /// it is thrown as an IOException, which the reader treats as a lost connection.
        /// </summary>
        public object DeserializeWithLengthPrefix(Stream source, object value, Type type, PrefixStyle style, int fieldNumber)
        {
            object message = Model.DeserializeWithLengthPrefix(source, value, type, style, fieldNumber);
            if (message == null)
                throw new EndOfStreamException("The connection was closed by the peer.");
            return message;
        }

        /// <summary>
        /// Writes one message after its length, in a single write to the stream.
        /// </summary>
        public void SerializeWithLengthPrefix(Stream destination, object value, Type type, PrefixStyle style, int fieldNumber)
        {
            Model.SerializeWithLengthPrefix(destination, value, type, style, fieldNumber);
        }
    }
}
