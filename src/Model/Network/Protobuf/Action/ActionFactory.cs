/*
 * Builds the outgoing protobuf action for each client request, and each Create method wraps its
 * arguments in one ProtoAction subclass. Login reads its credentials from the injected options
 * rather than from parameters. The purchase method picks its action type from the billing platform
 * reported by Unibiller. The chat method returns null for blank text, so its result must be
 * checked before sending.
 */
using System;
using System.Collections.Generic;
using Planet.Enums;
using Planet.Model.Options;
using Planet.Tools;
using Planet.Tools.Map;
using UnityEngine;

namespace Planet.Model.Network.Protobuf.Action
{
    internal class ActionFactory : IActionFactory
    {
        /// <summary>
        /// Read at each login call, not when the factory is built.
        /// </summary>
        private readonly IOptions _options;

        public ActionFactory(IOptions options)
        {
            _options = options;
        }

        /// <summary>
        /// Version 1 is sent unless the caller asks for another.
        /// </summary>
        public ProtoAction CreateSetupProtocolAction(int protocolVersion = 1)
        {
            return new SetupProtocolAction(protocolVersion);
        }

        /// <summary>
        /// Guest login sends the stored auth id, auth key and device identifier. Facebook login
        /// logs the ids and then also sends the Facebook id. None and any unlisted session type
        /// throw.
        /// </summary>
        public ProtoAction CreateLoginAction(SessionType sessionType)
        {
            switch (sessionType)
            {
                case SessionType.Guest:
                    return new LoginAction(_options.UserAuthId, _options.UserAuthKey, _options.UniqueIdentifier);

                case SessionType.Facebook:
                    Logger.Log(Logger.LogComponents.Network, "Login action UserAuthId: " + _options.UserAuthId + " FacebookId: " + _options.FacebookId);
                    return new LoginAction(_options.UserAuthId, _options.FacebookId, _options.UniqueIdentifier, _options.UserAuthKey);

                case SessionType.None:
                    throw new Exception("Can`t login if session type is None");
                default:
                    throw new Exception("Can`t login if session type is None");
            }
        }

        public ProtoAction CreateLogoutAction()
        {
            return new LogoutAction();
        }

        public ProtoAction CreatePingAction()
        {
            return new PingAction();
        }

        /// <summary>
        /// Null, empty or whitespace-only text such as "  " yields null instead of an action, so
        /// callers must check the result before sending it.
        /// </summary>
        public ProtoAction CreateChatAction(string message)
        {
            if (message == null || message.Trim() == string.Empty)
                return null;

            return new ProtoChatAction(message);
        }

        public ProtoAction CreateChangeNicknameAction(string name)
        {
            return new ChangeNicknameAction(name);
        }

        public ProtoAction CreateChangeSkinAction(int skinId)
        {
            return new ChangeSkinAction(skinId);
        }

        public ProtoAction CreateExchangeAction(int exchangeId, int amount)
        {
            return new ExchangeAction(exchangeId, amount);
        }

        public ProtoAction CreateHandAction(ActionType actionType, int weaponId)
        {
            return new HandAction(actionType, weaponId);
        }

        /// <summary>
        /// Sends only the restore flag; the overload below instead names a chunk and always sends
        /// false for that flag.
        /// </summary>
        public ProtoAction CreateJoinMapAction(bool restoreLastPosition)
        {
            return new JoinMapAction(restoreLastPosition);
        }

        public ProtoAction CreateJoinMapAction(Vector2i chunkPos)
        {
            return new JoinMapAction(chunkPos);
        }

        public ProtoAction CreateLeaveMapAction()
        {
            return new LeaveMapAction();
        }

        public ProtoAction CreatePlayerMoveAction(Vector2i chunkPos, Vector3 blockPos, byte yaw, byte pitch, long movedAtTime, bool isLanding)
        {
            return new PlayerMoveAction(chunkPos, blockPos, yaw, pitch, movedAtTime, isLanding);
        }

        /// <summary>
        /// PutBlockAction packs the block type and data into a single value and packs the position
        /// into a block index.
        /// </summary>
        public ProtoAction CreatePutBlockAction(Vector3i blockPosition, Vector2i chunkPositon, byte blockType, byte blockData)
        {
            return new PutBlockAction(blockPosition, chunkPositon, blockType, blockData);
        }

        /// <summary>
        /// Guest and Facebook registration both produce RegisterAction, told apart by which
        /// constructor runs.
        /// </summary>
        public ProtoAction CreateGuestRegisterAction(string deviceId, string name)
        {
            return new RegisterAction(deviceId, name);
        }

        public ProtoAction CreateFacebookRegisterAction(string fbId, string fbName, string accessToken, string deviceId)
        {
            return new RegisterAction(fbId, fbName, accessToken, deviceId);
        }

        public ProtoAction CreateRestoreSessionAction(long userId, long sessionSecret)
        {
            return new RestoreSessionAction(userId, sessionSecret);
        }

        public ProtoAction CreateSubscribeChunksAction(List<Vector2i> chunks)
        {
            return new SubscribeChunksAction(chunks);
        }

        /// <summary>
        /// There are three overloads: no target, a chunk position, or a player id. Each maps to the
        /// matching TeleportAction constructor.
        /// </summary>
        public ProtoAction CreateTeleportAction()
        {
            return new TeleportAction();
        }

        public ProtoAction CreateTeleportAction(Vector2i chunkPositon)
        {
            return new TeleportAction(chunkPositon);
        }

        public ProtoAction CreateTeleportAction(long playerId)
        {
            return new TeleportAction(playerId);
        }

        public ProtoAction CreateUnSubscribeChunksAction(List<Vector2i> chunkPositions)
        {
            return new UnSubscribeChunksAction(chunkPositions);
        }

        public ProtoAction CreateUseBlockAction(Vector3i blockPosition, Vector2i chunkPositon)
        {
            return new UseBlockAction(blockPosition, chunkPositon);
        }

        public ProtoAction CreateDisconnectAction()
        {
            return new DisconnectAction();
        }

        /// <summary>
        /// Google Play and iOS both produce GooglePlayPurchaseAction and Amazon produces
        /// AmazonPurchaseAction. The Apple App Store produces AppStorePurchaseAction with the
        /// sandbox flag. isSandbox is ignored on the other platforms, and any unlisted platform
        /// throws.
        /// </summary>
        public ProtoAction CreatePurchaseAction(string receipt, bool isSandbox)
        {
            switch (Unibiller.BillingPlatform)
            {
                case Unibill.Impl.BillingPlatform.GooglePlayStore:
                case Unibill.Impl.BillingPlatform.iOS:
                    return new GooglePlayPurchaseAction(receipt);

                case Unibill.Impl.BillingPlatform.AmazonAppStore:
                    return new AmazonPurchaseAction(receipt);

                case Unibill.Impl.BillingPlatform.AppleAppStore:
                    return new AppStorePurchaseAction(receipt, isSandbox);
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        public ProtoAction CreatePlayerActivatedAction()
        {
            return new PlayerActivatedAction();
        }
    }
}
