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
        private long _timeOrigin = 6000;
        private readonly Dictionary<pMessage.Type, (Need, Action<Connection, User, object>)> _handlers;
        private TcpListener _tcp;
        private int _udtHandle = -1;
        private bool _running;

        public GameServer(string host = "127.0.0.1", int port = 443)
        {
            Host = host;
            Port = port;
            Log = Console.WriteLine;
            _handlers = Handlers();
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
                // A UDT listener closed moments ago keeps its port for about 3 seconds.
                for (int tries = 0; (_udtHandle = Udt._Listen(Host, Port)) < 0 && tries < 10; tries++)
                    Thread.Sleep(500);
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

        private enum Need
        {
            Nothing,
            Login,
            Map
        }

        /// <summary>Actions whose payload carries nothing; every other one must have its payload.</summary>
        private static readonly pMessage.Type[] Bare =
        {
            pMessage.Type.ping_action, pMessage.Type.disconnect_action, pMessage.Type.logout_action,
            pMessage.Type.leave_map_action, pMessage.Type.player_activated_action
        };

        /// <summary>Who answers each action, and whether it needs a login or a joined map first.</summary>
        private Dictionary<pMessage.Type, (Need, Action<Connection, User, object>)> Handlers()
        {
            return new Dictionary<pMessage.Type, (Need, Action<Connection, User, object>)>
            {
                [pMessage.Type.ping_action] = (Need.Nothing, (c, u, p) => c.Send(pMessage.Type.PING_EVENT)),
                [pMessage.Type.disconnect_action] = (Need.Nothing, (c, u, p) => c.Close()),
                [pMessage.Type.setup_protocol_action] = (Need.Nothing, (c, u, p) => Setup(c, (pSetupProtocolAction)p)),
                [pMessage.Type.register_action] = (Need.Nothing, (c, u, p) => Register(c, (pRegisterAction)p)),
                [pMessage.Type.login_action] = (Need.Nothing, (c, u, p) => Login(c, (pLoginAction)p)),
                [pMessage.Type.restore_user_session_action] = (Need.Nothing, (c, u, p) => Restore(c, (pRestoreUserSessionAction)p)),
                [pMessage.Type.logout_action] = (Need.Login, (c, u, p) => Logout(c, u)),
                [pMessage.Type.change_nickname_action] = (Need.Login, (c, u, p) => ChangeNickname(c, u, ((pChangeNicknameAction)p).nickname)),
                [pMessage.Type.change_skin_action] = (Need.Login, (c, u, p) => ChangeSkin(c, u, ((pChangeSkinAction)p).skin)),
                [pMessage.Type.exchange_action] = (Need.Login, (c, u, p) => Exchange(c, u, (pExchangeAction)p)),
                [pMessage.Type.google_play_purchase_action] = (Need.Login, (c, u, p) => RefusePurchase(c, ((pGooglePlayPurchaseAction)p).receipt)),
                [pMessage.Type.amazon_purchase_action] = (Need.Login, (c, u, p) => RefusePurchase(c, ((pAmazonPurchaseAction)p).receipt)),
                [pMessage.Type.app_store_purchase_action] = (Need.Login, (c, u, p) => RefusePurchase(c, ((pAppStorePurchaseAction)p).receipt)),
                [pMessage.Type.join_map_action] = (Need.Login, (c, u, p) => JoinMap(c, u, (pJoinMapAction)p)),
                [pMessage.Type.leave_map_action] = (Need.Map, (c, u, p) => LeaveMap(c, u)),
                [pMessage.Type.player_activated_action] = (Need.Map, (c, u, p) => { }),
                [pMessage.Type.SUBSCRIBE_CHUNKS_ACTION] = (Need.Map, (c, u, p) => Subscribe(c, u, ((pSubscribeChunksAction)p).chunk_positions)),
                [pMessage.Type.UNSUBSCRIBE_CHUNKS_ACTION] = (Need.Map, (c, u, p) => Unsubscribe(c, u, ((pUnsubscribeChunksAction)p).chunk_positions)),
                [pMessage.Type.player_move_action] = (Need.Map, (c, u, p) => Move(c, u, ((pPlayerMoveAction)p).player_position)),
                [pMessage.Type.put_block_action] = (Need.Map, (c, u, p) => PutBlock(c, u, (pPutBlockAction)p)),
                [pMessage.Type.USE_BLOCK_ACTION] = (Need.Map, (c, u, p) => UseBlock(c, u, (pUseBlockAction)p)),
                [pMessage.Type.hand_action] = (Need.Map, (c, u, p) => Hand(c, u, (pHandAction)p)),
                [pMessage.Type.chat_action] = (Need.Map, (c, u, p) => Chat(c, u, ((pChatAction)p).message)),
                [pMessage.Type.TELEPORT_ACTION] = (Need.Map, (c, u, p) => Teleport(c, u, (pTeleportAction)p))
            };
        }

        /// <summary>Answers one action; one the client can't send now is refused with ACTION_FAILED.</summary>
        private void Handle(Connection c, pMessage message)
        {
            object payload = Connection.Payload(message);
            lock (_lock)
            {
                var user = c.User;
                var error = !_handlers.TryGetValue(message.type, out var handler) || payload == null && !Bare.Contains(message.type) ? ActionError.InvalidRequest
                    : handler.Item1 != Need.Nothing && user == null ? ActionError.UserNotLoggedIn
                    : handler.Item1 == Need.Map && !user.OnMap ? ActionError.InvalidRequest : ActionError.undefined;
                if (error == ActionError.undefined)
                    handler.Item2(c, user, payload);
                else
                    ActionFailed(c, message.type, error);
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
