/*
 * Checks both directions of the client's wire format. Actions written by the game's action classes
 * are read back with protobuf-net's big-endian length-prefixed reader. Server messages are framed
 * by hand, parsed by ProtoEventParser and processed against a ProcessEventService. Each step
 * attaches a handler that fills a local array, delivers one message, then compares the array.
 * Handlers added with += stay attached, so later steps in the same test rely on each message type
 * raising only its own event.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Planet.Model.Network.Protobuf;
using Planet.Model.Network.Protobuf.Action;
using Planet.Service.Network;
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
        /// <summary>
        /// xUnit builds a new instance for each test, so every test starts with its own parser and
        /// event service, and handlers from one test never fire in another.
        /// </summary>
        private readonly ProtoEventParser _parser = new ProtoEventParser();
        private readonly ProcessEventService _events = new ProcessEventService();

        /// <summary>
        /// Frames a message as the server does: its length as four big-endian bytes, then the body.
        /// </summary>
        private static byte[] Frame(pMessage message)
        {
            var body = new MemoryStream();
            Serializer.Serialize(body, message);
            // The prefix counts only the serialized body; the four length bytes are not included.
            var length = (int)body.Length;
            // Each shift followed by a byte cast keeps eight bits, most significant first; a
            // 300-byte body gives the prefix 0, 0, 1, 44.
            return new[] { (byte)(length >> 24), (byte)(length >> 16), (byte)(length >> 8), (byte)length }
                .Concat(body.ToArray()).ToArray();
        }

        /// <summary>
        /// Parses one framed message and processes the event; returns the event's class name.
        /// </summary>
        private string Deliver(pMessage message)
        {
            // Parse reads one prefix and its body from the stream; a null result fails the test
            // here, before ProcessEvent is called.
            var protoEvent = _parser.Parse(new MemoryStream(Frame(message)));
            Assert.NotNull(protoEvent);
            // The asserts right after each Deliver rely on the handlers having run before this
            // call returns.
            protoEvent.ProcessEvent(_events);
            // Returning the class name lets callers check which event class the parser chose for a
            // message type.
            return protoEvent.GetType().Name;
        }

        private static pMapPosition Position(int chunkX, int chunkZ, float x)
        {
            // Only the chunk coordinates and x vary; y and yaw stay at 70 and 64, which the
            // teleport check reads back.
            return new pMapPosition { chunk_position = new pChunkPosition { x = chunkX, z = chunkZ }, x = x, y = 70, yaw = 64 };
        }

        [Fact]
        public void ActionFrameReadsBackAsItsMessage()
        {
            var stream = new MemoryStream();
            // Both actions go into one stream back to back, so the reads below also check that
            // each frame ends exactly where the next begins.
            new RegisterAction("device", "Steve").Serialize(stream);
            new SubscribeChunksAction(new List<Vector2i> { new Vector2i(-3, 4), new Vector2i(0, -1) }).Serialize(stream);

            var bytes = stream.ToArray();
            // The first four bytes, read big-endian, give the first body's length.
            var length = (bytes[0] << 24) | (bytes[1] << 16) | (bytes[2] << 8) | bytes[3];
            stream.Position = 0;
            var register = Serializer.DeserializeWithLengthPrefix<pMessage>(stream, PrefixStyle.Fixed32BigEndian);
            // After the first read the position is 4 + length, so the prefix is the fixed four
            // bytes and covers only the body.
            Assert.Equal(4 + length, stream.Position);
            Assert.Equal(pMessage.Type.register_action, register.type);
            // A register action built from a device id and a nickname is expected to carry guest
            // credentials, with the Facebook credentials left unset.
            Assert.Equal(pCredentialsType.GUEST, register.register_action.type);
            Assert.Equal("Steve", register.register_action.guest_register_credentials.nickname);
            Assert.Equal("device", register.register_action.guest_register_credentials.device_id);
            Assert.Null(register.register_action.facebook_register_credentials);

            var subscribe = Serializer.DeserializeWithLengthPrefix<pMessage>(stream, PrefixStyle.Fixed32BigEndian);
            Assert.Equal(pMessage.Type.SUBSCRIBE_CHUNKS_ACTION, subscribe.type);
            // Each chunk position is flattened to x then z, so this checks both the order and the
            // negative values.
            Assert.Equal(new[] { -3, 4, 0, -1 }, subscribe.subscribe_chunks_action.chunk_positions.SelectMany(p => new[] { p.x, p.z }));
            Assert.Null(subscribe.register_action);
            // Reaching the end of the stream shows that exactly two frames were written.
            Assert.Equal(stream.Length, stream.Position);
        }

        [Fact]
        public void SessionEventsReachTheirHandlers()
        {
            object[] got = null;
            // object[] equality also compares element types, so the expected array's 99L requires
            // the secret to arrive as a long, while -2 stays an int.
            _events.LoginSucceeded += (info, secret) => got = new object[] { info.nickname, info.last_position.x, secret };
            var login = new pLoginSucceededEvent
            {
                user_account_info = new pUserAccountInfo { nickname = "Alex", last_position = new pChunkPosition { x = -2 } },
                session_secret = 99
            };
            Assert.Equal("LoginSucceeded", Deliver(new pMessage { type = pMessage.Type.LOGIN_SUCCEEDED, login_succeeded_event = login }));
            Assert.Equal(new object[] { "Alex", -2, 99L }, got);

            _events.SetupProtocolSucceeded += settings => got = new object[] { settings.ping_interval_in_sec };
            var setup = new pSetupProtocolSucceededEvent { protocol_settings = new pProtocolSettings { ping_interval_in_sec = 5 } };
            Deliver(new pMessage { type = pMessage.Type.SETUP_PROTOCOL_SUCCEEDED, setup_protocol_succeeded_event = setup });
            Assert.Equal(new object[] { 5 }, got);

            _events.RegisterSucceeded += (facebook, guest) => got = new object[] { facebook, guest.id, guest.auth_key };
            var register = new pRegisterSucceededEvent { guest_login_credentials = new pGuestLoginCredentials { id = 12, auth_key = "key" } };
            Deliver(new pMessage { type = pMessage.Type.REGISTER_SUCCEEDED, register_succeeded_event = register });
            // Only guest credentials are sent, so the Facebook argument is null; the id must
            // arrive as a long.
            Assert.Equal(new object[] { null, 12L, "key" }, got);
        }

        [Fact]
        public void MapEventsReachTheirHandlers()
        {
            object[] got = null;
            // The handler gets a position exposing X and Z, together with the raw event, whose
            // renter id is compared as a long.
            _events.ChunkDataEvent += (position, data) => got = new object[] { position.X, position.Z, data.packed_tdls.Length, data.renter_id };
            var chunk = new pChunkDataEvent { chunk_position = new pChunkPosition { x = -5, z = 7 }, packed_tdls = new byte[] { 1, 2, 3 }, renter_id = 8 };
            Assert.Equal("ChunkDataEvent", Deliver(new pMessage { type = pMessage.Type.CHUNK_DATA, chunk_data_event = chunk }));
            Assert.Equal(new object[] { -5, 7, 3, 8L }, got);

            _events.EnemyMoved += (id, position, instant) => got = new object[] { id, position.chunk_position.z, position.x, instant };
            var move = new pPlayerMoveEvent { player_id = 4, player_position = Position(1, -9, 2.5f), is_instant = true };
            // An ENEMY_MOVE_EVENT message carries its data in the player_move_event field, and the
            // parser is expected to build an EnemyMoveEvent from it.
            Assert.Equal("EnemyMoveEvent", Deliver(new pMessage { type = pMessage.Type.ENEMY_MOVE_EVENT, player_move_event = move }));
            Assert.Equal(new object[] { 4, -9, 2.5f, true }, got);

            _events.TeleportSucceeded += position => got = new object[] { position.chunk_position.x, position.yaw };
            var teleport = new pTeleportSucceededEvent { player_position = Position(-6, 0, 1) };
            Deliver(new pMessage { type = pMessage.Type.TELEPORT_SUCCEEDED, teleport_succeeded_event = teleport });
            Assert.Equal(new object[] { -6, 64 }, got);
        }

        [Fact]
        public void BlockEventsReachTheirHandlers()
        {
            object[] got = null;
            _events.ModifiedBlock += (block, player) => got = new object[] { block.x, block.y, block.z, block.chunkX, block.chunkZ, block.blockType, block.BlockData, player };
            var put = new pPutBlockEvent
            {
                chunk_position = new pChunkPosition { x = -1, z = 3 },
                block_index = 1 * 4096 + 2 * 256 + 65,
                block_tdl = 17 | 5 << 16,
                player_id = 6
            };
            Assert.Equal("PutBlockEvent", Deliver(new pMessage { type = pMessage.Type.PUT_BLOCK, put_block_event = put }));
            // The chunk coordinates come back as shorts, with the sign kept for -1.
            Assert.Equal(new object[] { (short)1, (short)65, (short)2, (short)-1, (short)3, (byte)17, (byte)5, 6 }, got);

            _events.PutBlockFailedEvent += error => got = new object[] { error };
            var failed = new pPutBlockFailedEvent { error_code = ActionError.SpawnZoneRestriction };
            Deliver(new pMessage { type = pMessage.Type.PUT_BLOCK_FAILED, put_block_failed_event = failed });
            Assert.Equal(new object[] { ActionError.SpawnZoneRestriction }, got);
        }

        [Fact]
        public void ChatEventsReachTheirHandlers()
        {
            object[] got = null;
            _events.ChatMessageReceived += (player, text) => got = new object[] { player, text };
            Assert.Equal("ProtoChatEvent", Deliver(new pMessage { type = pMessage.Type.CHAT_EVENT, chat_event = new pChatEvent { player_id = 3, message = "hi" } }));
            Assert.Equal(new object[] { 3, "hi" }, got);

            _events.ChatFailedEventReceived += error => got = new object[] { error };
            Deliver(new pMessage { type = pMessage.Type.CHAT_FAILED, chat_failed_event = new pChatFailedEvent { error_code = ActionError.BAD_WORD } });
            // The error the handler receives is compared with a differently named ActionError
            // member from the one that was sent.
            Assert.Equal(new object[] { ActionError.BadWord }, got);
        }

        [Fact]
        public void StoreEventsReachTheirHandlers()
        {
            object[] got = null;
            _events.ExchangeFailedEvent += (error, id) => got = new object[] { error, id };
            var exchange = new pExchangeFailedEvent { error_code = ActionError.InsufficientBalance, exchange_id = 21 };
            Assert.Equal("ExchangeFailedEvent", Deliver(new pMessage { type = pMessage.Type.EXCHANGE_FAILED, exchange_failed_event = exchange }));
            // As with chat, the error passed on is checked against a different ActionError name
            // than the one that was sent.
            Assert.Equal(new object[] { ActionError.NotEnoughCoinsError, 21 }, got);

            _events.PurchaseSucceeded += (receipt, products) => got = new object[] { receipt, products.Sum() };
            var purchase = new pPurchaseSucceededEvent { receipt = "r1" };
            purchase.product_ids.AddRange(new[] { 2, 3 });
            Deliver(new pMessage { type = pMessage.Type.PURCHASE_SUCCEEDED, purchase_succeeded_event = purchase });
            // The product ids 2 and 3 reach the handler as a sequence that sums to 5.
            Assert.Equal(new object[] { "r1", 5 }, got);

            _events.UserAccountUpdated += account => got = new object[] { account.coins, account.exchanged_items.Single().exchange_id };
            var account = new pUserAccountInfo { coins = 300 };
            account.exchanged_items.Add(new pExchangedItem { exchange_id = 21 });
            Deliver(new pMessage { type = pMessage.Type.USER_ACCOUNT_UPDATED, user_account_updated_event = new pUserAccountUpdatedEvent { user_account_info = account } });
            // Coins compare as the long 300; the single exchanged item's id compares as an int.
            Assert.Equal(new object[] { 300L, 21 }, got);
        }

        [Fact]
        public void UnregisteredFrameIsDroppedAndTheNextReads()
        {
            var stream = new MemoryStream();
            var unregistered = new pMessage
            {
                type = pMessage.Type.LEAVE_MAP_FAILED_EVENT,
                leave_map_failed_event = new pLeaveMapFailedEvent { error_code = ActionError.InvalidRequest }
            };
            // Both frames are written before rewinding, so the parser reads them in order from one
            // stream.
            stream.Write(Frame(unregistered));
            stream.Write(Frame(new pMessage { type = pMessage.Type.PING_EVENT }));
            stream.Position = 0;

            // With no event class for this message type, Parse returns null but still consumes the
            // whole frame.
            Assert.Null(_parser.Parse(stream));
            // The next Parse reads the ping cleanly, which shows the dropped frame's body was
            // skipped in full.
            Assert.Equal("PingEvent", _parser.Parse(stream).GetType().Name);
            // At the end of the stream Parse throws rather than returning null, so a null result
            // can only mean a dropped frame.
            Assert.Throws<EndOfStreamException>(() => _parser.Parse(stream));
        }
    }
}
