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
