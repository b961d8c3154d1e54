/*
 * Teleports to a player by long id, to a chunk or to spawn. Results come through TeleportFailed
 * with an ActionError, TeleportSucceeded with a pMapPosition, and AllRequestedChunksLoaded.
 * IsTeleportation is read-only, and FinishTeleport and ForceSubscribe are separate calls.
 */
namespace Planet.Service.Map
{
    using System;

    using protocol;

    using Tools.Map;

    public interface ITeleportService
    {
        event Action<ActionError> TeleportFailed;

        event Action<pMapPosition> TeleportSucceeded;

        event Action<TeleportChunkLoadState> AllRequestedChunksLoaded;

        void TeleportToPlayer(long playerId);

        void TeleportToChunk(Vector2i chunkPos);

        bool IsTeleportation { get; }

        void TeleportToSpawn();

        void FinishTeleport();

        void ForceSubscribe(Action action);
    }
}
