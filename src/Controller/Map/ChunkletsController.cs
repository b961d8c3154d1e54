/*
 * Creates and tracks the chunklets of each map chunk, queues their mesh builds on worker tasks and
 * applies the finished meshes on the main thread. Chunklets report through two events: a
 * dirty-state change to Clear adds them to a shared watch list, and a build request becomes a task
 * whose priority and builder flags follow the dirty status. Once IsAllChunksBuilded is set, Update
 * queues at most one pending sweep of that list, and the sweep asks every idle chunklet to check
 * itself again. The chunk-to-chunklets map and the watch list are each locked on use; when both
 * are held the map lock is taken first. Initialize must run before any chunklet event or sweep,
 * because the watch list is null until then.
 */
using System;
using System.Collections.Generic;
using Planet.Enums;
using Planet.Enums.Thread;
using Planet.Model.Map;
using Planet.Model.Map.Block.Builder;
using Planet.Tools;
using Planet.Tools.Map;
using Planet.View.Map;
using Uniject.Impl;

namespace Planet.Controller.Map
{
    public class ChunkletsController : Uniject.TestableComponent, IChunkletsController
    {
        private readonly IThreadController _threadController;
        private readonly IChunkletBuilder _chunkletBuilder;
        private readonly IMeshDataFactory _meshDataFactory;
        private readonly IChunkletFactory _chunkletFactory;
        private readonly IChunkletGameObjectFactory _chunkletGameObjectFactory;
        /// <summary>
        /// Maps each chunk to the chunklets made for it; the chunk's Disposed handler and Destroy
        /// use it to detach and release them.
        /// </summary>
        private readonly Dictionary<IChunk, List<IChunklet>> _chunkletsList = new Dictionary<IChunk, List<IChunklet>>();
        /// <summary>
        /// Chunklets whose dirty state changed to Clear; sweeps run over it and finished builds
        /// remove from it.
        /// </summary>
        private List<IChunklet> _markToBuildChunkletList;
        public event Action<Vector3i> ChunkletBuiltFinished;
        private bool _checkChunkletToBuildStarted;

        public bool IsAllChunksBuilded
        {
            get;
            set;
        }

        /// <summary>
        /// When set, newly built chunklets get their renderer switched off, so the setting also
        /// covers chunklets built after the call.
        /// </summary>
        private bool _isChunkletInvisibleMode;

        public ChunkletsController([Specify(Path = "Map")]Uniject.TestableGameObject obj, IChunkletFactory chunkletFactory, 
            IChunkletGameObjectFactory chunkletGameObjectFactory, IThreadController threadController, IChunkletBuilder chunkletBuilder,
            IMeshDataFactory meshDataFactory)
            : base(obj)
        {
            _chunkletFactory = chunkletFactory;
            _chunkletGameObjectFactory = chunkletGameObjectFactory;
            _threadController = threadController;
            _chunkletBuilder = chunkletBuilder;
            _meshDataFactory = meshDataFactory;
        }
        public void Reset()
        {
            // Clearing the flag lets the next Update queue a sweep again.
            _checkChunkletToBuildStarted = false;
        }
        public void Initialize(int loadRadius)
        {
            // Sizes the list for a cube of chunklets: loadRadius 2 gives diameter 5 and an initial
            // capacity of 125; the list can still grow past that.
            var diameter = loadRadius * 2 + 1;
            _markToBuildChunkletList = new List<IChunklet>(diameter * diameter * diameter);
        }

        public void ResizeMap(uint maxChunkCount)
        {
            _meshDataFactory.Resize(maxChunkCount);
        }

        /// <summary>
        /// Builds 16 chunklets stacked on Y from 0 to 15 at the chunk's X and Z, and hooks their
        /// events and the chunk's Disposed event.
        /// </summary>
        public IChunklet[] CreateChunklets(IChunk chunk)
        {
            const int chunkletsLength = 16;
            var chunklets = new IChunklet[chunkletsLength];
            lock (_chunkletsList)
            {
                // Dictionary.Add throws if the chunk is already registered, so a chunk must not be
                // passed twice without being disposed in between.
                _chunkletsList.Add(chunk, new List<IChunklet>(chunkletsLength));
            }

            for (var i = 0; i < chunkletsLength; i++)
            {
                var newChunklet = _chunkletFactory.CreateChunklet(new Vector3i(chunk.Position.X, i, chunk.Position.Z), chunk);
                lock (_chunkletsList)
                {
                    List<IChunklet> chunkletList;
                    // The chunk can leave the map while this loop runs, if its Disposed handler
                    // fires on another thread; creation then stops and null is returned instead of
                    // the array.
                    if (_chunkletsList.TryGetValue(chunk, out chunkletList))
                    {
                        chunkletList.Add(newChunklet);
                    }
                    else
                    {
                        return null;
                    }
                }

                newChunklet.ChunkletBuild += OnBuildChunklet;
                newChunklet.ChangeDirtyState += ChunkletOnChangeDirtyState;

                chunklets[i] = newChunklet;
            }

            // Hooked only after all 16 chunklets exist.
            chunk.Disposed += OnDisposed;

            return chunklets;
        }
        private void ChunkletOnChangeDirtyState(IChunklet chunklet)
        {
            lock (_markToBuildChunkletList)
            {
                // Only a chunklet that is not disposed and whose state is Clear is added.
                if (!chunklet.IsDisposed && chunklet.Dirty == DirtyStatus.Clear)
                {
                    _markToBuildChunkletList.Add(chunklet);
                }
            }
        }

        private void OnDisposed(IChunk chunk)
        {
            chunk.Disposed -= OnDisposed;

            lock (_chunkletsList)
            {
                if (!_chunkletsList.ContainsKey(chunk))
                {
                    return;
                }

                // Build handlers are detached and the chunklets dropped from the watch list, so a
                // later build request or sweep no longer reaches this chunk.
                var chunkletList = _chunkletsList[chunk];
                for (var i = 0; i < chunkletList.Count; i++)
                {
                    chunkletList[i].ChunkletBuild -= OnBuildChunklet;
                    lock (_markToBuildChunkletList)
                    {
                        _markToBuildChunkletList.Remove(chunkletList[i]);
                    }
                }
                _chunkletsList.Remove(chunk);
            }
        }

        /// <summary>
        /// Builds at once on the calling thread instead of through a task; the result still goes
        /// through OnChunkletBuilt.
        /// </summary>
        public void BuildChunklet(IChunklet chunklet)
        {
            _chunkletBuilder.Build(chunklet, OnChunkletBuilt, false, false);
        }

        public void Destroy()
        {
            lock (_chunkletsList)
            {
                try
                {
                    foreach (var chunkletList in _chunkletsList)
                    {
                        for (var i = 0; i < chunkletList.Value.Count; i++)
                        {
                            var chunklet = chunkletList.Value[i];
                            chunklet.ChangeDirtyState -= ChunkletOnChangeDirtyState;
                            chunklet.Dispose();
                        }
                    }
                }
                catch (Exception exception)
                {
                    Logger.LogException(exception);
                }
                finally
                {
                    _chunkletsList.Clear();
                    IsAllChunksBuilded = false;
                    _checkChunkletToBuildStarted = false;
                    _threadController.Clear(TaskType.BuildChunklet);
                }
            }
            // The null check covers Destroy running before Initialize.
            if (_markToBuildChunkletList != null)
            {
                lock (_markToBuildChunkletList)
                {
                    _markToBuildChunkletList.Clear();
                }
            }
        }

        private void OnBuildChunklet(DirtyStatus status, IChunklet chunklet)
        {
            // Maps the dirty status to a build task: PriorityDirty runs at the highest priority
            // with the fourth builder flag set, LightDirty runs at normal priority with the third
            // flag set, Dirty runs at normal priority with both flags clear, and Clear queues
            // nothing.
            switch (status)
            {
                case DirtyStatus.PriorityDirty:
                    _threadController.AddTask(() => _chunkletBuilder.Build(chunklet, OnChunkletBuilt, false, true),
                        Priority.Highest, TaskType.BuildChunklet, false);
                    break;

                case DirtyStatus.Dirty:
                    _threadController.AddTask(() => _chunkletBuilder.Build(chunklet, OnChunkletBuilt, false, false), Priority.Normal, TaskType.BuildChunklet, false);
                    break;

                case DirtyStatus.LightDirty:
                    _threadController.AddTask(() => _chunkletBuilder.Build(chunklet, OnChunkletBuilt, true, false), Priority.Normal,
                        TaskType.BuildChunklet, false);
                    break;

                case DirtyStatus.Clear:
                    break;
            }
        }
        private void OnChunkletBuilt(IMeshData meshData, IChunklet chunklet, bool isPriority = false)
        {
            // The result is applied on the main thread, and the isPriority flag chosen by the
            // builder is passed along.
            _threadController.AddTaskToMainThread(() =>
            {
                lock (_markToBuildChunkletList)
                {
                    _markToBuildChunkletList.Remove(chunklet);
                }
                // The building flag is cleared before the null check, so the chunklet is not left
                // marked as building even when that check throws.
                chunklet.IsBuilding = false;

                if (meshData == null)
                {
                    throw new ArgumentNullException("meshData");
                }

                // A mesh for a chunklet that was disposed or is no longer near the player is
                // disposed rather than applied.
                if (chunklet.IsDisposed || !chunklet.NearPlayer)
                {
                    meshData.Dispose();
                    return;
                }

                // An existing game object is reused, and a new one is made only for a chunklet's
                // first mesh.
                var chunkletGameObject = chunklet.ChunkletGo ?? _chunkletGameObjectFactory.CreateChunkletGameObject(chunklet);
                chunkletGameObject.SetMesh(meshData, chunklet);
                chunklet.SetChunkletGameObject(chunkletGameObject);
                OnChunkletBuiltFinished(chunklet.Position);

                if (_isChunkletInvisibleMode)
                {
                    chunklet.ChunkletGo.EnableRenderer(false);
                }
            }, isPriority, TaskType.Default);
        }

        private void OnChunkletBuiltFinished(Vector3i position)
        {
            if (ChunkletBuiltFinished != null)
            {
                ChunkletBuiltFinished(position);
            }
        }

        public override void Update()
        {
            // A sweep is queued only after all chunks are built and while no other sweep is
            // pending; the flag is cleared inside the task, so sweeps never overlap.
            if (IsAllChunksBuilded && !_checkChunkletToBuildStarted)
            {
                _checkChunkletToBuildStarted = true;
                _threadController.AddTask(() =>
                {
                    lock (_markToBuildChunkletList)
                    {
                        for (var i = 0; i < _markToBuildChunkletList.Count; i++)
                        {
                            if (_markToBuildChunkletList[i].IsDisposed)
                            {
                                _markToBuildChunkletList.RemoveAt(i);
                                // Stepping back after RemoveAt keeps the next item at the same
                                // index from being skipped.
                                i--;
                                continue;
                            }
                            if (!_markToBuildChunkletList[i].IsBuilding)
                            {
                                _markToBuildChunkletList[i].CheckChunkletToBuild();
                            }
                        }
                        _checkChunkletToBuildStarted = false;
                    }
                },
                Priority.Normal, TaskType.Default, false);
            }
        }
        /// <summary>
        /// Records the mode first for future builds, then switches the renderer of each chunklet
        /// that already has a game object.
        /// </summary>
        public void EnableChunkletsRenderer(bool enable)
        {
            _isChunkletInvisibleMode = !enable;
            lock (_chunkletsList)
            {
                foreach (var chunkletList in _chunkletsList)
                {
                    for (var i = 0; i < chunkletList.Value.Count; i++)
                    {
                        var chunklet = chunkletList.Value[i];
                        if (ReferenceEquals(chunklet.ChunkletGo, null))
                        {
                            continue;
                        }
                        chunklet.ChunkletGo.EnableRenderer(enable);
                    }
                }
            }
        }
    }
}
