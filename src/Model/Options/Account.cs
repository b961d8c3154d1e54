/*
 * Keeps the logged-in user's account data in memory. Init stores the session secret and then
 * copies the server's account info through UpdateInfo, which raises Updated so listeners can
 * refresh. A nonzero session secret marks the user as logged in, and ClearSession drops it while
 * leaving the other account values as they were.
 */
using System;
using System.Collections.Generic;
using Planet.Tools;
using protocol;

namespace Planet.Model.Options
{
    public class Account : IAccount
    {
        public Account()
        {
        }

        public event Action Updated;

        public long Coins { get; private set; }

        public bool IsLoggedIn
        {
            // Zero means no session, so any nonzero secret, negative ones included, counts as
            // logged in.
            get { return SessionSecret != 0; }
        }

        public bool MapJoined { get; set; }

        public long PlayerId { get; private set; }

        public string PlayerName { get; set; }

        public long SessionSecret { get; private set; }

        public List<pExchangedItem> ExchangedItems { get; set; }

        public long BonusTimeLeft { get; private set; }

        public int Skin { get; set; }

        public void ClearSession()
        {
            SessionSecret = 0;
        }

        public void Init(pUserAccountInfo userAccountInfo, long sessionSecret)
        {
            // For a nonzero secret, storing it before UpdateInfo runs means Updated handlers
            // already see IsLoggedIn as true.
            SessionSecret = sessionSecret;
            Logger.LogToReport(Logger.LogComponents.Network, "User was logged in");
            UpdateInfo(userAccountInfo);
        }

        public void UpdateInfo(pUserAccountInfo userAccountInfo)
        {
            PlayerId = userAccountInfo.user_id;
            Coins = userAccountInfo.coins;
            // The list from the message is kept by reference, not copied.
            ExchangedItems = userAccountInfo.exchanged_items;
            Skin = userAccountInfo.skin;
            PlayerName = userAccountInfo.nickname;
            BonusTimeLeft = userAccountInfo.regular_bonus_time_left;
            Logger.LogToReport(Logger.LogComponents.Network, "Update account info: [player_id: " + PlayerId +
                                                             ", player_name: " + PlayerName + ", skin: " + Skin +
                                                             ", Coins: " + Coins + "]");
            OnUpdated();
        }

        protected virtual void OnUpdated()
        {
            // Copying the delegate first keeps the null check and the call on the same subscriber
            // list; with no subscribers nothing is raised.
            var handler = Updated;
            if (handler != null) handler();
        }
    }
}
