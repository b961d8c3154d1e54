/*
 * Declares the server-event side of the protocol: one Process method per kind of event, and C#
 * events whose argument lists mostly repeat those methods' parameters. For example,
 * ProcessChangeSkinSucceededEvent takes an int and ChangeSkinSucceeded carries an int. Where names
 * or arguments differ between a method and its event, the difference is noted there.
 */
namespace Planet.Service.Network
{
    using System;
    using System.Collections.Generic;

    using Enums;

    using Model.Map.Block;
    using Model.Network.Multiplayer;

    using protocol;

    using Tools.Map;

    public interface IProcessEventService
    {
        event Action<ActionError> ChangeNicknameFailed;
        event Action<string> ChangeNicknameSucceeded;
        event Action<ActionError> ChangeSkinFailed;
        event Action<int> ChangeSkinSucceeded;
        event Action<ActionError> ChatFailedEventReceived;
        event Action<int, string> ChatMessageReceived;
        /// <summary>
        /// Pairs with ProcessChunkDataEvent: a chunk position plus the raw pChunkDataEvent.
        /// </summary>
        event Action<Vector2i, pChunkDataEvent> ChunkDataEvent;

        /// <summary>
        /// Pairs with ProcessHandEvent: player id, ActionType and weapon id in the same order.
        /// </summary>
        event Action<int, ActionType, int> EnemyActioned;

        event Action<int, pArmor, int> PlayerUpdatedEvent;

        /// <summary>
        /// Pairs with ProcessNeighbourAddedEvent, as EnemyRemoved pairs with
        /// ProcessNeighbourRemovedEvent; the names differ.
        /// </summary>
        event Action<EnemyInfo> EnemyJoined;
        event Action<int, pMapPosition, bool> EnemyMoved;
        event Action<int> EnemyRemoved;
        event Action<int> ExchangeSucceededEvent;
        event Action<ActionError, int> ExchangeFailedEvent;
        event Action<ActionError> JoinMapFailed;
        event Action<pPlayerInfo, long> JoinMapSucceeded;
        /// <summary>
        /// Carries an ActionError and a long, while ProcessLoginFailed receives the whole
        /// pLoginFailedEvent; LoginSucceeded and ProcessLoginSucceeded differ in the same way.
        /// </summary>
        event Action<ActionError, long> LoginFailed;
        event Action<pUserAccountInfo, long> LoginSucceeded;
        event Action LogoutSucceeded;
        event Action MapLeft;
        /// <summary>
        /// Pairs with ProcessPutBlockEvent: a BlockInfo and an int player id.
        /// </summary>
        event Action<BlockInfo, int> ModifiedBlock;
        event Action<string> NotificationMessage;
        event Action PingReceived;
        /// <summary>
        /// Carries only the position; ProcessPlayerMoveFailedEvent also receives an ActionError,
        /// which this event does not carry.
        /// </summary>
        event Action<pMapPosition> PlayerMoveFailedReceived;
        event Action<pMapPosition> PositionChangedEventReceived;
        event Action<ActionError> PutBlockFailedEvent;
        /// <summary>
        /// Carries only the ActionError, while ProcessRegisterFailed also receives a list of
        /// suggested nicknames.
        /// </summary>
        event Action<ActionError> RegisterFailed;
        /// <summary>
        /// Either credential may be null, since ProcessRegisterSucceeded defaults both to null.
        /// </summary>
        event Action<pFacebookLoginCredentials, pGuestLoginCredentials> RegisterSucceeded;
        event Action<pRemoteLogoutReason> RemoteLogout;
        event Action<ActionError> RestoreSessionFailed;
        event Action<pUserAccountInfo, bool, long> RestoreSessionSucceeded;
        event Action<ActionError, string> SetupProtocolFailed;
        event Action<pProtocolSettings> SetupProtocolSucceeded;
        event Action<ActionError, List<pChunkPosition>> SubscribeChunksFailed;
        event Action<ActionError> TeleportFailed;
        event Action<pMapPosition> TeleportSucceeded;
        event Action<long> UpdateTickEventReceived;
        event Action<pUserAccountInfo> UserAccountUpdated;
        /// <summary>
        /// Carries player info, the subscribed chunk positions and a tick, in
        /// ProcessMapRejoinedEvent's order.
        /// </summary>
        event Action<pPlayerInfo, List<pChunkPosition>, long> MapRejoined;
        event Action<ActionError> LeaveMapFailed;

        event Action<string, List<int>> PurchaseSucceeded;
        /// <summary>
        /// ActionError, receipt and a bool that ProcessPurchaseFailedEvent names shouldRetry.
        /// </summary>
        event Action<ActionError, string, bool> PurchaseFailed;
        event Action<pBonusGrantedEvent> BonusGrantedEvent;

        void ProcessBonusGrantedEvent(pBonusGrantedEvent bonusGrantedEvent);
        void ProcessChangeNicknameFailedEvent(ActionError error);
        void ProcessChangeNicknameSucceededEvent(string nickName);
        void ProcessChangeSkinFailedEvent(ActionError error);
        void ProcessChangeSkinSucceededEvent(int skin);
        void ProcessChunkDataEvent(Vector2i chunkPosition, pChunkDataEvent protoEvent);

        void ProcessEnemyMoveEvent(int playerId, pMapPosition playerPosition, bool isInstant);
        void ProcessExchangeSucceededEvent(int exchangeId);
        void ProcessExchangeFailedEvent(ActionError actionError, int exchangeId);
        /// <summary>
        /// No event here is named for hand-action failure; the same holds for
        /// ProcessUseBlockFailedEvent and ProcessUnsubscribeChunksFailedEvent.
        /// </summary>
        void ProcessHandActionFailedEvent(ActionError error);
        void ProcessHandEvent(int playerId, ActionType actionType, int weaponId);
        void ProcessPlayerUpdatedEvent(int playerId, pArmor armor, int skin);
        /// <summary>
        /// Takes the action type as a raw int, not the ActionType enum used by ProcessHandEvent.
        /// </summary>
        void ProcessActionFailedEvent(int actionType, ActionError error);
        void ProcessJoinMapFailed(ActionError error);
        void ProcessJoinMapSucceeded(pPlayerInfo playerInfo, long tick);
        void ProcessLoginFailed(pLoginFailedEvent protoEvent);
        void ProcessLoginSucceeded(pLoginSucceededEvent protoEvent);
        /// <summary>
        /// Declared next to ProcessLogoutSucceededEvent with the same empty signature; both
        /// correspond by name to LogoutSucceeded.
        /// </summary>
        void ProcessLogoutSucceeded();
        void ProcessLogoutSucceededEvent();
        void ProcessMapLeftEvent();
        void ProcessMapRejoinedEvent(pPlayerInfo playerInfo, List<pChunkPosition> subscribedChunks, long tick);
        void ProcessNeighbourAddedEvent(EnemyInfo enemyInfo);
        void ProcessNeighbourRemovedEvent(int playerId);
        void ProcessNotificationMessageEvent(string message);
        void ProcessPingEvent();
        void ProcessPlayerMoveFailedEvent(ActionError error, pMapPosition rollbackPosition);
        void ProcessPositionChangedEvent(pMapPosition playerPosition);
        void ProcessProtoChatEvent(int playerId, string message);
        void ProcessProtoChatFailedEvent(ActionError error);
        void ProcessPutBlockEvent(BlockInfo blockInfo, int playerId);
        void ProcessPutBlockFailedEvent(ActionError error);
        void ProcessRegisterFailed(ActionError error, List<string> suggestedNicknames);
        /// <summary>
        /// Both credentials default to null, so a guest path can call
        /// ProcessRegisterSucceeded(guestLoginCredentials: creds).
        /// </summary>
        void ProcessRegisterSucceeded(pFacebookLoginCredentials fbLoginCredentials=null, pGuestLoginCredentials guestLoginCredentials=null);
        void ProcessRemoteLogoutEvent(pRemoteLogoutReason reason);
        void ProcessRestoreSessionFailedEvent(ActionError error);
        void ProcessRestoreSessionSucceededEvent(pUserAccountInfo userAccountInfo, bool isOnMap, long sessionSecret);
        /// <summary>
        /// marketUrl corresponds to the string in SetupProtocolFailed.
        /// </summary>
        void ProcessSetupProtocolFailed(ActionError error, string marketUrl);
        /// <summary>
        /// Receives the same pProtocolSettings type that ISetupProtocolSettings.Init takes.
        /// </summary>
        void ProcessSetupProtocolSucceededEvent(pProtocolSettings protocolSettings);
        void ProcessSubscribeChunksFailedEvent(ActionError error, List<pChunkPosition> subscribedChunks);
        void ProcessTeleportFailedEvent(ActionError error);
        void ProcessTeleportSucceededEvent(pMapPosition playerPosition);
        void ProcessUpdateTickEvent(long tick);
        void ProcessUseBlockFailedEvent(ActionError error);
        void ProcessUserAccountUpdatedEvent(pUserAccountInfo userAccountInfo);

        void ProcessLeaveMapFailedEvent(ActionError actionError);

        /// <summary>
        /// productId is a list of ints, matching PurchaseSucceeded's List&lt;int&gt;.
        /// </summary>
        void ProcessPurchaseSucceededEvent(string receipt, List<int> productId);

        void ProcessPurchaseFailedEvent(ActionError errorCode, string receipt, bool shouldRetry);

        void ProcessUnsubscribeChunksFailedEvent(ActionError errorCode);
    }
}
