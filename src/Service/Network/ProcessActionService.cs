/*
 * Turns game requests into protocol actions and sends them behind a game-state check. Each public
 * action method asks the injected factory for a ProtoAction and hands it to Send. Send drops a
 * null action and rejects one whose required-state mask does not cover the current state.
 * Otherwise it forwards the action to the network service. A rejected send logs an error and
 * raises RequiredGameStateProblem on the main thread. InitializeNetworkService must run before the
 * first action passes the check.
 */
#region

using Planet.Controller;
using Planet.Model.Network.Protobuf.Action;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using UnityEngine;
using protocol;
using Thread = Planet.Enums.Thread;

#endregion

namespace Planet.Service.Network
{
	public class ProcessActionService : IProcessActionService
	{
		private readonly IActionFactory _actionFactory;
		private readonly IThreadController _threadController;
		/// <summary>
		/// Set by InitializeNetworkService, not by the constructor; Send dereferences it, so an
		/// action that passes the state check before that call throws NullReferenceException.
		/// </summary>
		private INetworkService _networkService;

		/// <summary>
		/// Starting state; Send compares every action's required mask against it until SetGameState
		/// replaces it.
		/// </summary>
		private Enums.GameState _gameState = Enums.GameState.Init;
		/// <summary>
		/// Raised on the main thread, through OnRequiredGameStateProblem, when Send refuses an
		/// action in the current state.
		/// </summary>
		public event System.Action RequiredGameStateProblem;

		public ProcessActionService(IActionFactory actionFactory, IThreadController threadController)
		{
			_actionFactory = actionFactory;
			_threadController = threadController;
		}

		public void ChangeNicknameAction(string nickname)
		{
			Send(_actionFactory.CreateChangeNicknameAction(nickname));
		}

		public void ChangeSkinAction(int skinId)
		{
			Send(_actionFactory.CreateChangeSkinAction(skinId));
		}

		public void ExchangeAction(int exchangeId, int amount)
		{
			Send(_actionFactory.CreateExchangeAction(exchangeId, amount));
		}

		public void ChatAction(string message)
		{
			Send(_actionFactory.CreateChatAction(message));
		}

		public void DisconnectAction()
		{
			Send(_actionFactory.CreateDisconnectAction());
		}

		public void FacebookRegisterAction(string fbId, string fbName, string accessToken, string deviceId)
		{
			Send(_actionFactory.CreateFacebookRegisterAction(fbId, fbName, accessToken, deviceId));
		}

		public void PurchaseAction(string receipt, bool isSandbox)
		{
			Send(_actionFactory.CreatePurchaseAction(receipt, isSandbox));
		}

		public void ForceLeaveMapAction()
		{
			// Passes ignoreGameState as true, so this leave request is sent whatever the current
			// state is, unlike LeaveMapAction.
			Send(_actionFactory.CreateLeaveMapAction(), true);
		}

		public void GuestRegisterAction(string deviceUniqueIdentifier, string playerName)
		{
			Send(_actionFactory.CreateGuestRegisterAction(deviceUniqueIdentifier, playerName));
		}

		public void HandAction(Enums.ActionType actionType, int weaponId = 0)
		{
			Send(_actionFactory.CreateHandAction(actionType, weaponId));
		}

		public void InitializeNetworkService(INetworkService networkService)
		{
			_networkService = networkService;
		}

		public void JoinMapAction(bool restoreLastPosition)
		{
			Send(_actionFactory.CreateJoinMapAction(restoreLastPosition));
		}

		public void JoinMapAction(Tools.Map.Vector2i chunkPos)
		{
			Send(_actionFactory.CreateJoinMapAction(chunkPos));
		}

		public void LeaveMapAction()
		{
			Send(_actionFactory.CreateLeaveMapAction());
		}

		public void LoginAction(Enums.SessionType sessionType)
		{
			Send(_actionFactory.CreateLoginAction(sessionType));
		}

		public void LogoutAction()
		{
			Send(_actionFactory.CreateLogoutAction());
		}

		public void PingAction()
		{
			Send(_actionFactory.CreatePingAction());
		}

		public void PlayerActivatedAction()
		{
			Send(_actionFactory.CreatePlayerActivatedAction());
		}

		public void PlayerMoveAction(Tools.Map.Vector2i chunkPos, Vector3 blockPos, byte yaw, byte pitch, long movedAtTime, bool isLanding)
		{
			Send(_actionFactory.CreatePlayerMoveAction(chunkPos, blockPos, yaw, pitch, movedAtTime, isLanding));
		}

		public void PutBlockAction(Tools.Map.Vector3i blockPosition, Tools.Map.Vector2i chunkPositon, byte blockType, byte blockData)
		{
			Send(_actionFactory.CreatePutBlockAction(blockPosition, chunkPositon, blockType, blockData));
		}

		public void RestoreSessionAction(long userId, long sessionSecret)
		{
			Send(_actionFactory.CreateRestoreSessionAction(userId, sessionSecret));
		}

		public void SetupProtocolAction(int protocolVersion)
		{
			Send(_actionFactory.CreateSetupProtocolAction(protocolVersion));
		}

		public void SubscribeChunksAction(List<Tools.Map.Vector2i> chunks)
		{
			Send(_actionFactory.CreateSubscribeChunksAction(chunks));
		}

		public void TeleportAction()
		{
			Send(_actionFactory.CreateTeleportAction());
		}

		public void TeleportAction(Tools.Map.Vector2i chunkPosition)
		{
			Send(_actionFactory.CreateTeleportAction(chunkPosition));
		}

		public void TeleportAction(long playerId)
		{
			Send(_actionFactory.CreateTeleportAction(playerId));
		}

		public void UnsubscribeChunksAction(List<Tools.Map.Vector2i> chunks)
		{
			Send(_actionFactory.CreateUnSubscribeChunksAction(chunks));
		}

		public void UseBlockAction(Tools.Map.Vector3i blockPosition, Tools.Map.Vector2i chunkPositon)
		{
			Send(_actionFactory.CreateUseBlockAction(blockPosition, chunkPositon));
		}

		public bool CheckState(Enums.GameState gameState)
		{
			// True when every bit of gameState is also set in the current state; both sides are
			// cut to a byte, so only the low eight bits count. With current bits 0110 and query
			// 0010 the AND is 0010, which equals the query, so true; query 1000 gives 0000, so
			// false.
			return (byte)(_gameState & gameState) == (byte)gameState;
		}

		public void SetGameState(Enums.GameState gameState)
		{
			_gameState = gameState;
			// The caller's stack trace is logged with the new state, cut to at most 300
			// characters, so the report shows which call changed the state.
			var stackTrace = new StackTrace().ToString();
			Tools.Logger.LogToReport(Tools.Logger.LogComponents.Messages, string.Format("Set game state: {0};\n {1}", gameState, stackTrace.Substring(0, Mathf.Min(300, stackTrace.Length))));
		}

		private void OnRequiredGameStateProblem()
		{
			// Queued on the main thread as a Critical task; the subscriber check runs when the
			// task runs, not when the problem is found.
			_threadController.AddTaskToMainThread(() =>
			{
				if (RequiredGameStateProblem != null)
				{
					RequiredGameStateProblem();
				}
			}, false, Thread.TaskType.Critical);
		}

		private void Send(ProtoAction protoAction, bool ignoreGameState = false)
		{
			// A factory that returns null makes the whole call a silent no-op.
			if (protoAction == null)
				return;


			// Here the current state must be a subset of the action's mask, the opposite direction
			// from CheckState. With mask 0011 and state 0010 the AND is 0010, equal to the state,
			// so the action is sent; with state 0100 the AND is 0000, so it is refused.
			if (!ignoreGameState && ((protoAction.RequiredGameState & _gameState) != _gameState))
			{
				Tools.Logger.LogError(string.Format("ProtoAction: {0} is required: {1} but actually game state is: {2}", protoAction, protoAction.RequiredGameState, _gameState));
				OnRequiredGameStateProblem();
				return;
			}

			_networkService.SendAction(protoAction);
		}
	}
}
