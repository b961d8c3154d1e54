/*
 * Builds each outgoing protocol message as a ProtoAction. This covers setup, login and logout,
 * registration, session restore, chat, profile changes, map joining, movement, block placement and
 * use, chunk subscription, teleport and purchases. Calls tied to the world pass a chunk position
 * alongside a block position.
 */
using Planet.Enums;
using Planet.Tools.Map;
using UnityEngine;
using System.Collections.Generic;

namespace Planet.Model.Network.Protobuf.Action
{
	public interface IActionFactory
	{
        ProtoAction CreateSetupProtocolAction(int protocolVersion = 1);
        ProtoAction CreateLoginAction(SessionType sessionType);
	    ProtoAction CreateLogoutAction();
        ProtoAction CreatePingAction();
		ProtoAction CreateChatAction(string message);
        ProtoAction CreateChangeNicknameAction(string name);
        ProtoAction CreateChangeSkinAction(int skinId);
        ProtoAction CreateExchangeAction(int exchangeId, int amount);
        ProtoAction CreateHandAction(ActionType actionType, int weaponId);
        ProtoAction CreateJoinMapAction(bool restoreLastPosition);
        /// <summary>
        /// A join can either restore the last position or target a given chunk.
        /// </summary>
        ProtoAction CreateJoinMapAction(Vector2i chunkPos);
        ProtoAction CreateLeaveMapAction();
		/// <summary>
		/// Yaw and pitch travel as single bytes, so callers must scale angles into the range 0 to
		/// 255.
		/// </summary>
		ProtoAction CreatePlayerMoveAction(Vector2i chunkPos, Vector3 blockPos, byte yaw, byte pitch, long movedAtTime, bool isLanding);
        ProtoAction CreatePutBlockAction(Vector3i blockPosition, Vector2i chunkPositon, byte blockType, byte blockData);
        ProtoAction CreateGuestRegisterAction(string deviceId, string name);
        ProtoAction CreateFacebookRegisterAction(string fbId, string fbName, string accessToken, string deviceId);
        ProtoAction CreateRestoreSessionAction(long userId, long sessionSecret);
        /// <summary>
        /// Subscribe and unsubscribe both take lists of chunk positions.
        /// </summary>
        ProtoAction CreateSubscribeChunksAction(List<Vector2i> chunks);
        /// <summary>
        /// A teleport has three forms: no target, a chunk position or a player id.
        /// </summary>
        ProtoAction CreateTeleportAction();
        ProtoAction CreateTeleportAction(Vector2i chunkPositon);
        ProtoAction CreateTeleportAction(long playerId);
        ProtoAction CreateUnSubscribeChunksAction(List<Vector2i> chunkPositions);
        ProtoAction CreateUseBlockAction(Vector3i blockPosition, Vector2i chunkPositon);
        ProtoAction CreateDisconnectAction();
        ProtoAction CreatePlayerActivatedAction();
        ProtoAction CreatePurchaseAction(string receipt, bool isSandbox);
    }
}
