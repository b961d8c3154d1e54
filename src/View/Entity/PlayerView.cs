/*
 * Moves the local player's view once per time-controller tick. OnLivingUpdate first reports any
 * position change, with throttling and only while the player's chunk is loaded. It then applies
 * jump and descend input, and MoveEntityWithHeading integrates motion with friction and gravity.
 * Update copies the camera head rotation into the player every frame. Animation and step-sound
 * events from the hand view are re-raised to listeners, and Enabled switches the player and its
 * hand view together.
 */
using System;
using Planet.Controller;
using Planet.Model.Entity;
using Planet.Model.Map;
using Planet.Model.Map.Block;
using Planet.Model.Map.Item;
using Planet.Tools.Map;
using Uniject;
using Uniject.Impl;
using UnityEngine;

namespace Planet.View.Entity {
	public class PlayerView : EntityView, IPlayerView {
		/// <summary>
		/// Measured in DateTime ticks of 100 ns, so this equals 250 ms between step sounds.
		/// </summary>
		private const long MinDelayBetweenStepSound = 2500000L;

		private readonly IPlayer _player;
		private readonly IPlayerHandView _playerHandView;
		private readonly ITimeController _timeController;

		[Specify("Camera/Main Camera")]
		private TweenPosition _tweenPositionCamera;

		[Specify("Camera")]
		private AudioListener _audioListener;

		[Specify("Camera/Main Camera")]
		private Camera _camera;
		private bool _isGrounded;
		private bool _isLanding;
		/// <summary>
		/// Jump cooldown in ticks. Set to 10 on a jump, counted down each tick, and reset to 0 once
		/// jump is released.
		/// </summary>
		private int _jumpTicks;
		private Vector3i _lastHeadPosition;
		/// <summary>
		/// Time of the last sent move, in milliseconds. It is compared with the player's
		/// MinTimeBetweenMoveActionMilliseconds to throttle TransformChanged.
		/// </summary>
		private long _lastMoveTime;
		private long _lastPlayStepSoundTick;
		private Vector3 _lastSentPosition;
		private float _lastSentRotationY;

		public PlayerView([Resource("Prefabs/Player")] TestableGameObject obj, IPlayer player, ITimeController timeController, IPlayerHandView playerHandView) : base(obj, player, timeController) {
			_player = player;
			_timeController = timeController;
			_playerHandView = playerHandView;
			_timeController.Tick += OnLivingUpdate;
			Head = new UnityTransform(_camera.gameObject);
			_playerHandView.AnimationEat += PlayerHandViewOnAnimationEat;
			_playerHandView.AnimationHitTargetBlock += PlayerHandViewOnAnimationHitTargetBlock;
			_playerHandView.AnimationWalk += PlayerHandViewOnAnimationWalk;
		}

		public event Action AnimationBlockHit;
		public event Action AnimationEat;
		public event Action AnimationWalk;
		public event Action<BlockData> PlayStepSound;
		public event Action<Vector3, float, float, long, bool, bool> TransformChanged;

		public AudioListener AudioListener { get { return _audioListener; } }
		public bool Enabled {
			get { return _player.Enabled; }
			set {
				// Zeroing the last move time lets the first position change after toggling be sent
				// with no throttle wait.
				_lastMoveTime = 0;
				_player.Enabled = value;
				_playerHandView.Enabled = value;
			}
		}
		public ITransform Head { get; private set; }
		public bool IsWalk { get { return _playerHandView.IsWalk; } }
		public bool IsCameraAnimated { get; private set; }
		public Vector3 Position {
			get { return Obj.Transform.Position; }
			set {
				Obj.Transform.Position = value;
				NextPosition = value;
			}
		}

		public void BuildAnimation(bool once) {
			_playerHandView.BuildAnimation(once);
		}

		public void DigAnimation(bool once) {
			_playerHandView.DigAnimation(once);
		}

		public void Look(Quaternion rotation) {
			Head.LocalRotation = rotation;
		}

		public Ray ScreenPointToRay(Vector3 position) {
			return _camera.ScreenPointToRay(position);
		}

		public void SetCurrentItem(ItemStack itemStack) {
			_playerHandView.ItemStack = itemStack;
		}

		public void SetFarClip(float fogDistance) {
			_camera.farClipPlane = fogDistance;
		}

		public void SetLight(float shadeCoeff) {
			_playerHandView.ChangeLightLevel(shadeCoeff);
		}

		public void StopDigAnimation() {
			_playerHandView.StopDigAnimation();
		}

		/// <summary>
		/// Turning walking on also enables the camera position tween while walking. CrossFade to
		/// the walk clip fades out other clips on its layer, so a digging player gets the dig loop
		/// restarted when walking stops.
		/// </summary>
		public void WalkAnimation(bool state) {
			_playerHandView.WalkAnimation(state);
			IsCameraAnimated = state;
			_tweenPositionCamera.enabled = state;
			if (!state && _player.IsDigging) {
				DigAnimation(false);
			}
		}

		public void UpdateSkin() {
			_playerHandView.UpdateSkin();
		}

		private bool CheckMoveEventPeriod() {
			// Example: last move at 1000 ms with a 100 ms minimum gives false at 1099 and true
			// from 1100 on.
			return DateTime.UtcNow.Ticks / TimeSpan.TicksPerMillisecond - _lastMoveTime >= _player.MinTimeBetweenMoveActionMilliseconds;
		}

		/// <summary>
		/// A step sound plays only when the player is grounded under gravity, 250 ms have passed,
		/// and the player is moving. Moving means a squared speed over 0.01 (speed about 0.1), or
		/// over 0.001 (about 0.032) in water.
		/// </summary>
		private void CheckPlayStepSound() {
			if (_player.IsGrounded) {
				if (_player.Motion.sqrMagnitude > 0.01f || (_player.IsInWater && _player.Motion.sqrMagnitude > 0.001f)) {
					if (_player.IsGravity && DateTime.Now.Ticks - _lastPlayStepSoundTick >= MinDelayBetweenStepSound) {
						BlockData blockData = _player.GetBlockStandingOn();
						// In water the sound comes from the block at the player's own position
						// instead of the block underfoot.
						if (_player.IsInWater) {
							blockData = _player.Map.GetBlockData((Vector3i)_player.Position);
						}
						if (blockData.IsStub || blockData.IsEmpty) {
							return;
						}
						OnPlayStepSound(blockData);
						_lastPlayStepSoundTick = DateTime.Now.Ticks;
					}
				}
			}
		}

		/// <summary>
		/// Reports the bottom-centre of the bounding box plus yaw and pitch. It sends when the
		/// position moved, the yaw turned by at least 0.01, or a landing is pending.
		/// </summary>
		private void CheckPositionChange() {
			var position = new Vector3(_player.BoundingBox.Center.x, _player.BoundingBox.MinY, _player.BoundingBox.Center.z);
			float rotationY = _player.GetCurrentRotationY();
			float rotationX = _player.GetCurrentRotationX();
			// Latches true on the tick the player becomes grounded. It stays true while grounded
			// until a location event actually goes out, so a throttled landing is still reported.
			_isLanding = _player.IsGrounded && (!_isGrounded || _isLanding);
			if (_player.IsGrounded && !_isGrounded) {
				OnGrounded();
			}
			_isGrounded = _player.IsGrounded;
			if (!_lastSentPosition.EqualTo(position) || Mathf.Abs(rotationY - _lastSentRotationY) >= 0.01f || _isLanding) {
				// The step sound is checked before the throttle, so sounds do not depend on how
				// often moves are sent.
				CheckPlayStepSound();
				// A throttled send or a missing chunk returns before the last-sent values update,
				// so the change is retried on the next tick.
				if (!CheckMoveEventPeriod()) {
					return;
				}
				Vector2i playerChunkPosition = _player.ChunkPosition;
				if (!_player.Map.IsChunkPresent(playerChunkPosition)) {
					return;
				}
				_lastSentRotationY = rotationY;
				_lastSentPosition = position;
				var headPosition = Vector3i.Unity2MapPosition(Head.Position);
				// True only when the camera head has crossed into another map block since the last
				// sent move.
				bool changedBlock = _lastHeadPosition != headPosition;
				_lastHeadPosition = headPosition;
				// Only the outgoing copy is clamped; _lastSentPosition keeps the unclamped value.
				// For a player height of 1.8, y is limited to 0 to 254.2.
				position.Set(position.x, Mathf.Clamp(position.y, 0, 256f - _player.Height), position.z);
				_lastMoveTime = DateTime.UtcNow.Ticks / TimeSpan.TicksPerMillisecond;
				OnLocationChanged(position, rotationY, rotationX, _lastMoveTime, changedBlock, _isLanding);
				_isLanding = false;
			}
		}

		/// <summary>
		/// True when the bounding box, shifted by the offset, meets no colliding boxes and no
		/// liquid.
		/// </summary>
		private bool IsOffsetPositionInLiquid(float x, float y, float z) {
			AABB boundingBox = _player.BoundingBox.GetOffsetBoundingBox(x, y, z);
			return _player.Map.GetCollidingBoundingBoxes(boundingBox).Count == 0 && !_player.Map.IsAnyLiquid(boundingBox);
		}

		private void Jump() {
			_player.Motion = new Vector3(_player.Motion.x, 0.42f * Player.MaxWalkSpeedMultiplier, _player.Motion.z);
		}

		/// <summary>
		/// Liquid and land use separate models. In liquid, acceleration is 0.02 and motion is
		/// damped by 0.8 in water or 0.5 in lava. On land, acceleration and damping come from the
		/// friction of the block underfoot.
		/// </summary>
		private void MoveEntityWithHeading(float strafe, float forward) {
			if (_player.IsInWater || _player.IsInLava) {
				float startY = _player.Position.y;
				MoveFlying(strafe, forward, 0.02f);
				MoveEntity(_player.Motion.x, _player.Motion.y, _player.Motion.z);
				_player.Motion *= _player.IsInWater ? 0.8f : 0.5f;

				if (_player.IsGravity || _player.IsMoveDown) {
					_player.Motion -= new Vector3(0, 0.02f, 0);
				}

				// When swimming against a wall and the space above the shifted box is clear, the
				// player gets an upward push of 0.3 to climb out.
				if (_player.IsCollidedHorizontally && IsOffsetPositionInLiquid(_player.Motion.x, (_player.Motion.y + 0.6f) - _player.Position.y + startY, _player.Motion.z)) {
					_player.Motion = new Vector3(_player.Motion.x, 0.3f, _player.Motion.z);
				}
			} else {
				// Airborne friction. On the ground it is the block's slipperiness times 0.91, or
				// the same 0.546 when no block is found.
				const float FallingFriction = 0.546f;
				float friction = FallingFriction;
				if (_player.IsGrounded) {
					friction = 0.54600000272369384f;
					Block block = _player.Map.GetBlock(MathU.FastFloor(_player.Position.x), MathU.FastFloor(_player.BoundingBox.MinY) - 1,
					                                   MathU.FastFloor(_player.Position.z));
					if (block != null) {
						friction = block.Slipperiness * 0.91f;
					}
				}
				const float SideFriction = 0.16277136f;
				// Acceleration scales inversely with the cube of friction. With friction 0.546,
				// 0.546³ ≈ 0.16277, so the factor is about 1 and the movement factor equals
				// LandMovementFactor. Slipperier blocks give higher friction and therefore less
				// acceleration.
				float num8 = SideFriction / (friction * friction * friction);
				float fMovementFactor = _player.LandMovementFactor * num8;
				MoveFlying(strafe, forward, fMovementFactor);
				friction = FallingFriction;
				if (_player.IsGrounded) {
					friction = 0.54600000272369384f;
					Block block2 = _player.Map.GetBlock(MathU.FastFloor(_player.Position.x), MathU.FastFloor(_player.BoundingBox.MinY) - 1, MathU.FastFloor(_player.Position.z));
					if (block2 != null) {
						friction = block2.Slipperiness * 0.91f;
					}
				}
				// On a ladder, horizontal speed is clamped to ±0.15 and falling speed to 0.15, and
				// fall distance is cleared. Sneaking holds the player in place instead of sliding
				// down.
				if (_player.IsOnLadder) {
					var vector = new Vector3(_player.Motion.x, _player.Motion.y, _player.Motion.z);
					if (_player.Motion.x < -0.15f) {
						vector.x = -0.15f;
					}
					if (_player.Motion.x > 0.15f) {
						vector.x = 0.15f;
					}
					if (_player.Motion.z < -0.15f) {
						vector.z = -0.15f;
					}
					if (_player.Motion.z > 0.15f) {
						vector.z = 0.15f;
					}
					_player.FallDistance = 0.0f;
					if (_player.Motion.y < -0.15f) {
						vector.y = -0.15f;
					}
					if (_player.IsSneaking && _player.Motion.y < 0.0f) {
						vector.y = 0.0f;
					}
					_player.Motion = vector;
				}
				MoveEntity(_player.Motion.x, _player.Motion.y, _player.Motion.z);
				// Pushing into a wall while on a ladder climbs it at 0.2 per tick.
				if (_player.IsCollidedHorizontally && _player.IsOnLadder) {
					_player.Motion = new Vector3(_player.Motion.x, 0.2f, _player.Motion.z);
				}
				if (_player.IsGravity) {
					_player.Motion -= new Vector3(0, 0.08f, 0);
				}

				// With gravity off and no input, friction 0 stops a flying player at once instead
				// of letting them drift.
				if (MathU.Approximately(strafe, 0, 1e-06f) && MathU.Approximately(forward, 0, 1e-06f) && !_player.IsGravity) {
					friction = 0;
				}

				// Horizontal speed is damped by friction. Vertical speed keeps 98% under gravity,
				// or uses friction when flying.
				_player.Motion = new Vector3(_player.Motion.x * friction, _player.Motion.y * (_player.IsGravity ? 0.98f : friction), _player.Motion.z * friction);
			}
		}

		/// <summary>
		/// Input vectors longer than 1 are normalised, so diagonal input is not faster, and then
		/// scaled by coof. Shorter inputs keep their size. For example, strafe 1 and forward 1 have
		/// length √2, so each becomes about 0.707·coof.
		/// </summary>
		private void MoveFlying(float strafe, float forward, float coof) {
			float squaredLength = strafe * strafe + forward * forward;
			if (squaredLength >= 0.0001f) {
				squaredLength = Mathf.Sqrt(squaredLength);
				if (squaredLength < 1f) {
					squaredLength = 1f;
				}
				squaredLength = coof / squaredLength;
				strafe *= squaredLength;
				forward *= squaredLength;

				// Under gravity only the head's yaw is used, with 0.01745329 converting degrees to
				// radians. When flying, the full head rotation is applied, so looking up or down
				// also moves the player vertically.
				if (_player.IsGravity) {
					float sinYaw = Mathf.Sin(Head.Rotation.eulerAngles.y * 0.01745329f);
					float cosYaw = Mathf.Cos(Head.Rotation.eulerAngles.y * 0.01745329f);
					var motion = new Vector3((strafe * sinYaw) - (forward * cosYaw), 0, (forward * sinYaw) + (strafe * cosYaw));
					_player.Motion += motion;
				} else {
					var motion = new Vector3(-forward, 0, strafe);
					_player.Motion += (Head.Rotation * motion);
				}
			}
		}

		public override void OnDestroy() {
			// Unsubscribing stops a destroyed view from receiving tick updates.
			if (_timeController != null) {
				_timeController.Tick -= OnLivingUpdate;
			}
			base.OnDestroy();
		}

		protected virtual void OnLivingUpdate() {
			if (!_player.Enabled) {
				return;
			}
			CheckPositionChange();

			if (_jumpTicks > 0) {
				_jumpTicks--;
			}

			// Components below 0.005 in magnitude are snapped to zero so tiny residual drift does
			// not count as movement.
			float x = Mathf.Abs(_player.Motion.x) < 0.005f ? 0.0f : _player.Motion.x;
			float y = Mathf.Abs(_player.Motion.y) < 0.005f ? 0.0f : _player.Motion.y;
			float z = Mathf.Abs(_player.Motion.z) < 0.005f ? 0.0f : _player.Motion.z;
			_player.Motion = new Vector3(x, y, z);

			if (_player.IsJumping) {
				// Holding jump in water or lava swims upward by 0.04 per tick instead of jumping.
				if (_player.IsInWater || _player.IsInLava) {
					_player.Motion = new Vector3(_player.Motion.x, _player.Motion.y + 0.04f, _player.Motion.z);
				} else {
					bool isCanJump = _player.IsGrounded && _jumpTicks == 0;
					// With gravity off, holding jump lifts the player every tick. OnJumped is
					// raised only for a real grounded jump under gravity.
					if (isCanJump || !_player.IsGravity) {
						if (isCanJump && _player.IsGravity) {
							OnJumped();
						}
						Jump();
						_jumpTicks = 10;
					}
				}
			} else {
				_jumpTicks = 0;
			}
			// Descending is only a flying action, so any pending move-down is cleared while
			// gravity is on.
			if (_player.IsGravity) {
				_player.IsMoveDown = false;
			}
			if (_player.IsMoveDown && !_player.IsGravity && !_player.IsInLava && !_player.IsInWater) {
				_player.Motion = new Vector3(_player.Motion.x, -0.42f * Player.MaxWalkSpeedMultiplier, _player.Motion.z);
			}
			MoveEntityWithHeading(_player.MoveStrafing, _player.MoveForward);
		}

		private void OnLocationChanged(Vector3 at, float yaw, float pitch, long movedAtTime, bool changedBlock, bool isLanding) {
			Action<Vector3, float, float, long, bool, bool> handler = TransformChanged;
			if (handler != null) {
				handler(at, yaw, pitch, movedAtTime, changedBlock, isLanding);
			}
		}

		private void OnPlayStepSound(BlockData blockData) {
			if (PlayStepSound != null) {
				PlayStepSound(blockData);
			}
		}

		private void PlayerHandViewOnAnimationEat() {
			Action handler = AnimationEat;
			if (handler != null) {
				handler();
			}
		}

		private void PlayerHandViewOnAnimationHitTargetBlock() {
			Action handler = AnimationBlockHit;
			if (handler != null) {
				handler();
			}
		}

		private void PlayerHandViewOnAnimationWalk() {
			Action handler = AnimationWalk;
			if (handler != null) {
				handler();
			}
		}

		public override void Update() {
			if (!_player.Enabled) {
				return;
			}
			// The camera head drives the player's rotation before the base entity update runs.
			if (Head!=null) {
				_player.Rotation = Head.Rotation;
			}
			base.Update();
		}
	}
}
