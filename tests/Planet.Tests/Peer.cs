/*
 * Joins a second player to the test server over its own TCP link for tests that need another
 * player. The constructor registers as a guest, logs in with the credentials sent back, joins the
 * map at chunk 0, 0 and subscribes to that chunk, waiting for each reply before the next step. A
 * background thread reads length-prefixed protobuf messages into a blocking queue, and Await takes
 * from that queue. Dispose closes the socket, which ends the reader thread.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Net.Sockets;
using System.Threading;
using ProtoBuf;
using protocol;

namespace Planet.Tests
{
    /// <summary>A second player: a guest on its own protocol link to the server stand-in, on the map at chunk 0, 0.</summary>
    internal sealed class Peer : IDisposable
    {
        private readonly TcpClient _tcp = new TcpClient();
        private readonly BlockingCollection<pMessage> _received = new BlockingCollection<pMessage>();

        public Peer(string nickname = null)
        {
            _tcp.Connect(GameHarness.Host, 443);
            new Thread(Read) { IsBackground = true }.Start();
            Send(pMessage.Type.setup_protocol_action, new pSetupProtocolAction { protocol_version = 17 });
            Send(pMessage.Type.register_action, new pRegisterAction { type = pCredentialsType.GUEST, guest_register_credentials = new pGuestRegisterCredentials { device_id = nickname ?? "peer", nickname = nickname } });
            var credentials = Await(pMessage.Type.REGISTER_SUCCEEDED).register_succeeded_event.guest_login_credentials;
            // Logs in with the same device id used for registration.
            credentials.device_id = nickname ?? "peer";
            Send(pMessage.Type.login_action, new pLoginAction { type = pCredentialsType.GUEST, guest_login_credentials = credentials });
            // Await returns null after ten seconds, so a missing reply stops the constructor with
            // an exception here.
            Id = (int)Await(pMessage.Type.LOGIN_SUCCEEDED).login_succeeded_event.user_account_info.user_id;
            Send(pMessage.Type.join_map_action, new pJoinMapAction { chunk_position = new pChunkPosition() });
            Await(pMessage.Type.JOIN_MAP_SUCCEEDED);
            var subscribe = new pSubscribeChunksAction();
            subscribe.chunk_positions.Add(new pChunkPosition());
            Send(pMessage.Type.SUBSCRIBE_CHUNKS_ACTION, subscribe);
            Await(pMessage.Type.CHUNK_DATA);
        }

        public int Id { get; private set; }

        public void Send(pMessage.Type type, IExtensible payload)
        {
            var message = new pMessage { type = type };
            // The payload goes into the first public field of pMessage whose type is the payload's
            // type; First throws when there is none.
            typeof(pMessage).GetFields().First(f => f.FieldType == payload.GetType()).SetValue(message, payload);
            // Each message is framed by a four-byte big-endian length, the same framing Read
            // expects.
            Serializer.SerializeWithLengthPrefix(_tcp.GetStream(), message, PrefixStyle.Fixed32BigEndian);
        }

        /// <summary>The next message of the type (meeting the condition) within 10 seconds, or null.</summary>
        public pMessage Await(pMessage.Type type, Func<pMessage, bool> condition = null)
        {
            // The remaining time is clamped at zero so TryTake gets no negative timeout; messages
            // taken that do not match are dropped, not put back.
            for (DateTime end = DateTime.UtcNow.AddSeconds(10); _received.TryTake(out var m, end - DateTime.UtcNow > TimeSpan.Zero ? end - DateTime.UtcNow : TimeSpan.Zero);)
            {
                if (m.type == type && (condition == null || condition(m)))
                    return m;
            }
            return null;
        }

        private void Read()
        {
            try
            {
                // Reading stops when the stream ends (null) or throws once the socket is closed.
                for (pMessage m; (m = Serializer.DeserializeWithLengthPrefix<pMessage>(_tcp.GetStream(), PrefixStyle.Fixed32BigEndian)) != null;)
                    _received.Add(m);
            }
            catch (Exception)
            {
                // The link was closed.
            }
        }

        public void Dispose()
        {
            _tcp.Close();
        }
    }
}
