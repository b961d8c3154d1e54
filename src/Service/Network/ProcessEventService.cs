/*
 * Relays decoded server events to game code through C# events. Each Process method receives values
 * already unpacked by the network layer and raises the matching event with them when it has
 * subscribers. A few of these methods unpack a proto message first, log, or send only a problem
 * report. Handlers run synchronously on the thread that calls the Process method. No state is kept
 * apart from the subscriber lists.
 */
#region

using System.Collections.Generic;
using Planet.Model.Map.Block;
using Planet.Model.Network.Multiplayer;
using protocol;
using System;
using Planet.Tools;
using Planet.Enums;
using Tools;

#endregion

namespace Planet.Service.Network
{
	public class ProcessEventService : IProcessEventService
	{
		/// <summary>
		/// Backing delegate for NotificationMessage; it holds at most one handler because the add
		/// accessor clears it first.
		/// </summary>
		private Action<string> _notificationMessage;

		/// <summary>
		/// Each event is raised only from its matching Process method below; a null event means no
		/// subscribers, and the raise is skipped.
		/// </summary>
		public event Action<ActionError> ChangeNicknameFailed;
		public event Action<string> ChangeNicknameSucceeded;
		public event Action<ActionError> ChangeSkinFailed;
		public event Action<int> ChangeSkinSucceeded;
		public event Action<ActionError> ChatFailedEventReceived;
		public event Action<int, string> ChatMessageReceived;
		public event Action<Tools.Map.Vector2i, pChunkDataEvent> ChunkDataEvent;
		public event Action<int> ExchangeSucceededEvent;

		public event Action<ActionError, int> ExchangeFailedEvent;
		public event Action<int, ActionType, int> EnemyActioned;
		public event Action<int, pArmor, int> PlayerUpdatedEvent;
		public event Action<EnemyInfo> EnemyJoined;
		public event Action<int, pMapPosition, bool> EnemyMoved;
		public event Action<int> EnemyRemoved;
		public event Action<ActionError> JoinMapFailed;
		public event Action<pPlayerInfo, long> JoinMapSucceeded;
		public event Action<ActionError, long> LoginFailed;
		public event Action<pUserAccountInfo, long> LoginSucceeded;
		public event Action LogoutSucceeded;
		public event Action MapLeft;
		public event Action<ActionError> LeaveMapFailed;
		public event Action<pPlayerInfo, List<pChunkPosition>, long> MapRejoined;
		public event Action<BlockInfo, int> ModifiedBlock;

		public event Action<string> NotificationMessage
		{
			add
			{
				// Adding a handler drops any earlier one, so only the latest subscriber gets
				// notification messages; removing a handler that is not the current one leaves it
				// in place.
				_notificationMessage = null;
				_notificationMessage += value;
			}
			remove
			{
				_notificationMessage -= value;
			}
		}

		public event Action PingReceived;
		public event Action<pMapPosition> PlayerMoveFailedReceived;
		public event Action<pMapPosition> PositionChangedEventReceived;
		public event Action<ActionError> PutBlockFailedEvent;
		public event Action<ActionError> RegisterFailed;
		public event Action<pFacebookLoginCredentials, pGuestLoginCredentials> RegisterSucceeded;
		public event Action<pRemoteLogoutReason> RemoteLogout;
		public event Action<ActionError> RestoreSessionFailed;
		public event Action<pUserAccountInfo, bool, long> RestoreSessionSucceeded;
		public event Action<ActionError, string> SetupProtocolFailed;
		public event Action<pProtocolSettings> SetupProtocolSucceeded;
		public event Action<ActionError, List<pChunkPosition>> SubscribeChunksFailed;
		public event Action<ActionError> TeleportFailed;
		public event Action<pMapPosition> TeleportSucceeded;
		public event Action<long> UpdateTickEventReceived;
		public event Action<pUserAccountInfo> UserAccountUpdated;
		public event Action<string, List<int>> PurchaseSucceeded;
		public event Action<ActionError, string, bool> PurchaseFailed;
		public event Action<pBonusGrantedEvent> BonusGrantedEvent;

		/// <summary>
		/// Forwards the whole proto event; unpacking is left to subscribers.
		/// </summary>
		public void ProcessBonusGrantedEvent(pBonusGrantedEvent bonusGrantedEvent)
		{
			if(BonusGrantedEvent != null)
			{
				BonusGrantedEvent(bonusGrantedEvent);
			}
		}

		public void ProcessChangeNicknameFailedEvent(ActionError error)
		{
			if(ChangeNicknameFailed != null)
			{
				ChangeNicknameFailed(error);
			}
		}

		public void ProcessChangeNicknameSucceededEvent(string nickName)
		{
			if(ChangeNicknameSucceeded != null)
			{
				ChangeNicknameSucceeded(nickName);
			}
		}

		public void ProcessChangeSkinFailedEvent(ActionError error)
		{
			if(ChangeSkinFailed != null)
			{
				ChangeSkinFailed(error);
			}
		}

		public void ProcessChangeSkinSucceededEvent(int skin)
		{
			if(ChangeSkinSucceeded != null)
			{
				ChangeSkinSucceeded(skin);
			}
		}

		/// <summary>
		/// The chunk position arrives apart from the proto payload, and both reach subscribers
		/// unchanged.
		/// </summary>
		public void ProcessChunkDataEvent(Tools.Map.Vector2i chunkPosition, pChunkDataEvent protoEvent)
		{
			if(ChunkDataEvent != null)
			{
				ChunkDataEvent(chunkPosition, protoEvent);
			}
		}

		public void ProcessEnemyMoveEvent(int playerId, pMapPosition playerPosition, bool isInstant)
		{
			if(EnemyMoved != null)
			{
				EnemyMoved(playerId, playerPosition, isInstant);
			}
		}

		/// <summary>
		/// Goes through the protected virtual raiser, so a subclass that overrides it changes how
		/// exchange results are published.
		/// </summary>
		public void ProcessExchangeSucceededEvent(int exchangeId)
		{
			OnExchangeSucceededEvent(exchangeId);
		}

		public void ProcessExchangeFailedEvent(ActionError actionError, int exchangeId)
		{
			OnExchangeFailedEvent(actionError, exchangeId);
		}

		/// <summary>
		/// Raises no event; a failed hand action only becomes a problem report carrying the error
		/// text.
		/// </summary>
		public void ProcessHandActionFailedEvent(ActionError error)
		{
			ProblemReportSender.SendReportAProblem(string.Format("HandActionFailedEvent: {0}", error));
		}

		public void ProcessHandEvent(int playerId, ActionType actionType, int weaponId)
		{
			if(EnemyActioned != null)
			{
				EnemyActioned(playerId, actionType, weaponId);
			}
		}

		public void ProcessPlayerUpdatedEvent(int playerId, pArmor armor, int skin)
		{
			if(PlayerUpdatedEvent != null)
			{
				PlayerUpdatedEvent(playerId, armor, skin);
			}
		}

		/// <summary>
		/// Sends a problem report naming the error and the numeric action type; for example, error
		/// E with action type 7 gives "ActionFailedEvent: E-7".
		/// </summary>
		public void ProcessActionFailedEvent(int actionType, ActionError error)
		{
			ProblemReportSender.SendReportAProblem(string.Format("ActionFailedEvent: {0}-{1}", error, actionType));
		}

		public void ProcessJoinMapFailed(ActionError error)
		{
			if(JoinMapFailed != null)
			{
				JoinMapFailed(error);
			}
		}

		public void ProcessJoinMapSucceeded(pPlayerInfo playerInfo, long tick)
		{
			if(JoinMapSucceeded != null)
			{
				JoinMapSucceeded(playerInfo, tick);
			}
		}

		/// <summary>
		/// Unpacks the proto event so subscribers get error_code and ban_time_left as separate
		/// values, not the message.
		/// </summary>
		public void ProcessLoginFailed(pLoginFailedEvent protoEvent)
		{
			if(LoginFailed != null)
			{
				LoginFailed(protoEvent.error_code, protoEvent.ban_time_left);
			}
		}

		/// <summary>
		/// Unpacks user_account_info and session_secret from the proto event before raising
		/// LoginSucceeded.
		/// </summary>
		public void ProcessLoginSucceeded(pLoginSucceededEvent protoEvent)
		{
			if(LoginSucceeded != null)
			{
				LoginSucceeded(protoEvent.user_account_info, protoEvent.session_secret);
			}
		}

		/// <summary>
		/// This method and ProcessLogoutSucceededEvent raise the same LogoutSucceeded event, so
		/// subscribers cannot tell which path fired.
		/// </summary>
		public void ProcessLogoutSucceeded()
		{
			if(LogoutSucceeded != null)
			{
				LogoutSucceeded();
			}
		}

		public void ProcessLogoutSucceededEvent()
		{
			if(LogoutSucceeded != null)
			{
				LogoutSucceeded();
			}
		}

		public void ProcessMapLeftEvent()
		{
			if(MapLeft != null)
			{
				MapLeft();
			}
		}

		public void ProcessMapRejoinedEvent(pPlayerInfo playerInfo, List<pChunkPosition> subscribedChunks, long tick)
		{
			if(MapRejoined != null)
			{
				MapRejoined(playerInfo, subscribedChunks, tick);
			}
		}

		/// <summary>
		/// Neighbour events are published as EnemyJoined here and as EnemyRemoved, keyed by player
		/// id, below.
		/// </summary>
		public void ProcessNeighbourAddedEvent(EnemyInfo enemyInfo)
		{
			if(EnemyJoined != null)
			{
				EnemyJoined(enemyInfo);
			}
		}

		public void ProcessNeighbourRemovedEvent(int playerId)
		{
			if(EnemyRemoved != null)
			{
				EnemyRemoved(playerId);
			}
		}

		/// <summary>
		/// Raises through the private backing field, which holds the single handler that
		/// NotificationMessage allows.
		/// </summary>
		public void ProcessNotificationMessageEvent(string message)
		{
			if(_notificationMessage != null)
			{
				_notificationMessage(message);
			}
		}

		public void ProcessPingEvent()
		{
			if(PingReceived != null)
			{
				PingReceived();
			}
		}

		/// <summary>
		/// Logs the error and the rollback position converted to world coordinates, then passes
		/// only the position to subscribers.
		/// </summary>
		public void ProcessPlayerMoveFailedEvent(ActionError error, pMapPosition rollbackPosition)
		{
			Logger.Log(Logger.LogComponents.Player, "Received " + error + "; Position: " + Model.Map.Chunk.ToWorldPosition(rollbackPosition));
			if(PlayerMoveFailedReceived != null)
			{
				PlayerMoveFailedReceived(rollbackPosition);
			}
		}

		public void ProcessPositionChangedEvent(pMapPosition playerPosition)
		{
			if(PositionChangedEventReceived != null)
			{
				PositionChangedEventReceived(playerPosition);
			}
		}

		public void ProcessProtoChatEvent(int playerId, string message)
		{
			if(ChatMessageReceived != null)
			{
				ChatMessageReceived(playerId, message);
			}
		}

		public void ProcessProtoChatFailedEvent(ActionError error)
		{
			if(ChatFailedEventReceived != null)
			{
				ChatFailedEventReceived(error);
			}
		}

		/// <summary>
		/// A put-block event is raised as ModifiedBlock with the block info and the id of the
		/// player who changed it.
		/// </summary>
		public void ProcessPutBlockEvent(BlockInfo blockInfo, int playerId)
		{
			if(ModifiedBlock != null)
			{
				ModifiedBlock(blockInfo, playerId);
			}
		}

		public void ProcessPutBlockFailedEvent(ActionError error)
		{
			// Copies the delegate into a local first, so an unsubscribe between the null check and
			// the call cannot leave a null to invoke.
			var action = PutBlockFailedEvent;
			if(action != null)
			{
				action(error);
			}
		}

		public void ProcessRegisterFailed(ActionError error, List<string> suggestedNicknames)
		{
			if(RegisterFailed != null)
			{
				RegisterFailed(error);
			}
		}

		/// <summary>
		/// Both credential sets default to null; subscribers receive the two exactly as given,
		/// nulls included.
		/// </summary>
		public void ProcessRegisterSucceeded(pFacebookLoginCredentials fbLoginCredentials = null, pGuestLoginCredentials guestLoginCredentials = null)
		{
			if(RegisterSucceeded != null)
			{
				RegisterSucceeded(fbLoginCredentials, guestLoginCredentials);
			}
		}

		public void ProcessRemoteLogoutEvent(pRemoteLogoutReason reason)
		{
			if(RemoteLogout != null)
			{
				RemoteLogout(reason);
			}
		}

		public void ProcessRestoreSessionFailedEvent(ActionError error)
		{
			if(RestoreSessionFailed != null)
			{
				RestoreSessionFailed(error);
			}
		}

		/// <summary>
		/// Reads userAccountInfo.user_id for the log before any check, so a null account info
		/// throws here and no subscriber is called.
		/// </summary>
		public void ProcessRestoreSessionSucceededEvent(pUserAccountInfo userAccountInfo, bool isOnMap, long sessionSecret)
		{
			Logger.Log(Logger.LogComponents.Network, "Connection restored user_id: " + userAccountInfo.user_id);
			if(RestoreSessionSucceeded != null)
			{
				RestoreSessionSucceeded(userAccountInfo, isOnMap, sessionSecret);
			}
		}

		/// <summary>
		/// Forwards the error and marketUrl together, so subscribers receive both in one call.
		/// </summary>
		public void ProcessSetupProtocolFailed(ActionError error, string marketUrl)
		{
			if(SetupProtocolFailed != null)
			{
				SetupProtocolFailed(error, marketUrl);
			}
		}

		public void ProcessSetupProtocolSucceededEvent(pProtocolSettings protocolSettings)
		{
			if(SetupProtocolSucceeded != null)
			{
				SetupProtocolSucceeded(protocolSettings);
			}
		}

		/// <summary>
		/// Reports the problem first, then still raises SubscribeChunksFailed with the chunk list
		/// for subscribers.
		/// </summary>
		public void ProcessSubscribeChunksFailedEvent(ActionError error, List<pChunkPosition> subscribedChunks)
		{
			ProblemReportSender.SendReportAProblem(string.Format("SubscribeChunksFailedEvent: {0}", error));

			if(SubscribeChunksFailed != null)
			{
				SubscribeChunksFailed(error, subscribedChunks);
			}
		}

		public void ProcessTeleportFailedEvent(ActionError error)
		{
			if(TeleportFailed != null)
			{
				TeleportFailed(error);
			}
		}

		public void ProcessTeleportSucceededEvent(pMapPosition playerPosition)
		{
			if(TeleportSucceeded != null)
			{
				TeleportSucceeded(playerPosition);
			}
		}

		/// <summary>
		/// Forwards the server tick value to UpdateTickEventReceived.
		/// </summary>
		public void ProcessUpdateTickEvent(long tick)
		{
			if(UpdateTickEventReceived != null)
			{
				UpdateTickEventReceived(tick);
			}
		}

		/// <summary>
		/// Only logs the error and raises no event.
		/// </summary>
		public void ProcessUseBlockFailedEvent(ActionError error)
		{
			Logger.LogError("UseBlockFailedEvent: " + error);
		}

		public void ProcessUserAccountUpdatedEvent(pUserAccountInfo userAccountInfo)
		{
			if(UserAccountUpdated != null)
			{
				UserAccountUpdated(userAccountInfo);
			}
		}

		public void ProcessLeaveMapFailedEvent(ActionError actionError)
		{
			if(LeaveMapFailed != null)
			{
				LeaveMapFailed(actionError);
			}
		}

		public void ProcessPurchaseSucceededEvent(string receipt, List<int> productId)
		{
			OnPurchaseSucceeded(receipt, productId);
		}

		public void ProcessPurchaseFailedEvent(ActionError errorCode, string receipt, bool shouldRetry)
		{
			OnPurchaseFailed(errorCode, receipt, shouldRetry);
		}

		/// <summary>
		/// Only sends a problem report; unlike the subscribe failure, no event is raised.
		/// </summary>
		public void ProcessUnsubscribeChunksFailedEvent(ActionError errorCode)
		{
			ProblemReportSender.SendReportAProblem(string.Format("UnsubscribeChunksFailedEvent: {0}", errorCode));
		}

		/// <summary>
		/// Each protected virtual raiser copies the event delegate into a local before the null
		/// check, so a concurrent unsubscribe cannot make the invoked delegate null.
		/// </summary>
		protected virtual void OnExchangeSucceededEvent(int exchangeId)
		{
			var handler = ExchangeSucceededEvent;
			if(handler != null)
			{
				handler(exchangeId);
			}
		}

		protected virtual void OnExchangeFailedEvent(ActionError actionError, int exchangeId)
		{
			var handler = ExchangeFailedEvent;
			if(handler != null)
			{
				handler(actionError, exchangeId);
			}
		}

		protected virtual void OnPurchaseSucceeded(string receipt, List<int> productId)
		{
			var handler = PurchaseSucceeded;
			if(handler != null)
			{
				handler(receipt, productId);
			}
		}

		protected virtual void OnPurchaseFailed(ActionError actionError, string receipt, bool shouldRetry)
		{
			var handler = PurchaseFailed;
			if(handler != null)
			{
				handler(actionError, receipt, shouldRetry);
			}
		}
	}
}
