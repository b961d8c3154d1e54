/*
 * Turns a finger position on screen into a world ray and uses block raycasts to highlight, dig,
 * break, activate and place blocks for the local player. DigStart records the targeted block and
 * the current tool's break time, and TryRemoveBlock later uses both: it only breaks a block that
 * is still under the finger and still equals the recorded one, once enough time has passed.
 * DigStop clears the dig state on the main thread. Build first tries to activate an interactive
 * block and only places the current item if nothing was activated. Spawn chunks and chunks rented
 * by another player block removal, activation and placement.
 */
using System;
using Planet.Controller.Entity;
using Planet.Controller.Input;
using Planet.Controller.SFX;
using Planet.Enums;
using Planet.Enums.Thread;
using Planet.Model.Entity;
using Planet.Model.Map;
using Planet.Model.Map.Block;
using Planet.Model.Map.Block.Data;
using Planet.Model.Map.Block.Material;
using Planet.Service.Map;
using Planet.Service.Network;
using Planet.Tools;
using Planet.Tools.Map;
using Planet.View.Game;
using Tools;
using UnityEngine;
using Ray = UnityEngine.Ray;
using Logger = Planet.Tools.Logger;
using Planet.Controller.Environment;
using Planet.Controller.Audio;

namespace Planet.Controller.Game
{
    public class BlockInteractionController : IBlockInteractionController
    {
        /// <summary>
        /// Divisor in TryRemoveBlock's elapsed-time check, set by DigStart from the current tool's
        /// dig time and reset to 0 by DigStop.
        /// </summary>
        private readonly IBlockDataFactory _blockDataFactory;
        private readonly IProcessActionService _processActionService;
        private readonly IThreadController _threadController;
        private readonly IBlockSet _blockSet;
        private readonly IBlocksProcessService _blocksProcessService;
        private readonly IMap _map;
        private readonly IPlayerController _playerController;
        private readonly IRayBoxCollisionService _rayBoxCollisionService;
        private readonly IBlockInteractionView _view;
        private readonly IBlockSfxController _blockSfxController;
        private readonly IEnvironmentController _environmentController;
        private readonly IAudioController _audioController;

        private float _breakTime;
        /// <summary>
        /// Block hit when digging began. It is null until a DigStart hits a block while _target is
        /// null, and DigStop leaves it unchanged.
        /// </summary>
        private Vector3i? _digStartedBlockPosition;
        /// <summary>
        /// The last two highlighted positions, compared to build the flag sent with Selected.
        /// </summary>
        private Vector3i _selectedBlockPosition;
        private Vector3i _oldBlockPosition;
        /// <summary>
        /// When not null, DigStart neither records nor highlights the block and HighlightBlock does
        /// nothing. DigStop sets it back to null.
        /// </summary>
        private IEntity _target;

        public BlockInteractionController(IBlockInteractionView view, IMap map, IPlayerController playerController,
                                          IRayBoxCollisionService rayBoxCollisionService, IBlocksProcessService blocksProcessService,
                                          IBlockSet blockSet, IBlockDataFactory blockDataFactory, IProcessActionService processActionService,
                                          IBlockSfxController blockSfxController, IThreadController threadController, IEnvironmentController environmentController, IAudioController audioController)
        {
            _environmentController = environmentController;
            _audioController = audioController;
            _blockDataFactory = blockDataFactory;
            _processActionService = processActionService;
            _threadController = threadController;
            _blockSet = blockSet;
            _blocksProcessService = blocksProcessService;
            _view = view;
            _map = map;
            _playerController = playerController;
            _rayBoxCollisionService = rayBoxCollisionService;
            _blockSfxController = blockSfxController;
            // Plays the hit sound at the player's eye position whenever the player controller
            // raises HitTargetBlock.
            _playerController.HitTargetBlock += PlayerControllerOnHitTargetBlock;
        }

        public event Action DigStarted;
        public event Action<bool> Selected;
        public event Action<float> DigFinished;

        private void PlayerControllerOnHitTargetBlock()
        {
            _blockSfxController.ItemOnHitTargetBlock(_playerController.EyePosition);
        }

        public void DigStart(Vector2 fingerPosition)
        {
            Ray worldRay = _playerController.ScreenPointToRay(fingerPosition);
            // The dig sound starts even when the ray then hits no block.
            _blockSfxController.DigStart(worldRay);
            Vector3i? blockCoord = _rayBoxCollisionService.Raycast(true, worldRay);

            // With no block hit, the method returns before any action or event, so DigStarted is
            // not raised.
            if (blockCoord == null)
            {
                _view.HideBlockHighlighting();
                return;
            }
            var blockData = _map.GetBlockData(blockCoord.Value.X, blockCoord.Value.Y, blockCoord.Value.Z);
            // For stub block data _breakTime keeps whatever value it already had.
            if (!blockData.IsStub)
            {
                _breakTime = _playerController.GetCurrentToolDigTime(_blockSet[(int) blockData.Id]);
            }

            _processActionService.HandAction(ActionType.HoldStart, 0);
            _playerController.DigStart(false);
            OnDigStarted();

            if (_target == null)
            {
                // Recorded here, so TryRemoveBlock only breaks this exact block.
                _digStartedBlockPosition = blockCoord;
                _view.HighlightBlock(blockCoord.Value, _breakTime, true);
            }
        }

        private void OnDigStarted()
        {
            var handler = DigStarted;
            if (handler != null) handler();
        }

        public void DigStop()
        {
            // The reset is queued, so it takes effect when the main thread runs the task, not when
            // DigStop returns.
            _threadController.AddTaskToMainThread(() =>
                                                      {
                                                          _blockSfxController.DigStop();
                                                          _breakTime = 0;
                                                          _target = null;
                                                          _view.HideBlockHighlighting();
                                                          _playerController.DigStop();
                                                      });
        }

        public ProcessBlockResult TryRemoveBlock(Vector2 fingerPosition, DigEventArgs digEventArgs)
        {
            // Whole break intervals elapsed since digging began, less the delay, truncated toward
            // zero. Example: now 10.0, start 8.0, delay 0.5 and break time 1.0 give 1.5, then 1,
            // so removal goes on. With break time 2.0 the result is 0.75, then 0, and the method
            // returns Failed.
            var digDelta = (int) ((UnityEngine.Time.time - digEventArgs.TimeDigStart - digEventArgs.DigTimeDelay) / _breakTime);

            if (digDelta <= 0)
                return ProcessBlockResult.Failed;

            _view.HideBlockHighlighting();

            // DigFinished is raised here, before the ray and chunk checks, so listeners see it
            // even when removal then returns Failed.
            OnDigFinished(Time.time);

            var worldRay = _playerController.ScreenPointToRay(fingerPosition);
            var blockCoord = _rayBoxCollisionService.Raycast(true, worldRay);

            if (blockCoord == null)
                return ProcessBlockResult.Failed;
            if (!_digStartedBlockPosition.HasValue)
                return ProcessBlockResult.Failed;
            // The finger may have moved during the dig. A different block under the ray cancels
            // removal.
            if (_digStartedBlockPosition != blockCoord)
                return ProcessBlockResult.Failed;

            var position = blockCoord.Value;
            BlockData blockData = _map.GetBlockData(position.X, position.Y, position.Z);

            var block = _blockSet[(int) blockData.Id];
            var chunk = _map.GetChunk(Chunk.ToChunkPosition(position));

            if (chunk.IsSpawnChunk)
                return ProcessBlockResult.SpawnZone;
            // RenterId 0 means no renter. Otherwise only the renter may dig here.
            if (chunk.RenterId != 0 && chunk.RenterId != _playerController.Id)
                return ProcessBlockResult.RentChunk;

            // Blocks that are null or not breakable fall through to Success without any change to
            // the map.
            if (block != null && block.IsBlockBreakable)
            {
                var cube = _rayBoxCollisionService.Raycast(false, worldRay);

                block.BreakBlock(_map, _blocksProcessService, position);

                _playerController.DigFinished();

                float particlesLight = 1f;
                
                if (cube != null)
                {
                    // Particle brightness is read at the broken block itself when it is
                    // transparent, and otherwise at the coordinate from the second raycast mode.
                    // It stays 1 when that raycast finds nothing.
                    particlesLight = _environmentController.GetBlockIllumination(block.IsTransparent ? position : cube.Value);
                }
 
                Logger.Log(Logger.LogComponents.Blocks, "DigDirection: " + worldRay + "; alphaBlockCoord: " + cube + "; particlesLight: " + particlesLight);
                _blockSfxController.ShowCrashParticles(Vector3i.Map2UnityPosition(position) + block.GetCenterOffset(blockData.Metadata, _map, position), block, blockData.Metadata, particlesLight);
            }
            return ProcessBlockResult.Success;
        }

        public void HighlightBlock(bool state, Vector2 fingerPosition)
        {
            if (_target != null)
                return;

            var worldRay = _playerController.ScreenPointToRay(fingerPosition);
            var blockCoord = _rayBoxCollisionService.Raycast(true, worldRay);

            _blockSfxController.Select(state, worldRay);

            // Positions only shift when a block is highlighted. After a miss or a false state, the
            // Selected flag repeats the previous comparison.
            if (state && blockCoord != null)
            {
                _view.HighlightBlock(blockCoord.Value);
                _oldBlockPosition = _selectedBlockPosition;
                _selectedBlockPosition = blockCoord.Value;
            }
            else
            {
                _view.HideBlockHighlighting();
            }
            // True when the same block was highlighted twice in a row. For example, selecting
            // (1,2,3) and then (1,2,3) again sets old and new both to (1,2,3).
            OnSelected(_oldBlockPosition == _selectedBlockPosition);
        }

        private void OnSelected(bool areEqualsPosition)
        {
            var handler = Selected;
            if (handler != null) handler(areEqualsPosition);
        }

        public ProcessBlockResult Build(Vector2 fingerPosition)
        {
            var worldRay = _playerController.ScreenPointToRay(fingerPosition);
            _playerController.Build(true);

            // An interactive block takes priority. If one was activated, Build returns Failed
            // below and places nothing. A rent refusal passes through, and a plain Failed goes on
            // to placement.
            var processUseBlockResult = PerformActionOnBlock(worldRay);

            switch (processUseBlockResult)
            {
                case ProcessUseBlockResult.RentChunk:
                    return ProcessBlockResult.RentChunk;
                case ProcessUseBlockResult.Success:
                    return ProcessBlockResult.Failed;
            }

            // With no current item, nothing is placed and the result is still Success.
            if (_playerController.CurrentItem != null)
            {
                var cube = _rayBoxCollisionService.Raycast(false, worldRay);
                var alphaBlockCoord = _rayBoxCollisionService.Raycast(true, worldRay);

                if (cube == null || alphaBlockCoord == null)
                    return ProcessBlockResult.Failed;

                var equalizedDirection = _rayBoxCollisionService.GetBlockSide(worldRay);

                // beta starts as the coordinate from the second raycast mode. It is the coordinate
                // checked against the height and chunk limits and passed to UseItem with
                // alphaBlockCoord.
                var beta = cube.Value;

                var useItem = _blockSet[_playerController.CurrentItem.Item.BlockId];

                var block = _map.GetBlock(alphaBlockCoord.Value.X, alphaBlockCoord.Value.Y, alphaBlockCoord.Value.Z);

                if (block == null)
                    return ProcessBlockResult.Failed;

                // A replaceable block under the ray, for example one with a replaceable material,
                // becomes the target itself. The block below becomes the support and the face is
                // forced to Top.
                if (block.Material.Replaceable)
                {
                    beta = alphaBlockCoord.Value;
                    alphaBlockCoord = beta + Vector3i.Down;
                    equalizedDirection = CardinalDirections.Top;
                }

                // Placement is refused at Y 256 and above.
                if (beta.Y >= 256)
                    return ProcessBlockResult.Failed;

                // Chunk rules are checked at beta, where the item goes, not at the block that was
                // hit.
                var chunk = _map.GetChunk(Chunk.ToChunkPosition(beta));

                if (chunk.IsSpawnChunk)
                    return ProcessBlockResult.SpawnZone;
                if (chunk.RenterId != 0 && chunk.RenterId != _playerController.Id)
                    return ProcessBlockResult.RentChunk;

                var isItemUsed = _playerController.CurrentItem.UseItem(
                    useItem, equalizedDirection, alphaBlockCoord.Value, beta, _map, _blockDataFactory, _playerController, _blocksProcessService, _blockSet);

                // CurrentItemUsed is reported to the player controller only when UseItem reports
                // success.
                if (isItemUsed)
                    _playerController.CurrentItemUsed();
                else
                {
                    return ProcessBlockResult.Failed;
                }
            }
            return ProcessBlockResult.Success;
        }

        protected virtual void OnDigFinished(float elapsedTime)
        {
            var handler = DigFinished;
            if (handler != null) handler(elapsedTime);
        }

        private ProcessUseBlockResult PerformActionOnBlock(Ray worldRay)
        {
            var result = false;
            var cube = _rayBoxCollisionService.Raycast(true, worldRay);
            if (cube != null)
            {
                var blockData = _map.GetBlockData(cube.Value);
                var block = _blockSet[(int) blockData.Id];
                var coord = cube.Value;
                // Activation needs a known block that is interactive and whose collision box does
                // not overlap the player's bounding box, so a player standing inside a door's box
                // cannot toggle it.
                if (block != null && !_playerController.BoundingBoxIntersectWith(block.GetCollisionBoundingBox(blockData, cube.Value, _map)) && block.IsInteractive)
                {
                    if (blockData.IsDoor)
                    {
                        // For doors, the rent check and the network message use the bottom door
                        // cell. OnBlockActivated still gets the cell that was hit.
                        coord = ((DoorBlock) block).BottomDoorCoord(_map, cube.Value);
                        // Bit 0x4 of the door data is the open state before the toggle: an open door closes.
                        if ((blockData.Data & 0x4) > 0)
                            _audioController.PlayDoorClose();
                        else
                            _audioController.PlayDoorOpen();
                    }

                    var chunk = _map.GetChunk(Chunk.ToChunkPosition(coord));

                    if (chunk.RenterId != 0 && chunk.RenterId != _playerController.Id)
                        return ProcessUseBlockResult.RentChunk;
                    result = block.OnBlockActivated(_map, _blocksProcessService, cube.Value, blockData);
                }
                // Only a successful activation is sent on, as a chunk position plus a local
                // position inside that chunk.
                if (result)
                    _processActionService.UseBlockAction(Chunk.ToLocalPosition(coord), Chunk.ToChunkPosition(coord));
            }
            return result ? ProcessUseBlockResult.Success : ProcessUseBlockResult.Failed;
        }
    }
}
