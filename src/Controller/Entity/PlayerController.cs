/*
 * Binds a player model to its view and translates input calls (move, fly, dig, look, place) into
 * model state changes and view animations. View events flow the other way: landing, jumping and
 * steps become sounds, eat and block-hit animations are re-raised as events, and transform changes
 * update water and lava sounds and the held-item light before being forwarded. The constructor
 * subscribes to the view, disables the player, applies the fly-mode option and creates a creative
 * inventory. Light changes are tracked through _prevLightLevel, so the view's light is only reset
 * when the level at the head or the held item changes.
 */
using System;
using Planet.Controller.Audio;
using Planet.Enums;
using Planet.Controller.Environment;
using Planet.Controller.Inventory;
using Planet.Model.Entity;
using Planet.Model.Map.Item;
using Planet.Model.Map;
using Planet.Model.Map.Block;
using Planet.Model.Options;
using Planet.Tools;
using Planet.Tools.Map;
using Planet.View.Entity;
using Uniject;
using UnityEngine;

namespace Planet.Controller.Entity
{
	public class PlayerController : IPlayerController
	{
		private readonly IAudioController _audioController;
		private readonly IEnvironmentController _environmentController;
		/// <summary>
		/// Offset from the model position up to the eyes. It is used by EyePosition and is not
		/// applied to the view.
		/// </summary>
		private readonly Vector3 _eyeOffset = new Vector3(0, 1.6f, 0);
		private readonly IOptions _options;
		private readonly IPlayer _player;
		private readonly IPlayerView _playerView;
		private bool _isInLava;
		/// <summary>
		/// The water and lava flags remember which looping or one-shot sounds are already playing,
		/// so block changes start or stop each sound only once.
		/// </summary>
		private bool _isInWater;
		private bool _isInWaterFlow;
		/// <summary>
		/// Last light level sent to the view. It suppresses repeated SetLight calls while the level
		/// stays the same.
		/// </summary>
		private byte _prevLightLevel;

		public PlayerController(IPlayer player, IPlayerView playerView, IInventoryControllerFactory inventoryControllerFactory, IOptions options, IAudioController audioController, IEnvironmentController environmentController)
		{
			_audioController = audioController;
			_environmentController = environmentController;
			_player = player;

			_playerView = playerView;
			_options = options;
			_playerView.TransformChanged += PlayerViewOnTransformChanged;

			_player.Enabled = false;
			// The player is disabled before fly mode is applied, so the initial animation state is
			// set without an active player.
			FlyModeSet(_options.IsFlying);

			_playerView.AnimationEat += PlayerViewOnAnimationEat;
			_playerView.AnimationBlockHit += PlayerViewOnAnimationBlockHit;
			_playerView.PlayStepSound += PlayStepSound;
			_playerView.Jumped += PlayerViewOnJumped;
			_playerView.Grounded += PlayerViewOnGrounded;

			InventoryController = inventoryControllerFactory.CreateCreativeInventoryController();
			((ICreativeInventoryController) InventoryController).Init();

			Build(true);
		}

		#region IInteractiveObject Members

		public event System.Action Eat;
		public event System.Action HitTargetBlock;
		public event Planet.View.Entity.Action<Vector3, float, float, long, bool, bool> TransformChanged;

		public UnityEngine.AudioListener AudioListener
		{
			get
			{
				return _playerView.AudioListener;
			}
		}
		public Planet.Tools.Map.Vector2i ChunkPosition
		{
			get
			{
				return _player.ChunkPosition;
			}
		}
		public ItemStack CurrentItem
		{
			get
			{
				return InventoryController.CurrentItem;
			}
			set
			{
				// The assignment only goes through on a real change. Passing itemChanged true
				// forces a light refresh even when the level matches the previous one, because a
				// luminous item may have been swapped for another.
				if (InventoryController.CurrentItem != value)
				{
					InventoryController.CurrentItem = value;
					_playerView.SetCurrentItem(value);
					CheckCurrentItemLightLevelChanged(true);
				}
			}
		}
		public bool Enabled
		{
			get
			{
				return _player.Enabled;
			}
			set
			{
				_player.Enabled = value;
				_playerView.Enabled = value;
			}
		}
		public Vector3 EyePosition
		{
			get
			{
				return _player.Position + _eyeOffset;
			}
		}
		public ITransform Head
		{
			get
			{
				return _playerView.Head;
			}
		}
		public Vector2 HeadRotation
		{
			get
			{
				// The pitch is the euler x angle and the yaw is the euler y angle of the model
				// rotation. Roll is dropped.
				var euler = _player.Rotation.eulerAngles;
				return new Vector2(euler.x, euler.y);
			}
		}
		public long Id
		{
			get
			{
				return _player.Id;
			}
		}

		public IPlayerInventoryController InventoryController { get; private set; }

		public Vector3 Position
		{
			get
			{
				return _player.Position;
			}
		}

		public Vector3i Position3I
		{
			get
			{
				return _player.Position3I;
			}
		}

		public bool BoundingBoxIntersectWith(AABB aabb)
		{
			return _player.BoundingBox.IntersectWith(aabb);
		}

		public void Build(bool once)
		{
			_playerView.BuildAnimation(once);
		}

		public void CheckCurrentItemLightLevelChanged(bool itemChanged = false)
		{
			// The level is sampled at the head's block. A held luminous item raises it to at least
			// that item's emission. Example: ambient level 7 while holding an item with emission
			// 14 gives 14.
			var lightLevel = _environmentController.GetAlphaBlockLightLevel(Vector3i.Unity2MapPosition(Head.Position));
			if (CurrentItem != null && BlockSet.Luminous.ContainsKey(CurrentItem.Item.Id))
				lightLevel = (byte)Math.Max(lightLevel, BlockSet.Luminous[CurrentItem.Item.Id]);
			// byte.MaxValue is what GetAlphaBlockLightLevel returns for an opaque block, so in
			// that case the light is left unchanged.
			if (lightLevel != byte.MaxValue && (lightLevel != _prevLightLevel || itemChanged))
			{
				_playerView.SetLight(_environmentController.GetLightIntensityByLightLevel(lightLevel));
				_prevLightLevel = lightLevel;
			}
		}

		public void CurrentItemUsed()
		{
			_audioController.PlayPutBlock();
			InventoryController.DecreaseCurrentItemCount();
		}

		public void DigFinished()
		{
			_audioController.PlayRemoveBlock();
		}
		public void DigStart(bool once)
		{
			_player.IsDigging = true;
			_playerView.DigAnimation(once);
		}
		public void DigStop()
		{
			_player.IsDigging = false;
			_playerView.StopDigAnimation();
			// Stopping a dig hides the walk animation's resumption until here. Walking restarts
			// only if the view is still walking and the player is on the ground.
			if (_playerView.IsWalk && _player.IsGrounded)
				_playerView.WalkAnimation(true);
		}
		public void FlyDown(bool state)
		{
			_player.IsMoveDown = state;
		}
		public void FlyModeSet(bool isFlyMode)
		{
			// Fly mode and gravity are opposites. Turning flying on stops the walk camera
			// animation. Turning it off while strafing without forward input restarts it.
			_player.IsGravity = !isFlyMode;
			if (_playerView.IsCameraAnimated && !_player.IsGravity)
				_playerView.WalkAnimation(false);
			else if (!MathU.Approximately(_player.MoveStrafing, 0, 0.001f) && MathU.Approximately(_player.MoveForward, 0, 0.001f) && _player.IsGravity)
				_playerView.WalkAnimation(true);
		}
		public void FlyUp(bool state)
		{
			_player.IsJumping = state;
		}
		public float GetCurrentToolDigTime(Block block)
		{
			return InventoryController.GetCurrentToolDigTime(block);
		}
		public CardinalDirections GetPlayerDirection()
		{
			return _player.GetPlayerDirection();
		}
		public void InitInventory(int hotbarSize)
		{
			InventoryController.Inventory.SetHotBarSize(hotbarSize);
		}
		public void Look(Quaternion rotation)
		{
			_playerView.Look(rotation);
		}
		public void Move(Vector2 position)
		{
			// Input axes are remapped: y becomes strafing and the negated x becomes forward. For
			// example, input (1, 0) gives strafing 0 and forward -1.
			SetStrafingAndForward(position.y, -position.x);
		}
		public void ResetPlayerHand()
		{
			// This clears the hand without going through CurrentItem's change check, then forces a
			// light refresh so any glow from a luminous item is removed.
			InventoryController.CurrentItem = null;
			_playerView.SetCurrentItem(null);
			CheckCurrentItemLightLevelChanged(true);
		}
		public Ray ScreenPointToRay(Vector2 fingerPosition)
		{
			return _playerView.ScreenPointToRay(fingerPosition);
		}
		public void SetMinTimeBetweenMoveActionInMilliseconds(int minTimeBetweenMoveActionInMilliseconds)
		{
			_player.MinTimeBetweenMoveActionMilliseconds = minTimeBetweenMoveActionInMilliseconds;
		}
		public void SetPosition(Vector3 position)
		{
			// The model, including its bounding box, and the view are moved together so that
			// collision and rendering agree.
			_player.SetPositionAndBounds(position);
			_playerView.Position = position;
		}
		public void SetRotation(int pitch, int yaw)
		{
			// Integer pitch and yaw are scaled by a fixed factor into degrees. The head is rotated
			// first, and the model then copies the head's rotation.
			Head.Rotation = Quaternion.Euler(pitch * 1.4055399f, yaw * 1.4055399f, 0.0f);
			_player.Rotation = Head.Rotation;
		}
		public void SneakModeSet(bool isSneakMode)
		{
			_player.IsSneaking = isSneakMode;
		}
		public void Stop()
		{
			// This zeroes both movement axes, which also stops the walk animation, and releases
			// the fly up and down inputs.
			SetStrafingAndForward(0, 0);
			FlyUp(false);
			FlyDown(false);
		}
		public void UpdateFarClipDistance()
		{
			_playerView.SetFarClip(_options.FogDistance);
		}
		public void UpdateSkin()
		{
			_playerView.UpdateSkin();
		}
		public void UpdatePlayerInfo(protocol.pPlayerInfo playerInfo) {
			// The protocol position is converted to world space through Chunk before the rotation
			// from the same record is applied.
			SetPosition(Chunk.ToWorldPosition(playerInfo.position));
			SetRotation(playerInfo.position.pitch, playerInfo.position.yaw);
		}

		#endregion

		private void PlayGurgleWaterSound()
		{
			// The flag is set here so that the gurgle plays once when the player enters water
			// rather than on every block change.
			_isInWater = true;
			_audioController.PlayGurgleWater();
		}
		private void PlayLavaFlowSound(bool isInLava)
		{
			_isInLava = isInLava;
			if (isInLava)
				_audioController.PlayLavaFlow();
			else
				_audioController.StopLavaFlow();
		}
		private void PlayStepSound(BlockData blockData)
		{
			_audioController.PlayStep(blockData.Id);
		}
		private void PlayWaterFlowSound(bool isInWater)
		{
			_isInWaterFlow = isInWater;
			if (isInWater)
				_audioController.PlayWaterFlow();
			else
				_audioController.StopWaterFlow();
		}
		private void PlayerViewOnAnimationBlockHit()
		{
			if (HitTargetBlock != null)
				HitTargetBlock();
		}
		private void PlayerViewOnAnimationEat()
		{
			if (Eat != null)
				Eat();
		}
		private void PlayerViewOnGrounded()
		{
			_audioController.PlayGrounded();
		}
		private void PlayerViewOnJumped()
		{
			_audioController.PlayJump();
		}
		private void PlayerViewOnTransformChanged(Vector3 at, float yaw, float pitch, long movedAtTime, bool changedBlock, bool isLanding)
		{
			// Sound and light are only re-evaluated when the player crosses into another block.
			// The event is forwarded on every change.
			if (changedBlock)
			{
				CheckCurrentItemLightLevelChanged();

				// The water-flow loop starts only when the block at the new position has non-zero
				// metadata. Because of the else, lava is checked only when that water case does
				// not apply.
				if (_player.IsInWater && _player.Map.GetBlockData((Vector3i)at).Metadata != 0 && !_isInWaterFlow)
					PlayWaterFlowSound(true);
				else if (_player.IsInLava && !_isInLava)
					PlayLavaFlowSound(true);

				if (!_player.IsInWater && _isInWaterFlow)
					PlayWaterFlowSound(false);
				else if (!_player.IsInLava && _isInLava)
					PlayLavaFlowSound(false);

				if (_player.IsInWater && !_isInWater)
					PlayGurgleWaterSound();

				// _isInWater resets only after leaving the water, which re-arms the gurgle for the
				// next entry.
				if (!_player.IsInWater)
					_isInWater = false;
			}

			if (TransformChanged != null)
				TransformChanged(at, yaw, pitch, movedAtTime, changedBlock, isLanding);
		}
		private void SetStrafingAndForward(float strafing, float forward)
		{
			// Both axes below 0.001 count as standing still. Walking starts only if it is not
			// already running, the player is grounded and gravity is on, so flying or jumping does
			// not start the walk animation.
			if ((MathU.Abs(strafing) < 0.001f) && (MathU.Abs(forward) < 0.001f))
				_playerView.WalkAnimation(false);
			else if (!_playerView.IsWalk && _player.IsGrounded && _player.IsGravity)
				_playerView.WalkAnimation(true);
			_player.MoveStrafing = strafing;
			_player.MoveForward = forward;
		}
	}
}
