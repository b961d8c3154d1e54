using System.Collections.Generic;
using ProtoBuf;

namespace protocol
{
    // Action payloads: what the client sends, one pMessage field each.

    /// <summary>
    /// Opens the conversation with the client's protocol version.
    /// </summary>
    [ProtoContract]
    public class pSetupProtocolAction : Extensible
    {
        [ProtoMember(1)] public int protocol_version;
    }

    /// <summary>
    /// Logs in with exactly one of the two credentials, as type says.
    /// </summary>
    [ProtoContract]
    public class pLoginAction : Extensible
    {
        [ProtoMember(1)] public pCredentialsType type;
        [ProtoMember(2)] public pGuestLoginCredentials guest_login_credentials;
        [ProtoMember(3)] public pFacebookLoginCredentials facebook_login_credentials;
    }

    /// <summary>
    /// Registers with exactly one of the two credentials, as type says.
    /// </summary>
    [ProtoContract]
    public class pRegisterAction : Extensible
    {
        [ProtoMember(1)] public pCredentialsType type;
        [ProtoMember(2)] public pGuestRegisterCredentials guest_register_credentials;
        [ProtoMember(3)] public pFacebookRegisterCredentials facebook_register_credentials;
    }

    /// <summary>
    /// Resumes a session after a reconnect.
    /// </summary>
    [ProtoContract]
    public class pRestoreUserSessionAction : Extensible
    {
        [ProtoMember(1)] public long user_id;
        [ProtoMember(2)] public long session_secret;
    }

    /// <summary>Ends the session.</summary>
    [ProtoContract] public class pLogoutAction : Extensible { }

    /// <summary>Keeps the connection alive.</summary>
    [ProtoContract] public class pPingAction : Extensible { }

    /// <summary>Says the client is going away.</summary>
    [ProtoContract] public class pDisconnectAction : Extensible { }

    /// <summary>Leaves the map for the main menu.</summary>
    [ProtoContract] public class pLeaveMapAction : Extensible { }

    /// <summary>Says the player's world is built and the player is in play.</summary>
    [ProtoContract] public class pPlayerActivatedAction : Extensible { }

    /// <summary>
    /// A chat line.
    /// </summary>
    [ProtoContract]
    public class pChatAction : Extensible
    {
        [ProtoMember(1)] public string message;
    }

    /// <summary>
    /// Asks for a new nickname.
    /// </summary>
    [ProtoContract]
    public class pChangeNicknameAction : Extensible
    {
        [ProtoMember(1)] public string nickname;
    }

    /// <summary>
    /// Asks for another skin.
    /// </summary>
    [ProtoContract]
    public class pChangeSkinAction : Extensible
    {
        [ProtoMember(1)] public int skin;
    }

    /// <summary>
    /// Buys an exchange for coins.
    /// </summary>
    [ProtoContract]
    public class pExchangeAction : Extensible
    {
        [ProtoMember(1)] public int exchange_id;
        [ProtoMember(2)] public int amount;
    }

    /// <summary>
    /// A hand gesture with the held item.
    /// </summary>
    [ProtoContract]
    public class pHandAction : Extensible
    {
        [ProtoMember(1)] public HandGesture gesture;
        [ProtoMember(2)] public int item;
    }

    /// <summary>
    /// Joins the map at the last position, or at chunk_position when that is set.
    /// </summary>
    [ProtoContract]
    public class pJoinMapAction : Extensible
    {
        [ProtoMember(1)] public bool should_restore_last_position;
        [ProtoMember(2)] public pChunkPosition chunk_position;
    }

    /// <summary>
    /// The player's new position.
    /// </summary>
    [ProtoContract]
    public class pPlayerMoveAction : Extensible
    {
        [ProtoMember(1)] public pMapPosition player_position;
        [ProtoMember(2)] public long moved_at;
        [ProtoMember(3)] public bool is_landing;
    }

    /// <summary>
    /// Puts a block (type 0 removes one); block_index and block_tdl are packed by TDLBlockParser.
    /// </summary>
    [ProtoContract]
    public class pPutBlockAction : Extensible
    {
        [ProtoMember(1)] public pChunkPosition chunk_position;
        [ProtoMember(2)] public int block_index;
        [ProtoMember(3)] public int block_tdl;
    }

    /// <summary>
    /// Uses the block at block_index, such as a door.
    /// </summary>
    [ProtoContract]
    public class pUseBlockAction : Extensible
    {
        [ProtoMember(1)] public pChunkPosition chunk_position;
        [ProtoMember(2)] public int block_index;
    }

    /// <summary>
    /// Asks for the data and changes of these chunks.
    /// </summary>
    [ProtoContract]
    public class pSubscribeChunksAction : Extensible
    {
        [ProtoMember(1)] public List<pChunkPosition> chunk_positions { get; } = new List<pChunkPosition>();
    }

    /// <summary>
    /// Stops the data of these chunks.
    /// </summary>
    [ProtoContract]
    public class pUnsubscribeChunksAction : Extensible
    {
        [ProtoMember(1)] public List<pChunkPosition> chunk_positions { get; } = new List<pChunkPosition>();
    }

    /// <summary>
    /// Teleports to a chunk or to a player; with neither set, to the spawn.
    /// </summary>
    [ProtoContract]
    public class pTeleportAction : Extensible
    {
        [ProtoMember(1)] public pChunkPosition target_chunk_position;
        [ProtoMember(2)] public long target_user_id;
    }

    /// <summary>
    /// A Google Play purchase receipt (iOS sends the same).
    /// </summary>
    [ProtoContract]
    public class pGooglePlayPurchaseAction : Extensible
    {
        [ProtoMember(1)] public string receipt;
    }

    /// <summary>
    /// An Amazon purchase receipt.
    /// </summary>
    [ProtoContract]
    public class pAmazonPurchaseAction : Extensible
    {
        [ProtoMember(1)] public string receipt;
    }

    /// <summary>
    /// An App Store purchase receipt.
    /// </summary>
    [ProtoContract]
    public class pAppStorePurchaseAction : Extensible
    {
        [ProtoMember(1)] public string receipt;
        [ProtoMember(2)] public bool is_sandbox;
    }
}
