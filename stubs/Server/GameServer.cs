// Stand-in for the game server: listening over TCP and UDT, the accounts and players it keeps, and who answers which action. See README.md.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using ProtoBuf;
using protocol;

namespace Planet.Server
{
    /// <summary>
    /// The game-server stand-in. Listens on host:port over TCP and, through the udtex library, over
    /// UDT; each client gets its own reader thread, and every action is handled under one lock.
    /// Everything it keeps (accounts, sessions, players, changed blocks) lives in memory.
    /// </summary>
    public partial class GameServer
    {
        private readonly object _lock = new object();
        private readonly List<Connection> _connections = new List<Connection>();
        private readonly Dictionary<long, User> _users = new Dictionary<long, User>();
        private readonly World _world = new World();
        private readonly Random _random = new Random();
        private readonly DateTime _started = DateTime.UtcNow;
        private TcpListener _tcp;
        private int _udtHandle = -1;
        private bool _running;

        public GameServer(string host = "127.0.0.1", int port = 443)
        {
            Host = host;
            Port = port;
            Log = Console.WriteLine;
        }

        public string Host { get; private set; }

        public int Port { get; private set; }

        /// <summary>Whether UDT clients are accepted too; false when the udtex library could not listen.</summary>
        public bool UdtListening
        {
            get { return _udtHandle >= 0; }
        }

        /// <summary>Where the server reports connections and its start; Console.WriteLine unless set.</summary>
        public Action<string> Log { get; set; }

        /// <summary>Starts listening; throws when the TCP port can't be had. A UDT failure only is logged.</summary>
        public GameServer Start()
        {
            var address = IPAddress.TryParse(Host, out var ip) ? ip : Dns.GetHostAddresses(Host)[0];
            _tcp = new TcpListener(address, Port);
            _tcp.Start();
            _running = true;
            Run(() =>
            {
                while (_running)
                    Serve(Connection.OverTcp(_tcp.AcceptSocket()));
            });
            try
            {
                _udtHandle = Udt._Listen(Host, Port);
                if (_udtHandle < 0)
                    Log("UDT can't listen (" + Udt.LastError + "); serving TCP only");
            }
            catch (Exception e) when (e is DllNotFoundException || e is EntryPointNotFoundException || e is BadImageFormatException)
            {
                Log("UDT library udtex not usable (" + e.Message + "); serving TCP only");
            }
            if (UdtListening)
            {
                int handle = _udtHandle;
                Run(() =>
                {
                    for (int client; _running && (client = Udt._Accept(handle)) >= 0;)
                        Serve(Connection.OverUdt(client));
                });
            }
            Log(string.Format("Game server listening on {0}:{1} (TCP{2})", Host, Port, UdtListening ? " and UDT" : ""));
            return this;
        }

        /// <summary>Stops listening and closes every client link.</summary>
        public void Stop()
        {
            _running = false;
            _tcp?.Stop();
            if (UdtListening)
                Udt._CloseSocket(_udtHandle);
            _udtHandle = -1;
            lock (_lock)
            {
                foreach (var connection in _connections.ToList())
                    connection.Close();
            }
        }

        private static void Run(Action loop)
        {
            new Thread(() =>
            {
                try
                {
                    loop();
                }
                catch (Exception)
                {
                    // The listener or the link was closed.
                }
            }) { IsBackground = true }.Start();
        }

        private void Serve(Connection connection)
        {
            Log("connected: " + connection.Name);
            lock (_lock)
                _connections.Add(connection);
            Run(() =>
            {
                try
                {
                    for (pMessage message; (message = connection.Read()) != null;)
                    {
                        try
                        {
                            Handle(connection, message);
                        }
                        catch (Exception e)
                        {
                            Log(connection.Name + ": " + message.type + " failed: " + e.Message);
                        }
                    }
                }
                finally
                {
                    Drop(connection);
                }
            });
        }

        /// <summary>A link ended: the player leaves the others' view but keeps the session for a restore.</summary>
        private void Drop(Connection connection)
        {
            connection.Close();
            lock (_lock)
            {
                _connections.Remove(connection);
                var user = connection.User;
                if (user != null && user.Connection == connection)
                {
                    user.Connection = null;
                    if (user.OnMap)
                        SendToOthers(user, pMessage.Type.NEIGHBOUR_REMOVED, () => new pNeighbourRemovedEvent { player_id = user.Id });
                }
            }
            Log("disconnected: " + connection.Name);
        }

        /// <summary>Answers one action. Account actions need a login, map actions a joined map.</summary>
        private void Handle(Connection c, pMessage message)
        {
            object payload = Connection.Payload(message);
            lock (_lock)
            {
                var user = c.User;
                switch (message.type)
                {
                    case pMessage.Type.ping_action:
                        c.Send(pMessage.Type.PING_EVENT, new pPingEvent());
                        return;
                    case pMessage.Type.disconnect_action:
                        c.Close();
                        return;
                    case pMessage.Type.logout_action:
                    case pMessage.Type.leave_map_action:
                    case pMessage.Type.player_activated_action:
                        break;
                    default:
                        if (payload == null)
                        {
                            ActionFailed(c, message.type, ActionError.InvalidRequest);
                            return;
                        }
                        break;
                }
                switch (message.type)
                {
                    case pMessage.Type.setup_protocol_action:
                        Setup(c, (pSetupProtocolAction)payload);
                        return;
                    case pMessage.Type.register_action:
                        Register(c, (pRegisterAction)payload);
                        return;
                    case pMessage.Type.login_action:
                        Login(c, (pLoginAction)payload);
                        return;
                    case pMessage.Type.restore_user_session_action:
                        Restore(c, (pRestoreUserSessionAction)payload);
                        return;
                }
                if (user == null)
                {
                    ActionFailed(c, message.type, ActionError.UserNotLoggedIn);
                    return;
                }
                switch (message.type)
                {
                    case pMessage.Type.logout_action:
                        Logout(c, user);
                        return;
                    case pMessage.Type.change_nickname_action:
                        ChangeNickname(c, user, ((pChangeNicknameAction)payload).nickname);
                        return;
                    case pMessage.Type.change_skin_action:
                        ChangeSkin(c, user, ((pChangeSkinAction)payload).skin);
                        return;
                    case pMessage.Type.exchange_action:
                        Exchange(c, user, (pExchangeAction)payload);
                        return;
                    case pMessage.Type.google_play_purchase_action:
                        RefusePurchase(c, ((pGooglePlayPurchaseAction)payload).receipt);
                        return;
                    case pMessage.Type.amazon_purchase_action:
                        RefusePurchase(c, ((pAmazonPurchaseAction)payload).receipt);
                        return;
                    case pMessage.Type.app_store_purchase_action:
                        RefusePurchase(c, ((pAppStorePurchaseAction)payload).receipt);
                        return;
                    case pMessage.Type.join_map_action:
                        JoinMap(c, user, (pJoinMapAction)payload);
                        return;
                }
                if (!user.OnMap)
                {
                    ActionFailed(c, message.type, ActionError.InvalidRequest);
                    return;
                }
                switch (message.type)
                {
                    case pMessage.Type.leave_map_action:
                        LeaveMap(user);
                        c.Send(pMessage.Type.MAP_LEFT);
                        return;
                    case pMessage.Type.player_activated_action:
                        return;
                    case pMessage.Type.SUBSCRIBE_CHUNKS_ACTION:
                        Subscribe(c, user, ((pSubscribeChunksAction)payload).chunk_positions);
                        return;
                    case pMessage.Type.UNSUBSCRIBE_CHUNKS_ACTION:
                        Unsubscribe(c, user, ((pUnsubscribeChunksAction)payload).chunk_positions);
                        return;
                    case pMessage.Type.player_move_action:
                        Move(c, user, ((pPlayerMoveAction)payload).player_position);
                        return;
                    case pMessage.Type.put_block_action:
                        PutBlock(c, user, (pPutBlockAction)payload);
                        return;
                    case pMessage.Type.USE_BLOCK_ACTION:
                        UseBlock(c, user, (pUseBlockAction)payload);
                        return;
                    case pMessage.Type.hand_action:
                        Hand(c, user, (pHandAction)payload);
                        return;
                    case pMessage.Type.chat_action:
                        Chat(c, user, ((pChatAction)payload).message);
                        return;
                    case pMessage.Type.TELEPORT_ACTION:
                        Teleport(c, user, (pTeleportAction)payload);
                        return;
                }
                ActionFailed(c, message.type, ActionError.InvalidRequest);
            }
        }

        private static void ActionFailed(Connection c, pMessage.Type action, ActionError error)
        {
            c.Send(pMessage.Type.ACTION_FAILED, new pActionFailedEvent { action_type = (int)action, error_code = error });
        }

        /// <summary>The players on the map, other than the given one, whose client is connected.</summary>
        private IEnumerable<User> Others(User user)
        {
            return _users.Values.Where(u => u != user && u.OnMap && u.Connection != null).ToList();
        }

        private void SendToOthers(User user, pMessage.Type type, Func<IExtensible> payload)
        {
            foreach (var other in Others(user))
                other.Connection.Send(type, payload());
        }
    }

    /// <summary>An account, its session and, while on the map, its player.</summary>
    internal sealed class User
    {
        public long Id;
        public string Nickname, AuthKey, DeviceId, FacebookId;
        public int Skin;
        public long Coins;
        public long SessionSecret;
        public readonly List<int> Exchanged = new List<int>();
        public Connection Connection;
        public bool OnMap;
        public pMapPosition Position;
        public int HandItem;
        public DateTime LastTeleport;
        public readonly HashSet<(int, int)> Chunks = new HashSet<(int, int)>();
    }
}
