using System.Collections.Generic;
using System.IO;
using System.Linq;
using Planet.Model.Network.Protobuf.Action;
using Planet.Tools.Map;
using ProtoBuf;
using protocol;
using Xunit;

namespace Planet.Tests
{
    /// <summary>
    /// The wire protocol: actions framed as the server reads them, and server frames parsed into
    /// events that reach ProcessEventService's events.
    /// </summary>
    public class ProtocolTests
    {
        [Fact]
        public void ActionFrameReadsBackAsItsMessage()
        {
            var stream = new MemoryStream();
            new RegisterAction("device", "Steve").Serialize(stream);
            new SubscribeChunksAction(new List<Vector2i> { new Vector2i(-3, 4), new Vector2i(0, -1) }).Serialize(stream);

            var bytes = stream.ToArray();
            var length = (bytes[0] << 24) | (bytes[1] << 16) | (bytes[2] << 8) | bytes[3];
            stream.Position = 0;
            var register = Serializer.DeserializeWithLengthPrefix<pMessage>(stream, PrefixStyle.Fixed32BigEndian);
            Assert.Equal(4 + length, stream.Position);
            Assert.Equal(pMessage.Type.register_action, register.type);
            Assert.Equal(pCredentialsType.GUEST, register.register_action.type);
            Assert.Equal("Steve", register.register_action.guest_register_credentials.nickname);
            Assert.Equal("device", register.register_action.guest_register_credentials.device_id);
            Assert.Null(register.register_action.facebook_register_credentials);

            var subscribe = Serializer.DeserializeWithLengthPrefix<pMessage>(stream, PrefixStyle.Fixed32BigEndian);
            Assert.Equal(pMessage.Type.SUBSCRIBE_CHUNKS_ACTION, subscribe.type);
            Assert.Equal(new[] { -3, 4, 0, -1 }, subscribe.subscribe_chunks_action.chunk_positions.SelectMany(p => new[] { p.x, p.z }));
            Assert.Null(subscribe.register_action);
            Assert.Equal(stream.Length, stream.Position);
        }
    }
}
