/*
 * Holds enemy views in a dictionary keyed by int and extends IDisposable, so its owner disposes
 * it. Initialize is separate from construction, and instant mode can be changed through either the
 * property setter or SetInstantMode.
 */
namespace Planet.Service.EnemyPool
{
    using System;
    using System.Collections.Generic;

    using Planet.Tools.Map;
    using Planet.View.Entity;

    public interface IEnemyPoolService : IDisposable
    {
        Dictionary<int, IEnemyView> EnemyPool { get; }
        bool InstantMode { get; set; }

        void Initialize();

        /// <summary>
        /// Takes a chunklet position in block-grid coordinates, not an enemy id.
        /// </summary>
        void UpdateEntityLight(Vector3i chunkletPosition);

        void SetInstantMode(bool enable);

        void PlayBuildAnimation(int playerId);
    }
}
