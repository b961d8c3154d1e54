/*
 * Map lifecycle contract: initialize with the player controller and position, join and leave,
 * subscribe to and sync chunk positions, build and rebuild chunklets and light, and report
 * progress and load completion through events.
 */
using System;
using Planet.Controller.Entity;
using Planet.Tools.Map;
using protocol;

namespace Planet.Controller.Map {
	public interface IMapController {
		event Action<TeleportChunkLoadState> AllRequestedChunksLoaded;

        event Action InitialBuildChunksCompleted;

		event Action<int> ProgressBarValueChanged;

		event Action<Vector3i> ChunkletBuiltFinished;

        /// <summary>
        /// position is nullable and restoreLastPosition defaults to true, so JoinMap(radius, null)
        /// is a complete call.
        /// </summary>
        void JoinMap(int chunkletLookRadius, Vector2i? position, bool restoreLastPosition = true);
        void LeaveMap();

        /// <summary>
        /// pChunkPositions defaults to null, so callers can initialize with only a player
        /// controller and a position.
        /// </summary>
        void Initialize(IPlayerController playerController, pMapPosition playerPosition,
			System.Collections.Generic.List<pChunkPosition> pChunkPositions = null);

		void RebuildMapLight();

		void CheckWhetherAllRequestedChunksLoaded();

		void SubscribeChunksAfterTeleport();

		void SubscribeChunk(Vector2i chunkPosition, Action delayedSubscription);

		void RebuildChunklets();

		void SyncChunkPositions(System.Collections.Generic.List<pChunkPosition> pChunkPositions, bool forceRequestChunks = false);

		void InitialBuildChunklets();

		void EnableChunkletsRenderer(bool enable);

		void SetLookRadius(int chunkletLookRadius);

		void Rebuild();

		void Reset();

		void Destroy();
	}
}
