// Stand-in for the game server: protocol setup, guest and Facebook accounts, sessions, nickname, skin, and the coin store. See README.md.
using System;
using System.Linq;
using protocol;

namespace Planet.Server
{
    public partial class GameServer
    {
        /// <summary>The protocol version the client sends; older ones are told to update.</summary>
        public const int ProtocolVersion = 17;
        /// <summary>Coins a new account starts with.</summary>
        public const long StartCoins = 100;
        /// <summary>Skin ids below this are the client's own skins, free to everyone.</summary>
        public const int FreeSkins = 24;
        private const int MinNickname = 3, MaxNickname = 16, MaxChatMessage = 100, MaxSubscribedChunks = 169;

        /// <summary>What the store sells for coins: ad removal, a pack of two skins also sold one by one (a skin's id is its skin id), and torches by the piece.</summary>
        private static readonly pExchange[] Exchanges =
        {
            new pExchange { id = 100, key = "RemoveAds", price = 50, type = ExchangeType.REMOVE_ADS },
            new pExchange { id = 101, key = "Knights", price = 150, type = ExchangeType.SkinPack },
            new pExchange { id = 24, key = "Knight", parent_id = 101, price = 30, type = ExchangeType.Skin },
            new pExchange { id = 25, key = "Archer", parent_id = 101, price = 30, type = ExchangeType.Skin },
            new pExchange { id = 102, key = "Torches", price = 5, type = ExchangeType.Quantitative }
        };

        private static pProtocolSettings Settings()
        {
            var settings = new pProtocolSettings
            {
                market_url = "",
                facebook_app_id = "",
                keep_alive_timeout_in_sec = 20,
                ping_interval_in_sec = 5,
                max_chat_message_length = MaxChatMessage,
                min_nickname_length = MinNickname,
                max_nickname_length = MaxNickname,
                max_subscribed_chunks = MaxSubscribedChunks,
                min_time_between_move_actions_in_millis = 100,
                purchase_retry_interval = 60000
            };
            settings.exchanges.AddRange(Exchanges);
            settings.products.Add(new pProduct { id = 1, sku = "coins100", description = "100 coins", price = 0.99f, price_string = "$0.99", revenue_amount = 100 });
            settings.products.Add(new pProduct { id = 2, sku = "coins500", description = "500 coins", price = 3.99f, price_string = "$3.99", revenue_amount = 500 });
            return settings;
        }

        private void Setup(Connection c, pSetupProtocolAction action)
        {
            if (action.protocol_version < ProtocolVersion)
                c.Send(pMessage.Type.SETUP_PROTOCOL_FAILED, new pSetupProtocolFailedEvent { error_code = ActionError.CriticalUpdateAvailable, market_url = "" });
            else
            {
                var settings = Settings();
                Configure?.Invoke(settings);
                c.Send(pMessage.Type.SETUP_PROTOCOL_SUCCEEDED, new pSetupProtocolSucceededEvent { protocol_settings = settings });
            }
        }

        /// <summary>Why a nickname can't be had: 3-16 letters, digits or '_', not taken by another account.</summary>
        private ActionError NicknameError(string nickname, User self)
        {
            if (nickname == null || nickname.Length < MinNickname || nickname.Length > MaxNickname || !nickname.All(ch => char.IsLetterOrDigit(ch) || ch == '_'))
                return ActionError.INVALID_NICKNAME;
            bool taken = _users.Values.Any(u => u != self && string.Equals(u.Nickname, nickname, StringComparison.OrdinalIgnoreCase));
            return taken ? ActionError.NICKNAME_ALREADY_IN_USE : ActionError.undefined;
        }

        private string FreeNickname(string stem)
        {
            stem = stem.Substring(0, Math.Min(stem.Length, MaxNickname - 4));
            for (int n = 1; ; n++)
            {
                if (NicknameError(stem + n, null) == ActionError.undefined)
                    return stem + n;
            }
        }

        private long NewSecret()
        {
            return _random.NextInt64(1, long.MaxValue);
        }

        /// <summary>
        /// Registers a guest (nickname optional: a free "Guest" name is given) or a Facebook user (one
        /// account per Facebook id); answers the credentials to log in with.
        /// </summary>
        private void Register(Connection c, pRegisterAction action)
        {
            bool guest = action.type == pCredentialsType.GUEST;
            var facebook = action.facebook_register_credentials;
            string device = guest ? action.guest_register_credentials?.device_id : facebook?.device_id;
            string nickname = guest ? action.guest_register_credentials?.nickname : facebook?.nickname;
            bool hasFacebookId = !guest && !string.IsNullOrEmpty(facebook?.facebook_id);
            var user = hasFacebookId ? _users.Values.FirstOrDefault(u => u.FacebookId == facebook.facebook_id) : null;
            var error = string.IsNullOrEmpty(device) ? ActionError.INVALID_DEVICE_ID
                : user != null ? ActionError.undefined
                : !guest && !hasFacebookId ? ActionError.InvalidRequest
                : string.IsNullOrEmpty(nickname) ? ActionError.undefined : NicknameError(nickname, null);
            if (error != ActionError.undefined)
            {
                var failed = new pRegisterFailedEvent { error_code = error };
                if (error == ActionError.NICKNAME_ALREADY_IN_USE)
                    failed.suggested_nicknames.Add(FreeNickname(nickname));
                c.Send(pMessage.Type.REGISTER_FAILED, failed);
                return;
            }
            if (user == null)
            {
                long id = _users.Count + 1;
                user = new User
                {
                    Id = id, AuthKey = NewSecret().ToString("x"), DeviceId = device, Coins = StartCoins,
                    Nickname = string.IsNullOrEmpty(nickname) ? FreeNickname(guest ? "Guest" : "Player") : nickname,
                    FacebookId = guest ? null : facebook.facebook_id
                };
                _users[id] = user;
            }
            var registered = new pRegisterSucceededEvent { type = action.type };
            if (guest)
                registered.guest_login_credentials = new pGuestLoginCredentials { id = user.Id, auth_key = user.AuthKey };
            else
                registered.facebook_login_credentials = new pFacebookLoginCredentials { id = user.Id, facebook_id = user.FacebookId, auth_key = user.AuthKey };
            c.Send(pMessage.Type.REGISTER_SUCCEEDED, registered);
        }

        /// <summary>Logs in with the credentials a registration gave; the account is taken from any other link (which hears DOUBLE_LOGIN).</summary>
        private void Login(Connection c, pLoginAction action)
        {
            var guest = action.guest_login_credentials;
            var facebook = action.facebook_login_credentials;
            bool isGuest = action.type == pCredentialsType.GUEST;
            long id = isGuest ? guest?.id ?? 0 : facebook?.id ?? 0;
            string device = isGuest ? guest?.device_id : facebook?.device_id;
            _users.TryGetValue(id, out var user);
            if (user != null && (isGuest ? user.FacebookId != null || user.AuthKey != guest.auth_key
                                         : user.FacebookId != facebook.facebook_id || user.AuthKey != facebook.auth_key))
                user = null;
            var (error, banTimeLeft) = string.IsNullOrEmpty(device) ? (ActionError.INVALID_DEVICE_ID, 0L) : user == null ? (ActionError.USER_NOT_EXIST, 0L) : BanOf(user);
            if (error != ActionError.undefined)
            {
                c.Send(pMessage.Type.LOGIN_FAILED, new pLoginFailedEvent { error_code = error, ban_time_left = banTimeLeft });
                return;
            }
            if (user.OnMap)
                LeaveMap(user);
            if (user.Connection != null && user.Connection != c)
                user.Connection.Send(pMessage.Type.REMOTE_LOGOUT, new pRemoteLogoutEvent { reason = pRemoteLogoutReason.DOUBLE_LOGIN });
            Attach(c, user);
            user.DeviceId = device;
            user.SessionSecret = NewSecret();
            c.Send(pMessage.Type.LOGIN_SUCCEEDED, new pLoginSucceededEvent { user_account_info = AccountInfo(user), session_secret = user.SessionSecret });
        }

        /// <summary>Takes up a session after a reconnect; a player that was on the map is put back there.</summary>
        private void Restore(Connection c, pRestoreUserSessionAction action)
        {
            if (!_users.TryGetValue(action.user_id, out var user) || user.SessionSecret == 0 || user.SessionSecret != action.session_secret)
            {
                c.Send(pMessage.Type.RESTORE_SESSION_FAILED, new pRestoreSessionFailedEvent { error_code = user == null ? ActionError.USER_NOT_EXIST : ActionError.InvalidRequest });
                return;
            }
            bool wasSeen = user.Connection != null;
            Attach(c, user);
            c.Send(pMessage.Type.RESTORE_SESSION_SUCCEEDED, new pRestoreSessionSucceededEvent
            {
                user_account_info = AccountInfo(user), is_on_map = user.OnMap, session_secret = user.SessionSecret
            });
            if (!user.OnMap)
                return;
            var rejoined = new pMapRejoinedEvent { player_info = new pPlayerInfo { position = user.Position }, tick = Tick() };
            rejoined.subscribed_chunks.AddRange(user.Chunks.Select(k => new pChunkPosition { x = k.Item1, z = k.Item2 }));
            c.Send(pMessage.Type.MAP_REJOINED, rejoined);
            Announce(user, !wasSeen);
        }

        /// <summary>Binds an account to this link, closing any other link that held it.</summary>
        private void Attach(Connection c, User user)
        {
            if (c.User != null && c.User != user)
                Detach(c);
            if (user.Connection != null && user.Connection != c)
            {
                user.Connection.User = null;
                // Closed outside the server's lock: a close lingers up to a second on a peer that is gone.
                System.Threading.Tasks.Task.Run(user.Connection.Close);
            }
            user.Connection = c;
            c.User = user;
        }

        private void Detach(Connection c)
        {
            if (c.User.OnMap)
                LeaveMap(c.User);
            c.User.Connection = null;
            c.User = null;
        }

        private void Logout(Connection c, User user)
        {
            user.SessionSecret = 0;
            Detach(c);
            c.Send(pMessage.Type.LOGOUT_SUCCEEDED, new pLogoutSucceededEvent());
        }

        private pUserAccountInfo AccountInfo(User user)
        {
            var info = new pUserAccountInfo
            {
                user_id = user.Id, nickname = user.Nickname, skin = user.Skin, coins = user.Coins,
                last_position = user.Position?.chunk_position ?? new pChunkPosition()
            };
            info.exchanged_items.AddRange(user.Exchanged.Select(id => new pExchangedItem { exchange_id = id }));
            return info;
        }

        private void ChangeNickname(Connection c, User user, string nickname)
        {
            var error = NicknameError(nickname, user);
            if (error != ActionError.undefined)
            {
                c.Send(pMessage.Type.CHANGE_NICKNAME_FAILED, new pChangeNicknameFailedEvent { error_code = error });
                return;
            }
            user.Nickname = nickname;
            c.Send(pMessage.Type.CHANGE_NICKNAME_SUCCEEDED, new pChangeNicknameSucceededEvent { nickname = nickname });
        }

        private static bool Owns(User user, pExchange exchange)
        {
            return user.Exchanged.Contains(exchange.id) || exchange.parent_id != 0 && user.Exchanged.Contains(exchange.parent_id);
        }

        /// <summary>A free skin, or a store skin the user bought (alone or with its pack); the other players see the change.</summary>
        private void ChangeSkin(Connection c, User user, int skin)
        {
            var sold = Exchanges.FirstOrDefault(e => e.type == ExchangeType.Skin && e.id == skin);
            var error = skin >= 0 && skin < FreeSkins ? ActionError.undefined
                : sold == null ? ActionError.SKIN_NOT_FOUND
                : Owns(user, sold) ? ActionError.undefined : ActionError.InvalidRequest;
            if (error != ActionError.undefined)
            {
                c.Send(pMessage.Type.CHANGE_SKIN_FAILED, new pChangeSkinFailedEvent { error_code = error });
                return;
            }
            user.Skin = skin;
            c.Send(pMessage.Type.CHANGE_SKIN_SUCCEEDED, new pChangeSkinSucceededEvent { skin = skin });
            if (user.OnMap)
                SendToOthers(user, pMessage.Type.PLAYER_UPDATED, () => new pPlayerUpdatedEvent { player_id = user.Id, armor = new pArmor(), skin = skin });
        }

        /// <summary>Buys an exchange for coins: refused when unknown, already owned, or dearer than the balance; quantitative items are never owned.</summary>
        private void Exchange(Connection c, User user, pExchangeAction action)
        {
            var exchange = Exchanges.FirstOrDefault(e => e.id == action.exchange_id);
            long cost = exchange == null ? 0 : exchange.price * Math.Max(1, action.amount);
            var error = exchange == null || Owns(user, exchange) || action.amount > 1 && exchange.type != ExchangeType.Quantitative ? ActionError.InvalidRequest
                : cost > user.Coins ? ActionError.InsufficientBalance : ActionError.undefined;
            if (error != ActionError.undefined)
            {
                c.Send(pMessage.Type.EXCHANGE_FAILED, new pExchangeFailedEvent { error_code = error, exchange_id = action.exchange_id });
                return;
            }
            user.Coins -= cost;
            if (exchange.type != ExchangeType.Quantitative)
                user.Exchanged.Add(exchange.id);
            c.Send(pMessage.Type.EXCHANGE_SUCCEEDED, new pExchangeSucceededEvent { exchange_id = exchange.id });
            c.Send(pMessage.Type.USER_ACCOUNT_UPDATED, new pUserAccountUpdatedEvent { user_account_info = AccountInfo(user) });
        }

        /// <summary>App-store receipts are never honoured here: no payment is ever taken.</summary>
        private static void RefusePurchase(Connection c, string receipt)
        {
            c.Send(pMessage.Type.PURCHASE_FAILED, new pPurchaseFailedEvent { error_code = ActionError.InvalidRequest, receipt = receipt, should_retry = false });
        }
    }
}
