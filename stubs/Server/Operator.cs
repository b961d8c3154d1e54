// Stand-in for the game server: what its operator does to it (settings, bans, sending players away, bonuses, notices, a hang). See README.md.
using System;
using System.Collections.Generic;
using protocol;

namespace Planet.Server
{
    public partial class GameServer
    {
        /// <summary>When each banned account's ban ends; DateTime.MaxValue for good.</summary>
        private readonly Dictionary<long, DateTime> _bans = new Dictionary<long, DateTime>();

        /// <summary>Changes the settings a client gets at its next protocol setup, as the server's configuration would.</summary>
        public Action<pProtocolSettings> Configure { get; set; }

        /// <summary>
        /// Bans an account for the time (for good when null; a zero time lifts the ban): its session
        /// ends, its link is closed, and its logins are refused while the ban lasts.
        /// </summary>
        public void Ban(long userId, TimeSpan? time = null)
        {
            lock (_lock)
            {
                _bans[userId] = time.HasValue ? DateTime.UtcNow + time.Value : DateTime.MaxValue;
                if (_users.TryGetValue(userId, out var user))
                {
                    user.SessionSecret = 0;
                    user.Connection?.Close();
                }
            }
        }

        /// <summary>Logs a connected account out from the server's side, telling its client why.</summary>
        public void LogOut(long userId, pRemoteLogoutReason reason)
        {
            lock (_lock)
            {
                if (!_users.TryGetValue(userId, out var user) || user.Connection == null)
                    return;
                var c = user.Connection;
                user.SessionSecret = 0;
                Detach(c);
                c.Send(pMessage.Type.REMOTE_LOGOUT, new pRemoteLogoutEvent { reason = reason });
            }
        }

        /// <summary>Gives an account coins as a bonus and tells its client, if connected.</summary>
        public void GrantBonus(long userId, pBonusType type, long amount)
        {
            lock (_lock)
            {
                var user = _users[userId];
                user.Coins += amount;
                user.Connection?.Send(pMessage.Type.BONUS_GRANTED, new pBonusGrantedEvent { type = type, amount = amount });
                user.Connection?.Send(pMessage.Type.USER_ACCOUNT_UPDATED, new pUserAccountUpdatedEvent { user_account_info = AccountInfo(user) });
            }
        }

        /// <summary>Sends a notice to every connected client.</summary>
        public void Notify(string message)
        {
            lock (_lock)
            {
                foreach (var connection in _connections)
                    connection.Send(pMessage.Type.NOTIFICATION_MESSAGE, new pNotificationMessageEvent { message = message });
            }
        }

        /// <summary>Stops answering the clients connected now, as a hung server would; later clients are answered.</summary>
        public void Hang()
        {
            lock (_lock)
            {
                foreach (var connection in _connections)
                    connection.Hung = true;
            }
        }

        /// <summary>
        /// Carries out an operator's command line: notify TEXT | bonus USER COINS | ban USER [SECONDS]
        /// (0 lifts it) | logout USER device|removed | update [MARKET_URL] (none: no more) | hang.
        /// </summary>
        public void Command(string line)
        {
            string[] words = line.Trim().Split(' ', 2);
            string rest = words.Length > 1 ? words[1].Trim() : "";
            string[] a = rest.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            switch (words[0])
            {
                case "notify": Notify(rest); break;
                case "bonus": GrantBonus(long.Parse(a[0]), pBonusType.REGULAR, long.Parse(a[1])); break;
                case "ban": Ban(long.Parse(a[0]), a.Length > 1 ? TimeSpan.FromSeconds(int.Parse(a[1])) : (TimeSpan?)null); break;
                case "logout": LogOut(long.Parse(a[0]), a.Length > 1 && a[1] == "removed" ? pRemoteLogoutReason.USER_REMOVED : pRemoteLogoutReason.DEVICE_BANNED); break;
                case "update": Configure = rest.Length == 0 ? null : s => { s.is_update_needed = true; s.market_url = rest; }; break;
                case "hang": Hang(); break;
                default: Log("commands: notify TEXT | bonus USER COINS | ban USER [SECONDS] | logout USER device|removed | update [URL] | hang"); break;
            }
        }

        /// <summary>Why a login to the account is refused while it is banned, and the ban's milliseconds left.</summary>
        private (ActionError, long) BanOf(User user)
        {
            if (!_bans.TryGetValue(user.Id, out var until) || until <= DateTime.UtcNow)
                return (ActionError.undefined, 0);
            return until == DateTime.MaxValue ? (ActionError.PERMANENTLY_BANNED_USER, 0)
                : (ActionError.BANNED_USER, (long)(until - DateTime.UtcNow).TotalMilliseconds);
        }
    }
}
