/*
 * Runs client teleports to a chunk, a player or spawn. Each request sends the action, shows a
 * spinner, sets IsTeleportation and subscribes to the map controller's chunk-load notice, which is
 * forwarded as AllRequestedChunksLoaded. A server failure, a spinner interrupt or a remote logout
 * clears the flag and drops that subscription. A failure also closes the spinner and re-raises
 * TeleportFailed. A success is only relayed, so the flag stays set until the consumer calls
 * FinishTeleport.
 */
using System;
using Planet.Controller;
using Planet.Controller.Map;
using Planet.Controller.Shared.Spinner;
using Planet.Enums;
using Planet.Service.Network;
using Planet.Tools.Map;
using protocol;
using UnityEngine;

namespace Planet.Service.Map
{
	public class TeleportService : ITeleportService
	{
		/// <summary>
		/// Bounds for chunk targets, tested with chunk X and negated chunk Z: X must lie in [-298,
		/// 417) and -Z in [-498, 138). Chunk (0, 500) fails because -500 is below -498.
		/// </summary>
		public static Rect MapRect = new Rect(-298, -498, 715, 636);
		private readonly ISpinnerController _spinnerController;
		private readonly IMapController _mapController;
		private readonly IProcessActionService _processActionService;

		public TeleportService(IProcessEventService processEventService, IProcessActionService processActionService, IMapController mapController, 
			IViewControllerFactory viewControllerFactory)
		{
			_processActionService = processActionService;
			_mapController = mapController;
			_spinnerController = viewControllerFactory.CreateSpinnerController();
			_spinnerController.Interrupted += SpinnerControllerOnInterrupted;

			processEventService.TeleportFailed += ProcessEventServiceOnTeleportFailed;
			processEventService.TeleportSucceeded += ProcessEventServiceOnTeleportSucceeded;
			processEventService.RemoteLogout += ProcessEventServiceOnRemoteLogout;
		}

        public event Action<TeleportChunkLoadState> AllRequestedChunksLoaded;

		public bool IsTeleportation
		{
			get;
			private set;
		}
		
		public event Action<ActionError> TeleportFailed;
		public event Action<pMapPosition> TeleportSucceeded;

		public void FinishTeleport()
		{
			_mapController.AllRequestedChunksLoaded -= MapControllerOnAllRequestedChunksLoaded;
			IsTeleportation = false;
		}

		public void ForceSubscribe(Action action)
		{
			// The action runs only when nothing is subscribed to AllRequestedChunksLoaded.
			if (AllRequestedChunksLoaded == null)
			{
				action();
			}
		}

		private void SpinnerControllerOnInterrupted(WaitingType waitingType)
		{
			InterruptTeleport();
		}
		
		public void TeleportToChunk(Vector2i chunkPos)
		{
			// An out-of-range target fails locally without contacting the server, and the spinner
			// is never shown.
			if (MapRect.Contains(new Vector3(chunkPos.X, -chunkPos.Z)) == false)
			{
				OnTeleportFailed(ActionError.undefined);
				return;
			}

			_processActionService.TeleportAction(chunkPos);
			StartTeleport();
		}

		public void TeleportToPlayer(long playerId)
		{
			_processActionService.TeleportAction(playerId);
			StartTeleport();
		}

		public void TeleportToSpawn()
		{
			_processActionService.TeleportAction();
			StartTeleport();
		}

		/// <summary>
		/// Unlike a server failure, an interrupt or logout leaves the spinner as it is and raises
		/// no event.
		/// </summary>
		private void InterruptTeleport()
		{
			IsTeleportation = false;
			_mapController.AllRequestedChunksLoaded -= MapControllerOnAllRequestedChunksLoaded;
		}

		private void MapControllerOnAllRequestedChunksLoaded(TeleportChunkLoadState teleportChunkLoadState)
		{
            switch(teleportChunkLoadState)
            {
                case TeleportChunkLoadState.FirstChunkLoaded:
                case TeleportChunkLoadState.AllChunkLoaded:
				    OnAllRequestedChunksLoaded(teleportChunkLoadState);
                    break;
				// Only the first-chunk and all-chunks states are forwarded; NotAllChunksLoaded
				// throws.
				case TeleportChunkLoadState.NotAllChunksLoaded:
					throw new NotSupportedException("teleportChunkLoadState");
				default:
					throw new ArgumentOutOfRangeException("teleportChunkLoadState");
            }
		}
		
		protected virtual void OnAllRequestedChunksLoaded(TeleportChunkLoadState teleportChunkLoadState)
		{
			if (AllRequestedChunksLoaded != null)
			{
				AllRequestedChunksLoaded(teleportChunkLoadState);
			}
		}

		protected virtual void OnTeleportFailed(ActionError actionError)
		{
			if (TeleportFailed != null)
			{
				TeleportFailed(actionError);
			}
		}

		private void ProcessEventServiceOnRemoteLogout(pRemoteLogoutReason remoteLogoutReason)
		{
			InterruptTeleport();
		}

		private void ProcessEventServiceOnTeleportFailed(ActionError actionError)
		{
			_mapController.AllRequestedChunksLoaded -= MapControllerOnAllRequestedChunksLoaded;
			IsTeleportation = false;
			_spinnerController.Close();
			OnTeleportFailed(actionError);
		}

		private void ProcessEventServiceOnTeleportSucceeded(pMapPosition pMapPosition)
		{
			// IsTeleportation and the chunk-load subscription are left untouched here, because
			// loading continues after the server confirms.
			if (TeleportSucceeded != null)
			{
				TeleportSucceeded(pMapPosition);
			}
		}

		private void StartTeleport()
		{
			// Each start adds one subscription; FinishTeleport, InterruptTeleport and a server
			// failure each remove one.
			_mapController.AllRequestedChunksLoaded += MapControllerOnAllRequestedChunksLoaded;
			_spinnerController.Show(WaitingType.Teleporting, 3);
			IsTeleportation = true;
		}
	}
}
