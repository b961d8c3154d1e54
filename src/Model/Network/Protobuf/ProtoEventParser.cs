/*
 * Turns a network stream into typed game events. Each Parse call reads one length-prefixed
 * protocol message and looks up the event prototype registered for the message's type in a table
 * built once in the constructor. That prototype's Create supplies the event, and the raw message
 * is then passed in through SetProtoEvent. The prototype table is shared by every Parse call on
 * the instance. IOException and ObjectDisposedException are logged and rethrown to the caller; any
 * other failure, including a message type with no table entry, is logged and becomes a null
 * result.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Planet.Model.Network.Protobuf.Event;
using Planet.Tools;
using protocol;

namespace Planet.Model.Network.Protobuf
{
    /// <summary>
    /// A null return only means no event was produced; the reason is found only in the log.
    /// </summary>
    public class ProtoEventParser : IProtoEventParser
    {
        /// <summary>
        /// Maps each wire message type to one prototype event instance. The prototypes are created
        /// once here and reused across calls, and the event to return is obtained for each message
        /// through Create.
        /// </summary>
        readonly Dictionary<protocol.pMessage.Type, ProtoEvent> _eventsMapping =
            new Dictionary<protocol.pMessage.Type, ProtoEvent>();

        readonly WrldSerializer _wrldSerializer = new WrldSerializer();

        public ProtoEventParser()
        {
            // Dictionary.Add throws ArgumentException on a repeated key, so each message type can
            // be registered only once. A message type with no line here cannot be mapped by Parse.
            _eventsMapping.Add(pMessage.Type.SETUP_PROTOCOL_SUCCEEDED, new SetupProtocolSucceeded());
            _eventsMapping.Add(pMessage.Type.SETUP_PROTOCOL_FAILED, new SetupProtocolFailed());
            _eventsMapping.Add(pMessage.Type.LOGIN_SUCCEEDED, new LoginSucceeded());
            _eventsMapping.Add(pMessage.Type.LOGIN_FAILED, new LoginFailed());
            _eventsMapping.Add(pMessage.Type.LOGOUT_SUCCEEDED, new LogoutSucceeded());
            _eventsMapping.Add(pMessage.Type.NOTIFICATION_MESSAGE, new NotificationMessageEvent());
            _eventsMapping.Add(pMessage.Type.REMOTE_LOGOUT, new RemoteLogoutEvent());
            _eventsMapping.Add(pMessage.Type.JOIN_MAP_SUCCEEDED, new JoinMapSucceeded());
            _eventsMapping.Add(pMessage.Type.JOIN_MAP_FAILED, new JoinMapFailed());
            _eventsMapping.Add(pMessage.Type.BONUS_GRANTED, new BonusGrantedEvent());
            _eventsMapping.Add(pMessage.Type.CHUNK_DATA, new ChunkDataEvent());
            _eventsMapping.Add(pMessage.Type.PUT_BLOCK, new PutBlockEvent());
            _eventsMapping.Add(pMessage.Type.PUT_BLOCK_FAILED, new PutBlockFailedEvent());
            _eventsMapping.Add(pMessage.Type.NEIGHBOUR_ADDED, new NeighbourAddedEvent());
            _eventsMapping.Add(pMessage.Type.NEIGHBOUR_REMOVED, new NeighbourRemovedEvent());
            _eventsMapping.Add(pMessage.Type.HAND_EVENT, new HandEvent());
            _eventsMapping.Add(pMessage.Type.HAND_ACTION_FAILED, new HandActionFailedEvent());
            _eventsMapping.Add(pMessage.Type.USER_ACCOUNT_UPDATED, new UserAccountUpdatedEvent());
            _eventsMapping.Add(pMessage.Type.MAP_LEFT, new MapLeftEvent());
            _eventsMapping.Add(pMessage.Type.SUBSCRIBE_CHUNKS_FAILED, new SubscribeChunksFailedEvent());
            _eventsMapping.Add(pMessage.Type.UNSUBSCRIBE_CHUNKS_FAILED, new UnsubscribeChunksFailedEvent());
            _eventsMapping.Add(pMessage.Type.RESTORE_SESSION_FAILED, new RestoreSessionFailedEvent());
            _eventsMapping.Add(pMessage.Type.RESTORE_SESSION_SUCCEEDED, new RestoreSessionSucceededEvent());
            _eventsMapping.Add(pMessage.Type.REGISTER_SUCCEEDED, new RegisterSucceeded());
            _eventsMapping.Add(pMessage.Type.REGISTER_FAILED, new RegisterFailed());
            _eventsMapping.Add(pMessage.Type.ENEMY_MOVE_EVENT, new EnemyMoveEvent());
            _eventsMapping.Add(pMessage.Type.PING_EVENT, new PingEvent());
            _eventsMapping.Add(pMessage.Type.CHAT_EVENT, new ProtoChatEvent());
            _eventsMapping.Add(pMessage.Type.CHAT_FAILED, new ProtoChatFailedEvent());
            _eventsMapping.Add(pMessage.Type.POSITION_CHANGED, new PositionChangedEvent());
            _eventsMapping.Add(pMessage.Type.PLAYER_MOVE_FAILED, new PlayerMoveFailedEvent());
            _eventsMapping.Add(pMessage.Type.CHANGE_NICKNAME_FAILED, new ChangeNicknameFailedEvent());
            _eventsMapping.Add(pMessage.Type.CHANGE_NICKNAME_SUCCEEDED, new ChangeNicknameSucceededEvent());
            _eventsMapping.Add(pMessage.Type.CHANGE_SKIN_FAILED, new ChangeSkinFailedEvent());
            _eventsMapping.Add(pMessage.Type.CHANGE_SKIN_SUCCEEDED, new ChangeSkinSucceededEvent());
            _eventsMapping.Add(pMessage.Type.TELEPORT_FAILED, new TeleportFailedEvent());
            _eventsMapping.Add(pMessage.Type.TELEPORT_SUCCEEDED, new TeleportSucceededEvent());
            _eventsMapping.Add(pMessage.Type.UPDATE_TIMEOUT_TIME, new UpdateTickEvent());
            _eventsMapping.Add(pMessage.Type.MAP_REJOINED, new MapRejoinedEvent());
            _eventsMapping.Add(pMessage.Type.USE_BLOCK_FAILED, new UseBlockFailed());
            _eventsMapping.Add(pMessage.Type.EXCHANGE_FAILED, new ExchangeFailedEvent());
            _eventsMapping.Add(pMessage.Type.EXCHANGE_SUCCEEDED, new ExchangeSucceededEvent());
            _eventsMapping.Add(pMessage.Type.PURCHASE_SUCCEEDED, new PurchaseSucceededEvent());
            _eventsMapping.Add(pMessage.Type.PURCHASE_FAILED, new PurchaseFailedEvent());
            _eventsMapping.Add(pMessage.Type.PLAYER_UPDATED, new PlayerUpdatedEvent());
            _eventsMapping.Add(pMessage.Type.ACTION_FAILED, new ActionFailedEvent());
        }

        public ProtoEvent Parse(Stream stream)
        {
            try
            {
                // Reads one message whose body is preceded by a four-byte big-endian length, as
                // PrefixStyle.Fixed32BigEndian specifies.
                var message = (pMessage)_wrldSerializer.DeserializeWithLengthPrefix(stream, null, typeof(pMessage),
                    ProtoBuf.PrefixStyle.Fixed32BigEndian, 0);
                if (message != null)
                {
                    // The indexer throws KeyNotFoundException for a type with no registration.
                    // That exception is caught by the general catch below, so an unknown type is
                    // logged there and yields null.
                    var eventType = _eventsMapping[message.type];
                    if (eventType != null)
                    {
                        // Create is called on the shared prototype for every message, and the
                        // message contents are handed over afterwards with SetProtoEvent, so the
                        // returned event carries this message's data.
                        var protoEvent = eventType.Create();
                        protoEvent.SetProtoEvent(message);
                        return protoEvent;
                    }
                    Logger.LogError("Proto event: " + message.type + " not processing.");
                    return null;
                }
                Logger.LogError("Failed to deserialize proto event (event is null).");
                return null;
            }
            catch (IOException ioException)
            {
                // Rethrown after logging so the caller sees the stream failure instead of a null
                // result.
                Logger.LogError("IOException :" + ioException);
                throw;
            }
            catch (ObjectDisposedException ode)
            {
                // A closed or disposed stream is likewise rethrown instead of being reported as a
                // null event.
                Logger.LogError("ObjectDisposedException :" + ode);
                throw;
            }
            catch (Exception e)
            {
                // Any other error, such as bad message bytes or an unregistered type, is not
                // passed on: it is logged and null is returned.
                Logger.LogError("Failed to deserialize ProtoBuff event " + e);
                return null;
            }
        }
    }
}
