using System.Collections.Generic;
using ProtoBuf;

namespace protocol
{
    /// <summary>
    /// A chunk's column position; either axis may be negative.
    /// </summary>
    [ProtoContract]
    public partial class pChunkPosition : Extensible
    {
        [ProtoMember(1, DataFormat = DataFormat.ZigZag)] public int x;
        [ProtoMember(2, DataFormat = DataFormat.ZigZag)] public int z;
    }

    /// <summary>
    /// A player's place: the chunk, the position inside it, and yaw and pitch (256 steps a turn).
    /// </summary>
    [ProtoContract]
    public partial class pMapPosition : Extensible
    {
        [ProtoMember(1)] public pChunkPosition chunk_position;
        [ProtoMember(2)] public float x;
        [ProtoMember(3)] public float y;
        [ProtoMember(4)] public float z;
        [ProtoMember(5)] public int yaw;
        [ProtoMember(6)] public int pitch;
    }

    /// <summary>
    /// The own player on joining a map.
    /// </summary>
    [ProtoContract]
    public class pPlayerInfo : Extensible
    {
        [ProtoMember(1)] public pMapPosition position;
    }

    /// <summary>
    /// A player's armour; the client passes it on unread.
    /// </summary>
    [ProtoContract]
    public class pArmor : Extensible
    {
    }

    /// <summary>
    /// An exchange the user already owns.
    /// </summary>
    [ProtoContract]
    public class pExchangedItem : Extensible
    {
        [ProtoMember(1)] public int exchange_id;
    }

    /// <summary>
    /// The logged-in user's account.
    /// </summary>
    [ProtoContract]
    public class pUserAccountInfo : Extensible
    {
        [ProtoMember(1)] public long user_id;
        [ProtoMember(2)] public string nickname;
        [ProtoMember(3)] public int skin;
        [ProtoMember(4)] public long coins;
        [ProtoMember(5)] public List<pExchangedItem> exchanged_items { get; } = new List<pExchangedItem>();
        [ProtoMember(6)] public pChunkPosition last_position;
        [ProtoMember(7)] public long regular_bonus_time_left;
    }

    /// <summary>
    /// A store item bought with coins; parent_id ties a skin to its pack.
    /// </summary>
    [ProtoContract]
    public class pExchange : Extensible
    {
        [ProtoMember(1)] public int id;
        [ProtoMember(2)] public string key;
        [ProtoMember(3)] public int parent_id;
        [ProtoMember(4)] public long price;
        [ProtoMember(5)] public long revenue_amount;
        [ProtoMember(6)] public ExchangeType type;
    }

    /// <summary>
    /// A store item bought with money through the app store.
    /// </summary>
    [ProtoContract]
    public class pProduct : Extensible
    {
        [ProtoMember(1)] public int id;
        [ProtoMember(2)] public string sku;
        [ProtoMember(3)] public string description;
        [ProtoMember(4)] public float price;
        [ProtoMember(5)] public string price_string;
        [ProtoMember(6)] public long revenue_amount;
    }

    /// <summary>
    /// The server's settings, sent when the protocol is set up; purchase_retry_interval is in ms.
    /// </summary>
    [ProtoContract]
    public class pProtocolSettings : Extensible
    {
        [ProtoMember(1)] public bool is_update_needed;
        [ProtoMember(2)] public string market_url;
        [ProtoMember(3)] public string facebook_app_id;
        [ProtoMember(4)] public int idle_timeout_in_sec;
        [ProtoMember(5)] public int keep_alive_timeout_in_sec;
        [ProtoMember(6)] public int ping_interval_in_sec;
        [ProtoMember(7)] public int max_chat_message_length;
        [ProtoMember(8)] public int max_nickname_length;
        [ProtoMember(9)] public int min_nickname_length;
        [ProtoMember(10)] public int max_subscribed_chunks;
        [ProtoMember(11)] public int min_time_between_move_actions_in_millis;
        [ProtoMember(12)] public List<pExchange> exchanges { get; } = new List<pExchange>();
        [ProtoMember(13)] public List<pProduct> products { get; } = new List<pProduct>();
        [ProtoMember(14)] public long purchase_retry_interval;
        [ProtoMember(15)] public bool purchase_removes_ads;
        [ProtoMember(16)] public bool disable_new_block_types;
    }

    /// <summary>
    /// Guest credentials: given by a guest registration, sent back to log in.
    /// </summary>
    [ProtoContract]
    public class pGuestLoginCredentials : Extensible
    {
        [ProtoMember(1)] public long id;
        [ProtoMember(2)] public string auth_key;
        [ProtoMember(3)] public string device_id;
    }

    /// <summary>
    /// Facebook credentials: given by a Facebook registration, sent back to log in.
    /// </summary>
    [ProtoContract]
    public class pFacebookLoginCredentials : Extensible
    {
        [ProtoMember(1)] public long id;
        [ProtoMember(2)] public string facebook_id;
        [ProtoMember(3)] public string auth_key;
        [ProtoMember(4)] public string device_id;
    }

    /// <summary>
    /// A guest registration; the nickname is optional.
    /// </summary>
    [ProtoContract]
    public class pGuestRegisterCredentials : Extensible
    {
        [ProtoMember(1)] public string device_id;
        [ProtoMember(2)] public string nickname;
    }

    /// <summary>
    /// A Facebook registration.
    /// </summary>
    [ProtoContract]
    public class pFacebookRegisterCredentials : Extensible
    {
        [ProtoMember(1)] public string facebook_id;
        [ProtoMember(2)] public string nickname;
        [ProtoMember(3)] public string access_token;
        [ProtoMember(4)] public string device_id;
    }
}
