/*
 * Sends game requests as protocol actions through the INetworkService passed to
 * InitializeNetworkService. Every action method returns void; IProcessEventService declares
 * matching success and failure events, such as JoinMapSucceeded and JoinMapFailed. GameState is
 * set with SetGameState and tested with CheckState, and RequiredGameStateProblem is the only event
 * here.
 */
namespace Planet.Service.Network
{
    using System;

    using Enums;

    using Tools.Map;

    public interface IProcessActionService
    {
        event Action RequiredGameStateProblem;
        void ChangeNicknameAction(string nickname);
        void ChangeSkinAction(int skinId);
        void ChatAction(string message);
        void DisconnectAction();
        void FacebookRegisterAction(string fbId, string fbName, string accessToken, string deviceId);
        void GuestRegisterAction(string deviceUniqueIdentifier, string playerName);
        /// <summary>
        /// weaponId defaults to 0 when none is given.
        /// </summary>
        void HandAction(ActionType actionType, int weaponId= 0);
        void InitializeNetworkService(INetworkService networkService);
        void JoinMapAction(bool restoreLastPosition);
        /// <summary>
        /// Joins at an explicit chunk instead of choosing whether to restore the last position.
        /// </summary>
        void JoinMapAction(Vector2i chunkPos);
        void LeaveMapAction();
        void LoginAction(SessionType sessionType);
        void LogoutAction();
        void PingAction();
        /// <summary>
        /// Yaw and pitch are bytes; Angles.RadToByte scales radians to a byte unit, for example
        /// 1.57 rad × 40.76433 ≈ 64.
        /// </summary>
        void PlayerMoveAction(Vector2i chunkPos, UnityEngine.Vector3 blockPos, byte yaw, byte pitch, long movedAtTime, bool isLanding);
        void PutBlockAction(Vector3i blockPosition, Vector2i chunkPositon, byte blockType, byte blockData);
        void RestoreSessionAction(long userId, long sessionSecret);
        void SetupProtocolAction(int protocolVersion);
        void SubscribeChunksAction(System.Collections.Generic.List<Vector2i> chunks);
        void TeleportAction();
        void TeleportAction(Vector2i chunkPosition);
        /// <summary>
        /// Three teleport overloads take nothing, a chunk or a long player id, the same inputs
        /// ITeleportService takes for spawn, chunk and player.
        /// </summary>
        void TeleportAction(long playerId);
        void UnsubscribeChunksAction(System.Collections.Generic.List<Vector2i> chunks);
        void UseBlockAction(Vector3i blockPosition, Vector2i chunkPositon);

        bool CheckState(GameState gameState);
        void ForceLeaveMapAction();
        
        void PlayerActivatedAction();

        void SetGameState(GameState gameState);

        void ExchangeAction(int exchangeId, int amount);

        void PurchaseAction(string receipt, bool isSandbox);
    }
}
