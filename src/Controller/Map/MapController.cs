/*
 * Keeps a square window of map chunks around the player loaded from the server and drives chunklet
 * building inside a look radius. Initialize fills the window with placeholder chunks and
 * subscribes them. Each arrival goes first to OnInitialSetChunk, which advances the loading
 * progress bar to 95. When none are pending, it hands off to OnChunkIsReady and
 * InitialBuildChunklets, which builds in five batches of one percent each. After that, UpdateTick
 * watches player movement and either rebuilds the window (Resize, unsubscribe, RequestChunks) or
 * re-evaluates chunklet visibility. SubscribeChunk handles teleports and reports progress through
 * AllRequestedChunksLoaded.
 */
using System;
using System.Collections.Generic;
using Planet.Enums;
using Planet.Enums.Thread;
using Planet.Model.Map;
using Planet.Service.ChunkContent;
using Planet.Service.Network;
using Planet.Tools;
using Planet.Tools.Map;
using UnityEngine;
using Logger = Planet.Tools.Logger;

namespace Planet.Controller.Map
{
	public sealed class MapController : IMapController
	{
		private readonly IChunkContentProvider _chunkContentProvider;
		private readonly IChunkletsController _chunkletsController;
		private readonly IMap _map;
		private readonly IProcessActionService _processActionService;
		private readonly IThreadController _threadController;
		/// <summary>
		/// Progress already reported, 0 to 100; events send only the difference from this value.
		/// </summary>
		private int _currentProgressBarValue;
		/// <summary>
		/// Initial chunks not yet delivered; reaching zero ends the initial loading phase.
		/// </summary>
		private int _initialChunksPendingCount;
		/// <summary>
		/// Player position at the last handled tick, compared in UpdateTick to detect movement.
		/// </summary>
		private Vector3i _lastTransform;
		private int _loadDistance;
		private int _lookDistance;
		/// <summary>
		/// Chunk count of the full square window, (2 * load distance + 1) squared, set by
		/// SetLookRadius.
		/// </summary>
		private int _maxChunkCount;
		private Planet.Controller.Entity.IPlayerController _playerController;
		/// <summary>
		/// Set at the end of Initialize and cleared by Destroy; queued tasks check it so they do
		/// nothing after leaving the map.
		/// </summary>
		private bool _playerMapJoined;
		/// <summary>
		/// True while SubscribeChunk runs, so a queued Rebuild task that starts meanwhile returns
		/// at once.
		/// </summary>
		private bool _skipSubscribes;
		/// <summary>
		/// Held as a short, so counts are cast when assigned; RequestChunks logs an error when it
		/// exceeds _maxChunkCount.
		/// </summary>
		private short _subscribedChunksCount;
		/// <summary>
		/// Teleport target chunk that was not yet present; OnChunkIsReady reports FirstChunkLoaded
		/// when this chunk arrives.
		/// </summary>
		private Vector2i? _teleportChunkWaiting;

		public MapController(IProcessActionService processActionService, ITimeController timeController, IMap map,
			IThreadController threadController, IChunkletsController chunkletsController,
			IChunkContentProvider chunkContentProvider)
		{
			_map = map;
			_threadController = threadController;
			_chunkletsController = chunkletsController;
			_processActionService = processActionService;
			_chunkContentProvider = chunkContentProvider;

			_chunkletsController.ChunkletBuiltFinished += ChunkletsControllerOnChunkletBuiltFinished;
			timeController.Tick += UpdateTick;
		}

		/// <summary>
		/// Square of chunk positions within _loadDistance of the player's current chunk, read at
		/// the moment of the call.
		/// </summary>
		private Bounds2i LoadBounds
		{
			get { return new Bounds2i(_playerController.ChunkPosition, _loadDistance); }
		}

		/// <summary>
		/// Scans the window only when there are subscribers, and reports only a finished state,
		/// never NotAllChunksLoaded.
		/// </summary>
		public void CheckWhetherAllRequestedChunksLoaded()
		{
			if (AllRequestedChunksLoaded == null)
			{
				return;
			}
			TeleportChunkLoadState result = IsAllChunksLoaded();
			if (result != TeleportChunkLoadState.NotAllChunksLoaded)
			{
				AllRequestedChunksLoaded(result);
			}
		}

		public event Action<TeleportChunkLoadState> AllRequestedChunksLoaded;
		public event Action<Vector3i> ChunkletBuiltFinished;
		public event Action InitialBuildChunksCompleted;
		public event Action<int> ProgressBarValueChanged;

		public void Destroy()
		{
			try
			{
				// Both SetChunk handlers are removed because which one is attached depends on
				// whether the initial load had finished.
				_chunkContentProvider.SetChunk -= OnChunkIsReady;
				_chunkContentProvider.SetChunk -= OnInitialSetChunk;
				_chunkContentProvider.UpdateChunk -= OnUpdateChunk;
				_chunkletsController.Destroy();
				for (var x = 0; x < _map.Chunks.GridArray.GetLength(0); x++)
				{
					for (var z = 0; z < _map.Chunks.GridArray.GetLength(1); z++)
					{
						IChunk chunk = _map.Chunks.GridArray[x, z];
						if (chunk == null)
							continue;
						DisposeChunk(chunk);
					}
				}
			}
			catch (Exception ex)
			{
				Logger.LogException(ex);
			}
			finally
			{
				// Runs even if disposal throws, so queued tasks stop acting on the map and pending
				// rebuilds are dropped.
				_playerMapJoined = false;
				_threadController.Clear(TaskType.RebuildMap);
			}
		}

		public void EnableChunkletsRenderer(bool enable)
		{
			_chunkletsController.EnableChunkletsRenderer(enable);
		}

		/// <summary>
		/// Runs once all initial chunks have arrived: it tops the progress bar up to 95, then
		/// builds every chunk in the window in five main-thread batches, adding one percent per
		/// batch to reach 100, and finally marks all chunks built.
		/// </summary>
		public void InitialBuildChunklets()
		{
			if (!_playerMapJoined) return;

			_chunkletsController.Reset();
			_threadController.AddTaskToMainThread(() =>
			{
				if (_currentProgressBarValue != 95)
				{
					OnProgressBarValueChanged(95 - _currentProgressBarValue);
					_currentProgressBarValue = 95;
				}
			});

			_threadController.AddTaskToMainThread(
				() =>
				{
					OnAllRequestedChunksLoaded(TeleportChunkLoadState.AllChunkLoaded);
					Vector3i playerPosition = Chunklet.ToChunkletPosition(_playerController.Position3I);
					Vector2i playerChunkPosition = Chunk.ToChunkPosition(_playerController.Position3I);
					var lookBounds =
						new Bounds3i(playerPosition, _lookDistance);
					int loadDistance = _loadDistance;
					var chunksPosList = new List<Vector2i>();
					for (int x = -loadDistance; x <= loadDistance; x++)
					{
						for (int z = -loadDistance; z <= loadDistance; z++)
						{
							chunksPosList.Add(playerChunkPosition + new Vector2i(x, z));
						}
					}
					// Splits the chunk list into five equal batches; with a load distance of 2
					// there are 25 chunks, so each batch holds 5.0.
					float chunksCountToBuildPerPercent = (float) chunksPosList.Count/5;

					for (int j = 0; j < 5f; j++)
					{
						// Copies the loop index so each queued closure keeps its own batch number.
						int closureIndex = j;
						_threadController.AddTask(() =>
						{
							// Batch 2 of 25 chunks covers indices 10 up to but not including 15.
							float maximum = MathU.Min(chunksCountToBuildPerPercent*(closureIndex + 1),
								chunksPosList.Count);
							for (int i = (int) chunksCountToBuildPerPercent*closureIndex; i < maximum; i++)
							{
								var chunkPos = chunksPosList[i];
								BuildChunk(chunkPos, lookBounds);
							}
							OnProgressBarValueChanged(1);
						}, Priority.MainThread);
					}
					
					// Queued after the five batches so completion is announced behind them; it is
					// skipped if the player left the map meanwhile.
					_threadController.AddTask(() =>
					{
						if (!_playerMapJoined)
							return;
						OnInitialBuildChunksCompleted();
						_chunkletsController.IsAllChunksBuilded = true;
					}, Priority.MainThread);
				});
		}

		/// <summary>
		/// Sets the player's position and rotation, centres the map window on the player's chunk,
		/// and fills the window with placeholder chunks so every position is present before data
		/// arrives. With a load distance of 2 that is 25 chunks, which _initialChunksPendingCount
		/// then counts down.
		/// </summary>
		public void Initialize(Planet.Controller.Entity.IPlayerController playerController, protocol.pMapPosition playerPosition,
			List<protocol.pChunkPosition> pChunkPositions = null)
		{
			_playerController = playerController;
			_currentProgressBarValue = 0;

			var position = (Vector2i) playerPosition.chunk_position;
			var chunksToSubscribe = new List<Vector2i>();
			for (int x = -_loadDistance; x <= _loadDistance; x++)
			{
				for (int z = -_loadDistance; z <= _loadDistance; z++)
				{
					Vector2i chunkPos = position +
					                    new Vector2i(x, z);
					if (!chunksToSubscribe.Contains(chunkPos))
					{
						chunksToSubscribe.Add(chunkPos);
					}
				}
			}
			_map.Init(position + new Vector2i(-_loadDistance, -_loadDistance),
				position + new Vector2i(_loadDistance, _loadDistance));
			_chunkletsController.Initialize(_loadDistance);
			_playerController.SetPosition(Chunk.ToWorldPosition(playerPosition));
			_playerController.SetRotation(playerPosition.pitch, playerPosition.yaw);

			for (int i = 0; i < chunksToSubscribe.Count; i++)
			{
				_map.SetChunk(_chunkContentProvider.Create(chunksToSubscribe[i]));
			}
			_subscribedChunksCount = (short) chunksToSubscribe.Count;
			_initialChunksPendingCount = _subscribedChunksCount;
			// OnInitialSetChunk handles deliveries until the initial count reaches zero, then
			// swaps itself for OnChunkIsReady.
			_chunkContentProvider.SetChunk += OnInitialSetChunk;
			_chunkContentProvider.UpdateChunk += OnUpdateChunk;
			_processActionService.SetGameState(GameState.OnMap);
			
			// When the server already lists chunk positions, they are reconciled with the window
			// and every chunk in look range is requested again; otherwise the whole window is
			// subscribed directly.
			if (pChunkPositions != null)
			{
				SyncChunkPositions(pChunkPositions, true);
			}
			else
			{
				_processActionService.SubscribeChunksAction(chunksToSubscribe);
			}

			_playerMapJoined = true;
		}

		public void JoinMap(int chunkletLookRadius, Vector2i? position, bool restoreLastPosition = true)
		{
			SetLookRadius(chunkletLookRadius);
			if (position == null)
			{
				_processActionService.JoinMapAction(restoreLastPosition);
			}
			else
			{
				_processActionService.JoinMapAction((Vector2i) position);
			}
		}

		public void LeaveMap()
		{
			if (_playerMapJoined)
			{
				_processActionService.LeaveMapAction();
			}
		}

		/// <summary>
		/// Takes the load bounds now, then resizes and resubscribes on a worker task of type
		/// RebuildMap, which Destroy and SubscribeChunk can clear before it runs.
		/// </summary>
		public void Rebuild()
		{
			Bounds2i loadBounds = LoadBounds;
			_threadController.AddTask(() =>
			{
				if (!_playerMapJoined)
					return;
				if (_skipSubscribes)
					return;
				List<Vector2i> oldChunks = Resize(loadBounds);
				UnsubscribeOldChunks(oldChunks);

				RequestChunks();
			}, Priority.Normal, TaskType.RebuildMap, false);
		}

		/// <summary>
		/// Clears IsBuilding first so that BuildChunklet marks each visible chunklet in range dirty
		/// again instead of skipping it.
		/// </summary>
		public void RebuildChunklets()
		{
			Vector3i playerPosition = Chunklet.ToChunkletPosition(_playerController.Position3I);
			var bounds = new Bounds3i(playerPosition, _lookDistance);
			for (int chunkX = _map.MinChunk.X; chunkX <= _map.MaxChunk.X; chunkX++)
			{
				for (int chunkZ = _map.MinChunk.Z; chunkZ <= _map.MaxChunk.Z; chunkZ++)
				{
					IChunk chunk = _map.GetChunk(new Vector2i(chunkX, chunkZ));
					if (chunk.IsStub || chunk.IsDisposed)
					{
						continue;
					}

					for (int i = 0; i < chunk.Chunklets.Length; i++)
					{
						chunk.Chunklets[i].IsBuilding = false;
						BuildChunklet(chunk.Chunklets[i], bounds);
					}
				}
			}
		}

		public void RebuildMapLight()
		{
			for (int chunkX = _map.MinChunk.X; chunkX <= _map.MaxChunk.X; chunkX++)
			{
				for (int chunkZ = _map.MinChunk.Z; chunkZ <= _map.MaxChunk.Z; chunkZ++)
				{
					IChunk chunk = _map.GetChunk(new Vector2i(chunkX, chunkZ));
					if (chunk.IsStub || chunk.IsDisposed)
					{
						continue;
					}

					// Each chunk is walked as 16 chunklets; building and empty-mesh ones get no
					// light refresh.
					for (int i = 0; i < 16; i++)
					{
						IChunklet chunklet = chunk.Chunklets[i];
						if (chunklet.IsBuilding || chunklet.IsMeshEmpty)
						{
							continue;
						}

						chunklet.SetLightDirty();
					}
				}
			}
		}

		/// <summary>
		/// Queued as a critical main-thread task, so the flags are reset in order with other
		/// main-thread work.
		/// </summary>
		public void Reset()
		{
			_threadController.AddTask(() =>
			{
				_chunkletsController.IsAllChunksBuilded = false;
				_subscribedChunksCount = 0;
			}, Priority.MainThread, TaskType.Critical, false);
		}

		/// <summary>
		/// Sets both the load and the look distance to the radius; a radius of 3 gives a 7 by 7
		/// window of 49 chunks, and both providers are resized to that count.
		/// </summary>
		public void SetLookRadius(int chunkletLookRadius)
		{
			_lookDistance = _loadDistance = chunkletLookRadius;
			int result = _loadDistance*2 + 1;
			_maxChunkCount = result*result;
			_chunkContentProvider.ResizeMap((uint) _maxChunkCount);
			_chunkletsController.ResizeMap((uint) _maxChunkCount);
		}

		/// <summary>
		/// Teleport handling: it drops chunks outside the new load bounds, cancels pending rebuilds
		/// and runs the caller's delayed subscription. It then reports FirstChunkLoaded at once if
		/// the target chunk exists. Otherwise it adds a placeholder and subscribes only that chunk,
		/// waiting for OnChunkIsReady.
		/// </summary>
		public void SubscribeChunk(Vector2i chunkPosition, Action delayedSubscription)
		{
			if (!_playerMapJoined)
				return;
			_skipSubscribes = true;

			Bounds2i loadBounds = LoadBounds;
			List<Vector2i> oldChunks = Resize(loadBounds);

			_threadController.Clear(TaskType.RebuildMap);

			UnsubscribeOldChunks(oldChunks);

			delayedSubscription();

			if (_map.IsChunkPresent(chunkPosition))
			{
				OnAllRequestedChunksLoaded(TeleportChunkLoadState.FirstChunkLoaded);
				
			}
			else
			{
				_map.SetChunk(_chunkContentProvider.Create(chunkPosition));
				_teleportChunkWaiting = chunkPosition;
				_subscribedChunksCount++;
				_processActionService.SubscribeChunksAction(new List<Vector2i> {chunkPosition});
			}

			// Recording the current position stops the next tick from treating the teleport as
			// movement and rebuilding again.
			_lastTransform = _playerController.Position3I;
			_skipSubscribes = false;
		}

		public void SubscribeChunksAfterTeleport()
		{
			_threadController.AddTask(() => RequestChunks());
		}

		/// <summary>
		/// Collects chunks dropped by resizing to the current load bounds plus server-reported
		/// positions that fall outside the map, unsubscribes them all, then requests whatever is
		/// missing.
		/// </summary>
		public void SyncChunkPositions(List<protocol.pChunkPosition> pChunkPositions, bool forceRequestChunks = false)
		{
			_chunkletsController.Reset();

			var chunksToSubscribe = new List<Vector2i>();
			chunksToSubscribe.AddRange(Resize(LoadBounds));

			for (int i = 0; i < pChunkPositions.Count; i++)
			{
				protocol.pChunkPosition pChunkPosition = pChunkPositions[i];
				var chunkPosition = new Vector2i(pChunkPosition.x, pChunkPosition.z);
				if (!_map.IsCorrectChunkPosition(chunkPosition))
				{
					chunksToSubscribe.Add(chunkPosition);
				}
			}

			UnsubscribeOldChunks(chunksToSubscribe);
			RequestChunks(forceRequestChunks);
		}

		/// <summary>
		/// With buildSync the chunklets in look range are built at once through the chunklets
		/// controller; otherwise they are only marked as priority dirty.
		/// </summary>
		private void BuildChunk(Vector2i chunkPos, Bounds3i lookBounds, bool buildSync = true)
		{
			IChunk chunk = _map.GetChunk(chunkPos);
			if (chunk.IsStub || chunk.IsDisposed)
				return;
			for (int i = 0; i < 16; i++)
			{
				IChunklet chunklet = chunk.Chunklets[i];
				if (!lookBounds.Contains(chunklet.Position))
					continue;
				chunklet.Enable();
				if (buildSync)
				{
					chunklet.IsBuilding = true;
					_chunkletsController.BuildChunklet(chunklet);
				}
				else
				{
					chunklet.SetPriorityDirty();
				}
			}
		}

		/// <summary>
		/// A chunklet inside the look bounds, or one flagged HasBlockOnHeightMap, is marked near
		/// the player and made dirty unless it is invisible or already building. Any other chunklet
		/// is disabled on the main thread.
		/// </summary>
		private void BuildChunklet(IChunklet chunklet, Bounds3i lookBounds)
		{
			if (lookBounds.Contains(chunklet.Position) || chunklet.HasBlockOnHeightMap)
			{
				chunklet.NearPlayer = true;
				if (!_map.IsVisibleChunklet(chunklet) || chunklet.IsBuilding)
					return;
				chunklet.SetDirty();
			}
			else
			{
				_threadController.AddTaskToMainThread(() =>
				{
					chunklet.NearPlayer = false;
					chunklet.Disable();
				});
			}
		}

		private void BuildChunklets(IChunk chunk, Bounds3i lookBounds)
		{
			if (chunk.Chunklets == null)
				return;
			for (int i = 0; i < chunk.Chunklets.Length; i++)
			{
				BuildChunklet(chunk.Chunklets[i], lookBounds);
			}
		}

		/// <summary>
		/// Returns NotSurrounded as soon as a non-stub neighbour is not ready. Otherwise it returns
		/// SurroundedWithStubs if any neighbour is a stub, or Surrounded if all neighbours are
		/// ready real chunks.
		/// </summary>
		private CheckChunksAroundResult Check4ChunksAround(Vector2i checkCoords)
		{
			bool isStub = false;
			for (int i = 0; i < Vector2i.Directions.Length; i++)
			{
				Vector2i coords = checkCoords + Vector2i.Directions[i];
				IChunk chunk = _map.GetChunk(coords);
				if (!chunk.IsStub)
				{
					if (!chunk.IsReady)
					{
						return CheckChunksAroundResult.NotSurrounded;
					}
				}
				else
				{
					isStub = true;
				}
			}
			return isStub ? CheckChunksAroundResult.SurroundedWithStubs : CheckChunksAroundResult.Surrounded;
		}

		private void ChunkletsControllerOnChunkletBuiltFinished(Vector3i position)
		{
			if (ChunkletBuiltFinished != null)
			{
				ChunkletBuiltFinished(position);
			}
		}

		/// <summary>
		/// Queues one main-thread dispose per chunklet and then one for the chunk; each task checks
		/// the chunk's state again because it may have been disposed before the task runs.
		/// </summary>
		private void DisposeChunk(IChunk chunk)
		{
			if (chunk.IsDisposed || chunk.IsStub)
				return;

			for (int i = 0; i < chunk.Chunklets.Length; i++)
			{
				int index = i;
				_threadController.AddTaskToMainThread(() =>
				{
					if (chunk.IsDisposed || chunk.IsStub)
						return;
					chunk.Chunklets[index].Dispose();
				}, taskType: TaskType.Dispose);
			}
			_threadController.AddTaskToMainThread(() =>
			{
				if (chunk.IsDisposed || chunk.IsStub)
					return;
				chunk.Dispose();
			}, taskType: TaskType.Dispose);
		}

		/// <summary>
		/// First holds chunks whose neighbours are all ready and Second holds those bordered by
		/// stubs, for the chunk at pos and each adjacent non-stub chunk. The centre chunk is
		/// classified without a stub check.
		/// </summary>
		private Couple<List<IChunk>, List<IChunk>> GetNeighborChunks(Vector2i pos)
		{
			var chunks = new Couple<List<IChunk>, List<IChunk>>
			{
				First = new List<IChunk>(),
				Second = new List<IChunk>()
			};

			switch (Check4ChunksAround(pos))
			{
				case CheckChunksAroundResult.Surrounded:
					chunks.First.Add(_map.GetChunk(pos));
					break;
				case CheckChunksAroundResult.SurroundedWithStubs:
					chunks.Second.Add(_map.GetChunk(pos));
					break;
				case CheckChunksAroundResult.NotSurrounded:
					break;
			}

			for (int i = 0; i < Vector2i.Directions.Length; i++)
			{
				var tmpChunkPos = pos + Vector2i.Directions[i];
				IChunk chunk = _map.GetChunk(tmpChunkPos);

				if (chunk.IsStub || chunk.Chunklets == null)
				{
					continue;
				}

				switch (Check4ChunksAround(tmpChunkPos))
				{
					case CheckChunksAroundResult.Surrounded:
						chunks.First.Add(chunk);
						break;
					case CheckChunksAroundResult.SurroundedWithStubs:
						chunks.Second.Add(chunk);
						break;
				}
			}

			return chunks;
		}

		private TeleportChunkLoadState IsAllChunksLoaded()
		{
			for (int chunkX = _map.MinChunk.X; chunkX <= _map.MaxChunk.X; chunkX++)
			{
				for (int chunkZ = _map.MinChunk.Z; chunkZ <= _map.MaxChunk.Z; chunkZ++)
				{
					var chunkPosition = new Vector2i(chunkX, chunkZ);
					IChunk chunk = _map.GetChunk(chunkPosition);
					if (!chunk.IsReady)
					{
						return TeleportChunkLoadState.NotAllChunksLoaded;
					}
				}
			}
			return TeleportChunkLoadState.AllChunkLoaded;
		}

		/// <summary>
		/// Counts as a change only when both the raw position and the chunklet cell differ, so
		/// movement within one chunklet is ignored.
		/// </summary>
		private bool IsPlayerTransformChanged(Vector3i playerTransform)
		{
			return (playerTransform != _playerController.Position3I) &&
			       (Chunklet.ToChunkletPosition(playerTransform) != Chunklet.ToChunkletPosition(_playerController.Position3I));
		}

		private void OnAllRequestedChunksLoaded(TeleportChunkLoadState teleportChunkLoadState)
		{
			if (AllRequestedChunksLoaded != null)
			{
				AllRequestedChunksLoaded(teleportChunkLoadState);
			}
		}

		/// <summary>
		/// After storing the chunk it resolves a waiting teleport, or else checks for a full load.
		/// It then rebuilds the surroundings: chunks bordered by stubs get a range check, and fully
		/// surrounded chunks get their empty chunklets range-checked and the rest marked dirty so
		/// their meshes can include the new neighbour.
		/// </summary>
		private void OnChunkIsReady(IChunk chunk)
		{
			SetChunk(chunk);

			if (_teleportChunkWaiting != null && chunk.Position.Equals(_teleportChunkWaiting))
			{
				OnAllRequestedChunksLoaded(TeleportChunkLoadState.FirstChunkLoaded);
				_teleportChunkWaiting = null;
			}
			else
			{
				CheckWhetherAllRequestedChunksLoaded();
			}

			Vector3i playerPosition = Chunklet.ToChunkletPosition(_playerController.Position3I);
			var bounds = new Bounds3i(playerPosition, _lookDistance);

			Couple<List<IChunk>, List<IChunk>> neighbors = GetNeighborChunks(chunk.Position);
			for (int i = 0; i < neighbors.Second.Count; i++)
			{
				BuildChunklets(neighbors.Second[i], bounds);
			}

			for (int i = 0; i < neighbors.First.Count; i++)
			{
				IChunk ch = neighbors.First[i];
				for (int j = 0; j < ch.Chunklets.Length; j++)
				{
					IChunklet c = ch.Chunklets[j];
					if (c.IsMeshEmpty)
					{
						BuildChunklet(c, bounds);
					}
					else
					{
						c.SetDirty();
					}
				}
			}
		}

		private void OnInitialBuildChunksCompleted()
		{
			if (InitialBuildChunksCompleted != null)
			{
				InitialBuildChunksCompleted();
			}
		}

		private void OnInitialSetChunk(IChunk chunk)
		{
			// Decrements before storing so the progress and zero check below include this chunk.
			_initialChunksPendingCount--;
			SetChunk(chunk);
			_threadController.AddTaskToMainThread(() =>
			{
				// Maps delivered chunks onto 0 to 95; with 25 chunks and 15 pending, ceil(10 * 100
				// / 25) is 40, and 95 * 40 / 100 is 38.
				int result = MathU.CeilToInt((_maxChunkCount - _initialChunksPendingCount)*100.0f/_maxChunkCount);
				int value = 95*result/100;
				if (value != _currentProgressBarValue)
				{
					OnProgressBarValueChanged(value - _currentProgressBarValue);
					_currentProgressBarValue = value;
				}
			});

			Logger.Log(Logger.LogComponents.Network,
				"Initial set chunk: " + chunk.Position + " count leaves: " + _initialChunksPendingCount);
			if (_initialChunksPendingCount != 0)
				return;
			_chunkContentProvider.SetChunk -= OnInitialSetChunk;
			_chunkContentProvider.SetChunk += OnChunkIsReady;
			InitialBuildChunklets();
		}

		private void OnProgressBarValueChanged(int diff)
		{
			if (ProgressBarValueChanged != null)
			{
				ProgressBarValueChanged(diff);
			}
		}

		private void OnUpdateChunk(Vector2i chunkPos, bool isSpawn, long renterId)
		{
			IChunk chunk = _map.GetChunk(chunkPos);
			chunk.Update(renterId, isSpawn);
		}
		/// <summary>
		/// Starts from the window centre, the midpoint of MinChunk and MaxChunk (8 and 12 give 10),
		/// and works outward ring by ring up to the look distance. Missing positions get a
		/// placeholder and are requested. With allChunks, existing positions are requested again as
		/// well, and the Contains check keeps positions revisited by outer rings from being listed
		/// twice.
		/// </summary>
		private void RequestChunks(bool allChunks = false)
		{
			var chunkX = (int) ((_map.MinChunk.X + _map.MaxChunk.X) * 0.5f);
			var chunkZ = (int) ((_map.MinChunk.Z + _map.MaxChunk.Z) * 0.5f);
			var chunksToRequest = new List<Vector2i>();
			for (int i = 0; i <= _lookDistance; i++)
			{
				for (int x2 = -i; x2 <= i; x2++)
				{
					for (int z2 = -i; z2 <= i; z2++)
					{
						var pos = new Vector2i(chunkX + x2, chunkZ + z2);
						if (_subscribedChunksCount > _maxChunkCount)
						{
							Logger.LogError("max chunks count exceeded: " + _subscribedChunksCount + " > " + _maxChunkCount);
						}
						if (!_map.Chunks.IsCorrectIndex(pos.X, pos.Z))
						{
							continue;
						}
						IChunk chunk = _map.Chunks.Get(pos);
						if (chunk == null)
						{
							chunk = _chunkContentProvider.Create(pos);
							_map.SetChunk(chunk);
							_subscribedChunksCount++;
						}
						else if (!allChunks || chunksToRequest.Contains(pos))
						{
							continue;
						}

						// Marking the chunk not ready makes IsAllChunksLoaded wait for the fresh
						// data.
						chunk.IsReady = false;
						chunksToRequest.Add(pos);
					}
				}
			}

			if (chunksToRequest.Count > 0)
			{
				_processActionService.SubscribeChunksAction(chunksToRequest);
			}
		}

		/// <summary>
		/// Disposes chunks lying outside the new bounds before the map is resized, and returns
		/// their positions so the caller can unsubscribe them.
		/// </summary>
		private List<Vector2i> Resize(Bounds2i loadBounds)
		{
			List<Vector2i> oldChunks = _map.GetOldChunks(loadBounds.Min, loadBounds.Max);
			foreach (Vector2i t in oldChunks)
			{
				IChunk chunk = _map.GetChunk(t);
				DisposeChunk(chunk);
			}
			_map.Resize(loadBounds);
			return oldChunks;
		}

		private void SetChunk(IChunk chunk)
		{
			// A previous chunk at the position is disposed only if it was ready; a not-ready
			// placeholder is simply replaced.
			IChunk oldChunk = _map.Chunks.Get(chunk.Position);
			if (oldChunk != null && oldChunk.IsReady)
			{
				DisposeChunk(oldChunk);
			}
			_map.SetChunk(chunk);
			chunk.IsReady = true;
		}

		private void UnsubscribeOldChunks(List<Vector2i> oldChunks)
		{
			_subscribedChunksCount -= (short) oldChunks.Count;
			if (oldChunks.Count > 0)
			{
				_processActionService.UnsubscribeChunksAction(oldChunks);
			}
		}

		/// <summary>
		/// Runs on each time tick. A move with no vertical chunklet change, or a move into another
		/// chunk column, triggers a full Rebuild. A purely vertical move within the same chunk only
		/// re-checks chunklet ranges against the new look bounds.
		/// </summary>
		private void UpdateTick()
		{
			if (_playerController == null || !_playerController.Enabled)
				return;
			if (IsPlayerTransformChanged(_lastTransform))
			{
				Vector3i oldTransform = _playerController.Position3I;
				if (((Chunklet.ToChunkletPosition(_lastTransform) -
				      Chunklet.ToChunkletPosition(_playerController.Position3I))).Y == 0 ||
				    (Chunk.ToChunkPosition(_lastTransform) - _playerController.ChunkPosition != Vector2i.Zero))
				{
					Rebuild();
				}
				else
				{
					var mapPos = Vector3i.Unity2MapPosition(_playerController.Position);
					var closureLookBounds = new Bounds3i(Chunklet.ToChunkletPosition(mapPos), _lookDistance);
					int chunkXMin = _map.MinChunk.X;
					int chunkXMax = _map.MaxChunk.X;
					int chunkZMin = _map.MinChunk.Z;
					int chunkZMax = _map.MaxChunk.Z;
					for (int chunkX = chunkXMin; chunkX <= chunkXMax; chunkX++)
					{
						for (int chunkZ = chunkZMin; chunkZ <= chunkZMax; chunkZ++)
						{
							IChunk chunk = _map.GetChunk(new Vector2i(chunkX, chunkZ));
							if (chunk.IsStub || chunk.IsDisposed)
							{
								continue;
							}
							BuildChunklets(chunk, closureLookBounds);
						}
					}
				}
				// Stores the position read before this tick's work as the new reference.
				_lastTransform = oldTransform;
			}
		}
	}
}
