using System.Collections.Generic;
using ProtoBuf;

namespace protocol
{
    // Event payloads: what the server sends, one pMessage field each. A failure carries the error
    // code and, where the client needs it, what the failure concerns.

    /// <summary>The protocol is set up; the server's settings.</summary>
    [ProtoContract]
    public class pSetupProtocolSucceededEvent : Extensible
    {
        [ProtoMember(1)] public pProtocolSettings protocol_settings;
    }

    /// <summary>The protocol was refused, with where to get a newer client.</summary>
    [ProtoContract]
    public class pSetupProtocolFailedEvent : Extensible
    {
        [ProtoMember(1)] public ActionError error_code;
        [ProtoMember(2)] public string market_url;
    }

    /// <summary>A registration succeeded: the credentials to log in with.</summary>
    [ProtoContract]
    public class pRegisterSucceededEvent : Extensible
    {
        [ProtoMember(1)] public pCredentialsType type;
        [ProtoMember(2)] public pGuestLoginCredentials guest_login_credentials;
        [ProtoMember(3)] public pFacebookLoginCredentials facebook_login_credentials;
    }

    /// <summary>A registration failed, with nicknames the server would accept.</summary>
    [ProtoContract]
    public class pRegisterFailedEvent : Extensible
    {
        [ProtoMember(1)] public ActionError error_code;
        [ProtoMember(2)] public List<string> suggested_nicknames { get; } = new List<string>();
    }

    /// <summary>A login succeeded; session_secret is never 0.</summary>
    [ProtoContract]
    public class pLoginSucceededEvent : Extensible
    {
        [ProtoMember(1)] public pUserAccountInfo user_account_info;
        [ProtoMember(2)] public long session_secret;
    }

    /// <summary>A login failed; a ban says how long it still lasts, in ms.</summary>
    [ProtoContract]
    public class pLoginFailedEvent : Extensible
    {
        [ProtoMember(1)] public ActionError error_code;
        [ProtoMember(2)] public long ban_time_left;
    }

    /// <summary>The session was restored; is_on_map is followed by a map rejoin.</summary>
    [ProtoContract]
    public class pRestoreSessionSucceededEvent : Extensible
    {
        [ProtoMember(1)] public pUserAccountInfo user_account_info;
        [ProtoMember(2)] public bool is_on_map;
        [ProtoMember(3)] public long session_secret;
    }

    /// <summary>The session could not be restored.</summary>
    [ProtoContract] public class pRestoreSessionFailedEvent : Extensible { [ProtoMember(1)] public ActionError error_code; }

    /// <summary>The logout is done.</summary>
    [ProtoContract] public class pLogoutSucceededEvent : Extensible { }

    /// <summary>The server ended the session.</summary>
    [ProtoContract]
    public class pRemoteLogoutEvent : Extensible
    {
        [ProtoMember(1)] public pRemoteLogoutReason reason;
    }

    /// <summary>The account changed (coins, items).</summary>
    [ProtoContract]
    public class pUserAccountUpdatedEvent : Extensible
    {
        [ProtoMember(1)] public pUserAccountInfo user_account_info;
    }

    /// <summary>A message from the server to show.</summary>
    [ProtoContract]
    public class pNotificationMessageEvent : Extensible
    {
        [ProtoMember(1)] public string message;
    }

    /// <summary>A bonus was granted.</summary>
    [ProtoContract]
    public class pBonusGrantedEvent : Extensible
    {
        [ProtoMember(1)] public pBonusType type;
        [ProtoMember(2)] public long amount;
    }

    /// <summary>Some action was refused; action_type is its pMessage.Type number.</summary>
    [ProtoContract]
    public class pActionFailedEvent : Extensible
    {
        [ProtoMember(1)] public int action_type;
        [ProtoMember(2)] public ActionError error_code;
    }

    /// <summary>The map is joined, with the player's position and the world time.</summary>
    [ProtoContract]
    public class pJoinMapSucceededEvent : Extensible
    {
        [ProtoMember(1)] public pPlayerInfo player_info;
        [ProtoMember(2)] public long tick;
    }

    /// <summary>The map could not be joined.</summary>
    [ProtoContract] public class pJoinMapFailedEvent : Extensible { [ProtoMember(1)] public ActionError error_code; }

    /// <summary>The map could not be left.</summary>
    [ProtoContract] public class pLeaveMapFailedEvent : Extensible { [ProtoMember(1)] public ActionError error_code; }

    /// <summary>After a restored session: the player, the chunks the server holds subscribed, the time.</summary>
    [ProtoContract]
    public class pMapRejoinedEvent : Extensible
    {
        [ProtoMember(1)] public pPlayerInfo player_info;
        [ProtoMember(2)] public List<pChunkPosition> subscribed_chunks { get; } = new List<pChunkPosition>();
        [ProtoMember(3)] public long tick;
    }

    /// <summary>
    /// A chunk's blocks: packed_tdls is gzip of the block, data and light planes; left empty, the
    /// event only updates is_spawn and renter_id.
    /// </summary>
    [ProtoContract]
    public class pChunkDataEvent : Extensible
    {
        [ProtoMember(1)] public pChunkPosition chunk_position;
        [ProtoMember(2)] public byte[] packed_tdls;
        [ProtoMember(3)] public bool is_spawn;
        [ProtoMember(4)] public long renter_id;
        [ProtoMember(5)] public long changes_ttl;
    }

    /// <summary>A subscription was refused, with the chunks the server holds subscribed.</summary>
    [ProtoContract]
    public class pSubscribeChunksFailedEvent : Extensible
    {
        [ProtoMember(1)] public ActionError error_code;
        [ProtoMember(2)] public List<pChunkPosition> subscribed_chunks { get; } = new List<pChunkPosition>();
    }

    /// <summary>An unsubscription was refused.</summary>
    [ProtoContract] public class pUnsubscribeChunksFailedEvent : Extensible { [ProtoMember(1)] public ActionError error_code; }

    /// <summary>A block was put by player_id; block_index and block_tdl as in pPutBlockAction.</summary>
    [ProtoContract]
    public class pPutBlockEvent : Extensible
    {
        [ProtoMember(1)] public pChunkPosition chunk_position;
        [ProtoMember(2)] public int block_index;
        [ProtoMember(3)] public int block_tdl;
        [ProtoMember(4)] public long player_id;
    }

    /// <summary>A block could not be put.</summary>
    [ProtoContract] public class pPutBlockFailedEvent : Extensible { [ProtoMember(1)] public ActionError error_code; }

    /// <summary>A block could not be used.</summary>
    [ProtoContract] public class pUseBlockFailedEvent : Extensible { [ProtoMember(1)] public ActionError error_code; }

    /// <summary>The server moved the player.</summary>
    [ProtoContract]
    public class pPositionChangedEvent : Extensible
    {
        [ProtoMember(1)] public pMapPosition player_position;
    }

    /// <summary>A move was refused; the position to go back to.</summary>
    [ProtoContract]
    public class pPlayerMoveFailedEvent : Extensible
    {
        [ProtoMember(1)] public ActionError error_code;
        [ProtoMember(2)] public pMapPosition player_position;
    }

    /// <summary>The world time, in ticks.</summary>
    [ProtoContract]
    public class pUpdateTickEvent : Extensible
    {
        [ProtoMember(1)] public long tick;
    }

    /// <summary>The teleport is done; the new position.</summary>
    [ProtoContract]
    public class pTeleportSucceededEvent : Extensible
    {
        [ProtoMember(1)] public pMapPosition player_position;
    }

    /// <summary>A teleport was refused.</summary>
    [ProtoContract] public class pTeleportFailedEvent : Extensible { [ProtoMember(1)] public ActionError error_code; }

    /// <summary>Another player came near.</summary>
    [ProtoContract]
    public class pNeighbourAddedEvent : Extensible
    {
        [ProtoMember(1)] public long player_id;
        [ProtoMember(2)] public string player_nickname;
        [ProtoMember(3)] public int player_skin;
        [ProtoMember(4)] public int player_hand_item;
        [ProtoMember(5)] public pMapPosition player_position;
    }

    /// <summary>Another player went away.</summary>
    [ProtoContract]
    public class pNeighbourRemovedEvent : Extensible
    {
        [ProtoMember(1)] public long player_id;
    }

    /// <summary>Another player moved.</summary>
    [ProtoContract]
    public class pPlayerMoveEvent : Extensible
    {
        [ProtoMember(1)] public long player_id;
        [ProtoMember(2)] public pMapPosition player_position;
        [ProtoMember(3)] public bool is_instant;
    }

    /// <summary>Another player made a hand gesture; item is set for CHANGE_WEAPON.</summary>
    [ProtoContract]
    public class pHandEvent : Extensible
    {
        [ProtoMember(1)] public long player_id;
        [ProtoMember(2)] public HandGesture gesture;
        [ProtoMember(3)] public int item;
    }

    /// <summary>A hand gesture was refused.</summary>
    [ProtoContract] public class pHandActionFailedEvent : Extensible { [ProtoMember(1)] public ActionError error_code; }

    /// <summary>Another player changed skin or armour.</summary>
    [ProtoContract]
    public class pPlayerUpdatedEvent : Extensible
    {
        [ProtoMember(1)] public long player_id;
        [ProtoMember(2)] public pArmor armor;
        [ProtoMember(3)] public int skin;
    }

    /// <summary>A chat line from player_id, the sender's own included.</summary>
    [ProtoContract]
    public class pChatEvent : Extensible
    {
        [ProtoMember(1)] public long player_id;
        [ProtoMember(2)] public string message;
    }

    /// <summary>A chat line was refused.</summary>
    [ProtoContract] public class pChatFailedEvent : Extensible { [ProtoMember(1)] public ActionError error_code; }

    /// <summary>The nickname was changed.</summary>
    [ProtoContract]
    public class pChangeNicknameSucceededEvent : Extensible
    {
        [ProtoMember(1)] public string nickname;
    }

    /// <summary>The nickname was refused.</summary>
    [ProtoContract] public class pChangeNicknameFailedEvent : Extensible { [ProtoMember(1)] public ActionError error_code; }

    /// <summary>The skin was changed.</summary>
    [ProtoContract]
    public class pChangeSkinSucceededEvent : Extensible
    {
        [ProtoMember(1)] public int skin;
    }

    /// <summary>The skin change was refused.</summary>
    [ProtoContract] public class pChangeSkinFailedEvent : Extensible { [ProtoMember(1)] public ActionError error_code; }

    /// <summary>An exchange was bought.</summary>
    [ProtoContract]
    public class pExchangeSucceededEvent : Extensible
    {
        [ProtoMember(1)] public int exchange_id;
    }

    /// <summary>An exchange was refused.</summary>
    [ProtoContract]
    public class pExchangeFailedEvent : Extensible
    {
        [ProtoMember(1)] public ActionError error_code;
        [ProtoMember(2)] public int exchange_id;
    }

    /// <summary>A purchase receipt was accepted, for these products.</summary>
    [ProtoContract]
    public class pPurchaseSucceededEvent : Extensible
    {
        [ProtoMember(1)] public string receipt;
        [ProtoMember(2)] public List<int> product_ids { get; } = new List<int>();
    }

    /// <summary>A purchase receipt was refused; should_retry keeps it for a later try.</summary>
    [ProtoContract]
    public class pPurchaseFailedEvent : Extensible
    {
        [ProtoMember(1)] public ActionError error_code;
        [ProtoMember(2)] public string receipt;
        [ProtoMember(3)] public bool should_retry;
    }
}
