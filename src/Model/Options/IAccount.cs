/*
 * Holds the account state of the player: coins, exchanged items, name, skin and session secret.
 * Init sets the state from server account info plus a session secret, UpdateInfo refreshes it, and
 * ClearSession drops the session.
 */
using System;
using System.Collections.Generic;
using protocol;

namespace Planet.Model.Options
{
    public interface IAccount
    {
        event Action Updated;

        long Coins { get; }
        List<pExchangedItem> ExchangedItems { get; set; }
        bool IsLoggedIn { get; }
        bool MapJoined { get; set; }
        long PlayerId { get; }
        string PlayerName { get; set; }
        long SessionSecret { get; }
        int Skin { get; set; }

        void ClearSession();
        long BonusTimeLeft { get; }
        void Init(pUserAccountInfo userAccountInfo, long sessionSecret);
        void UpdateInfo(pUserAccountInfo userAccountInfo);
    }
}
