/*
 * Defines the envelope for every message in both directions, a type number plus one payload field.
 * ProtoAction fills one action field in its constructor, then Serialize sets type and writes the
 * envelope through WrldSerializer. WrldSerializer reads incoming envelopes the same way. Each
 * event class runs CheckMessageType, then copies its own event field, leaving it null when the
 * field is absent. Action and event numbers sit on either side of 100, which holds the type field,
 * so a payload can never share a field number with it.
 */
using ProtoBuf;

namespace protocol
{
    /// <summary>
    /// The one message on the wire, both ways: its type, and the payload field of that type. On the
    /// wire each is preceded by its length as four big-endian bytes. Field N carries the payload of
    /// type N.
    /// </summary>
    [ProtoContract]
    public class pMessage : Extensible
    {
        /// <summary>
        /// Actions (client to server) take 1-99, events (server to client) 101 and up. Where the
        /// event parser registers an event under one name and its event class reports another,
        /// the two names are one number.
        /// </summary>
        public enum Type
        {
            /// <summary>
            /// Action numbers 1-24 are the same as the payload field numbers 1-24 below.
            /// ProtoAction.Serialize sets type from ProtoActionType just before writing, so an
            /// action's constructor only needs to fill its payload.
            /// </summary>
            setup_protocol_action = 1,
            login_action = 2,
            register_action = 3,
            restore_user_session_action = 4,
            logout_action = 5,
            ping_action = 6,
            disconnect_action = 7,
            leave_map_action = 8,
            player_activated_action = 9,
            chat_action = 10,
            change_nickname_action = 11,
            change_skin_action = 12,
            exchange_action = 13,
            hand_action = 14,
            join_map_action = 15,
            player_move_action = 16,
            put_block_action = 17,
            /// <summary>
            /// The casing here differs from its neighbours, but only the number goes on the wire.
            /// Renaming a member is harmless; renumbering one breaks the exchange with the server.
            /// </summary>
            USE_BLOCK_ACTION = 18,
            SUBSCRIBE_CHUNKS_ACTION = 19,
            UNSUBSCRIBE_CHUNKS_ACTION = 20,
            TELEPORT_ACTION = 21,
            google_play_purchase_action = 22,
            amazon_purchase_action = 23,
            app_store_purchase_action = 24,
            /// <summary>
            /// Events start at 101, which keeps 100 free for the type field.
            /// </summary>
            SETUP_PROTOCOL_SUCCEEDED = 101,
            SETUP_PROTOCOL_FAILED = 102,
            REGISTER_SUCCEEDED = 103,
            REGISTER_FAILED = 104,
            LOGIN_SUCCEEDED = 105,
            /// <summary>
            /// An alias and its original have the same value, so a C# switch cannot list both as
            /// case labels: the compiler rejects them as duplicates.
            /// </summary>
            LOGIN_SUCCEEDED_EVENT = LOGIN_SUCCEEDED,
            LOGIN_FAILED = 106,
            LOGIN_FAILED_EVENT = LOGIN_FAILED,
            RESTORE_SESSION_SUCCEEDED = 107,
            RESTORE_SESSION_FAILED = 108,
            LOGOUT_SUCCEEDED = 109,
            LOGOUT_SUCCEEDED_EVENT = LOGOUT_SUCCEEDED,
            REMOTE_LOGOUT = 110,
            USER_ACCOUNT_UPDATED = 111,
            NOTIFICATION_MESSAGE = 112,
            BONUS_GRANTED = 113,
            BONUS_GRANTED_EVENT = BONUS_GRANTED,
            /// <summary>
            /// No payload field is numbered 114, so a ping event carries only its type.
            /// </summary>
            PING_EVENT = 114,
            ACTION_FAILED = 115,
            ACTION_FAILED_EVENT = ACTION_FAILED,
            JOIN_MAP_SUCCEEDED = 116,
            JOIN_MAP_SUCCEEDED_EVENT = JOIN_MAP_SUCCEEDED,
            JOIN_MAP_FAILED = 117,
            JOIN_MAP_FAILED_EVENT = JOIN_MAP_FAILED,
            /// <summary>
            /// No field is numbered 118 either, so MAP_LEFT also arrives with every payload field
            /// null.
            /// </summary>
            MAP_LEFT = 118,
            MAP_LEFT_EVENT = MAP_LEFT,
            LEAVE_MAP_FAILED_EVENT = 119,
            MAP_REJOINED = 120,
            MAP_REJOINED_EVENT = MAP_REJOINED,
            CHUNK_DATA = 121,
            CHUNK_DATA_EVENT = CHUNK_DATA,
            SUBSCRIBE_CHUNKS_FAILED = 122,
            UNSUBSCRIBE_CHUNKS_FAILED = 123,
            PUT_BLOCK = 124,
            PUT_BLOCK_FAILED = 125,
            USE_BLOCK_FAILED = 126,
            POSITION_CHANGED = 127,
            PLAYER_MOVE_FAILED = 128,
            /// <summary>
            /// Its payload is update_tick_event at field 129, even though the names do not match.
            /// </summary>
            UPDATE_TIMEOUT_TIME = 129,
            TELEPORT_SUCCEEDED = 130,
            TELEPORT_FAILED = 131,
            NEIGHBOUR_ADDED = 132,
            NEIGHBOUR_ADDED_EVENT = NEIGHBOUR_ADDED,
            NEIGHBOUR_REMOVED = 133,
            NEIGHBOUR_REMOVED_EVENT = NEIGHBOUR_REMOVED,
            /// <summary>
            /// ENEMY_MOVE_EVENT is the same number, and both names read player_move_event at field
            /// 134.
            /// </summary>
            PLAYER_MOVE_EVENT = 134,
            ENEMY_MOVE_EVENT = PLAYER_MOVE_EVENT,
            HAND_EVENT = 135,
            HAND_ACTION_FAILED = 136,
            HAND_ACTION_FAILED_EVENT = HAND_ACTION_FAILED,
            PLAYER_UPDATED = 137,
            CHAT_EVENT = 138,
            CHAT_FAILED = 139,
            CHANGE_NICKNAME_SUCCEEDED = 140,
            CHANGE_NICKNAME_SUCCEEDED_EVENT = CHANGE_NICKNAME_SUCCEEDED,
            CHANGE_NICKNAME_FAILED = 141,
            CHANGE_NICKNAME_FAILED_EVENT = CHANGE_NICKNAME_FAILED,
            CHANGE_SKIN_SUCCEEDED = 142,
            CHANGE_SKIN_SUCCEEDED_EVENT = CHANGE_SKIN_SUCCEEDED,
            CHANGE_SKIN_FAILED = 143,
            CHANGE_SKIN_FAILED_EVENT = CHANGE_SKIN_FAILED,
            EXCHANGE_SUCCEEDED = 144,
            EXCHANGE_SUCCEEDED_EVENT = EXCHANGE_SUCCEEDED,
            EXCHANGE_FAILED = 145,
            EXCHANGE_FAILED_EVENT = EXCHANGE_FAILED,
            PURCHASE_SUCCEEDED = 146,
            PURCHASE_FAILED = 147
        }

        /// <summary>
        /// IsRequired makes protobuf-net write the type even when it holds the default 0, which no
        /// member here uses. Field 100 falls between the action fields (1-24) and the event fields
        /// (101-147).
        /// </summary>
        [ProtoMember(100, IsRequired = true)] public Type type;

        /// <summary>
        /// Action payloads: a ProtoAction fills just one of these. protobuf-net skips null
        /// reference members, so only that payload is written.
        /// </summary>
        [ProtoMember(1)] public pSetupProtocolAction setup_protocol_action;
        [ProtoMember(2)] public pLoginAction login_action;
        [ProtoMember(3)] public pRegisterAction register_action;
        [ProtoMember(4)] public pRestoreUserSessionAction restore_user_session_action;
        [ProtoMember(5)] public pLogoutAction logout_action;
        [ProtoMember(6)] public pPingAction ping_action;
        [ProtoMember(7)] public pDisconnectAction disconnect_action;
        [ProtoMember(8)] public pLeaveMapAction leave_map_action;
        /// <summary>
        /// The camel-case name exists only on the C# side; the wire uses field 9, the same as
        /// player_activated_action's type number.
        /// </summary>
        [ProtoMember(9)] public pPlayerActivatedAction playerActivatedAction;
        [ProtoMember(10)] public pChatAction chat_action;
        [ProtoMember(11)] public pChangeNicknameAction change_nickname_action;
        [ProtoMember(12)] public pChangeSkinAction change_skin_action;
        [ProtoMember(13)] public pExchangeAction exchange_action;
        [ProtoMember(14)] public pHandAction hand_action;
        [ProtoMember(15)] public pJoinMapAction join_map_action;
        [ProtoMember(16)] public pPlayerMoveAction player_move_action;
        [ProtoMember(17)] public pPutBlockAction put_block_action;
        [ProtoMember(18)] public pUseBlockAction use_block_action;
        [ProtoMember(19)] public pSubscribeChunksAction subscribe_chunks_action;
        [ProtoMember(20)] public pUnsubscribeChunksAction unsubscribe_chunks_action;
        [ProtoMember(21)] public pTeleportAction teleport_action;
        [ProtoMember(22)] public pGooglePlayPurchaseAction google_play_purchase_action;
        [ProtoMember(23)] public pAmazonPurchaseAction amazon_purchase_action;
        [ProtoMember(24)] public pAppStorePurchaseAction app_store_purchase_action;

        /// <summary>
        /// Event payloads: an incoming message normally carries just the field matching its type.
        /// An event class that reads a field it was not sent gets null, and fails later in
        /// ProcessEvent.
        /// </summary>
        [ProtoMember(101)] public pSetupProtocolSucceededEvent setup_protocol_succeeded_event;
        [ProtoMember(102)] public pSetupProtocolFailedEvent setup_protocol_failed_event;
        [ProtoMember(103)] public pRegisterSucceededEvent register_succeeded_event;
        [ProtoMember(104)] public pRegisterFailedEvent register_failed_event;
        [ProtoMember(105)] public pLoginSucceededEvent login_succeeded_event;
        [ProtoMember(106)] public pLoginFailedEvent login_failed_event;
        [ProtoMember(107)] public pRestoreSessionSucceededEvent restore_session_succeeded_event;
        [ProtoMember(108)] public pRestoreSessionFailedEvent restore_session_failed_event;
        [ProtoMember(109)] public pLogoutSucceededEvent logout_succeeded_event;
        [ProtoMember(110)] public pRemoteLogoutEvent remote_logout_event;
        /// <summary>
        /// UserAccountUpdatedEvent passes this field's user_account_info to the handler on the main
        /// thread, and the event is logged.
        /// </summary>
        [ProtoMember(111)] public pUserAccountUpdatedEvent user_account_updated_event;
        [ProtoMember(112)] public pNotificationMessageEvent notification_message_event;
        [ProtoMember(113)] public pBonusGrantedEvent bonus_granted_event;
        [ProtoMember(115)] public pActionFailedEvent action_failed_event;
        [ProtoMember(116)] public pJoinMapSucceededEvent join_map_succeeded_event;
        [ProtoMember(117)] public pJoinMapFailedEvent join_map_failed_event;
        [ProtoMember(119)] public pLeaveMapFailedEvent leave_map_failed_event;
        [ProtoMember(120)] public pMapRejoinedEvent map_rejoined_event;
        [ProtoMember(121)] public pChunkDataEvent chunk_data_event;
        [ProtoMember(122)] public pSubscribeChunksFailedEvent subscribe_chunks_failed_event;
        [ProtoMember(123)] public pUnsubscribeChunksFailedEvent unsubscribe_chunks_failed_event;
        [ProtoMember(124)] public pPutBlockEvent put_block_event;
        [ProtoMember(125)] public pPutBlockFailedEvent put_block_failed_event;
        /// <summary>
        /// UseBlockFailed reads this field and forwards only error_code to the handler.
        /// </summary>
        [ProtoMember(126)] public pUseBlockFailedEvent use_block_failed_event;
        [ProtoMember(127)] public pPositionChangedEvent position_changed_event;
        [ProtoMember(128)] public pPlayerMoveFailedEvent player_move_failed_event;
        /// <summary>
        /// This is the payload of UPDATE_TIMEOUT_TIME (129).
        /// </summary>
        [ProtoMember(129)] public pUpdateTickEvent update_tick_event;
        [ProtoMember(130)] public pTeleportSucceededEvent teleport_succeeded_event;
        [ProtoMember(131)] public pTeleportFailedEvent teleport_failed_event;
        [ProtoMember(132)] public pNeighbourAddedEvent neighbour_added_event;
        [ProtoMember(133)] public pNeighbourRemovedEvent neighbour_removed_event;
        [ProtoMember(134)] public pPlayerMoveEvent player_move_event;
        [ProtoMember(135)] public pHandEvent hand_event;
        [ProtoMember(136)] public pHandActionFailedEvent hand_action_failed_event;
        [ProtoMember(137)] public pPlayerUpdatedEvent player_updated_event;
        [ProtoMember(138)] public pChatEvent chat_event;
        [ProtoMember(139)] public pChatFailedEvent chat_failed_event;
        [ProtoMember(140)] public pChangeNicknameSucceededEvent change_nickname_succeeded_event;
        [ProtoMember(141)] public pChangeNicknameFailedEvent change_nickname_failed_event;
        [ProtoMember(142)] public pChangeSkinSucceededEvent change_skin_succeeded_event;
        [ProtoMember(143)] public pChangeSkinFailedEvent change_skin_failed_event;
        [ProtoMember(144)] public pExchangeSucceededEvent exchange_succeeded_event;
        [ProtoMember(145)] public pExchangeFailedEvent exchange_failed_event;
        [ProtoMember(146)] public pPurchaseSucceededEvent purchase_succeeded_event;
        /// <summary>
        /// Field 147 is the highest number used, the same as PURCHASE_FAILED. Adding a new event
        /// means adding an enum number and a field with that same number.
        /// </summary>
        [ProtoMember(147)] public pPurchaseFailedEvent purchase_failed_event;
    }
}
