/*
 * The player entity: a 0.6 by 1.8 box whose step height follows the auto-jump option. It checks
 * the map around itself for ladders, water and lava, and reads the block under its feet. It turns
 * its quaternion rotation into radians and a compass direction, and takes its id from the account.
 */
using Planet.Model.Map;
using Planet.Model.Map.Block;
using Planet.Model.Map.Block.Data;
using Planet.Model.Map.Block.Material;
using Planet.Model.Options;
using Planet.Tools.Map;
using UnityEngine;

namespace Planet.Model.Entity
{
	public class Player : Entity, IPlayer
    {
        private const int DefaultMinTimeBetweenMoveActionMilliseconds = 1000;

        public const float MaxFallSpeed = 20.0f;

        public const float MaxWalkSpeed = 4.65f;

        public const float MaxFlySpeed = 4.65f;

        private readonly IOptions _options;
        private readonly IAccount _account;

        public Player(IMap map, IOptions options,IAccount account) : base(map)
        {
	        _options = options;
	        _account = account;
            // Starts at 1000 ms; callers can change it after construction.
            MinTimeBetweenMoveActionMilliseconds = DefaultMinTimeBetweenMoveActionMilliseconds;
        }

        public int MinTimeBetweenMoveActionMilliseconds
        {
            get;
            set;
        }

        public override float Width
        {
            get { return 0.6f; }
        }

        public override float Height
        {
            get { return 1.8f; }
        }

        public override float StepHeight
        {
            // With auto jump on, the player can step up a full block; otherwise only half a block.
            get { return _options.AutoJump ? 1 : 0.5f; }
        }

        /// <summary>
        /// Hides the base Vector3 Rotation with a quaternion. Code holding this object as Entity
        /// reads the separate base value.
        /// </summary>
        public Quaternion Rotation { get; set; }

        public override bool CanBePushed
        {
            get { return false; }
        }

        public override bool CanBeCollidedWith
        {
            get { return true; }
        }

        public bool IsOnLadder
        {
            get
            {
                var x = Mathf.FloorToInt(Position.x);
                // Height comes from the bottom of the box, while x and z come from Position, so
                // the check looks at the block the feet are in.
                var y = Mathf.FloorToInt(BoundingBox.MinY);
                var z = Mathf.FloorToInt(Position.z);
                var block = Map.GetBlock(x, y, z);
                return block is LadderBlock;
            }
        }

        public bool IsMoveDown
        {
            get;
            set;
        }

        public bool IsJumping { get; set; }

        public float MoveForward { get; set; }

        public float MoveStrafing { get; set; }

        public bool IsDigging
        {
            get;
            set;
        }

        public static float MaxWalkSpeedMultiplier
        {
            get { return 1.0f; }
        }

        public float LandMovementFactor
        {
            get { return 0.1f * MaxWalkSpeedMultiplier; }
        }

        public bool IsInLava
        {
            get { return Map.GetBlockMaterial(Position3I.X, Position3I.Y, Position3I.Z) == BlockMaterial.Lava; }
        }

        public bool IsInWater
        {
            get
            {
                // Checks the player's cell and the one above it, so water in either counts.
                // IsInLava checks only the player's own cell.
                return Map.GetBlockMaterial(Position3I.X, Position3I.Y, Position3I.Z) == BlockMaterial.Water
                    || Map.GetBlockMaterial(Position3I.X, Position3I.Y + 1, Position3I.Z) == BlockMaterial.Water;
            }
        }

        public long Id { get { return _account.PlayerId; } }

        public float GetCurrentRotationY()
        {
            // eulerAngles are in 0..360 degrees, so a yaw of 90° gives about 1.571 radians.
            return (Rotation.eulerAngles.y*Mathf.Deg2Rad)%(2*Mathf.PI);
        }

        public float GetCurrentRotationX()
        {
            return (Rotation.eulerAngles.x * Mathf.Deg2Rad) % (2 * Mathf.PI);
        }

        public BlockData GetBlockStandingOn()
        {
            // Samples 0.1 below the feet, so a player standing exactly on a block top reads that
            // block rather than the air cell at foot level.
            return Map.GetBlockData(Vector3i.Unity2MapPosition(Position - new Vector3(0.0f, 0.1f, 0.0f)));
        }

        public Enums.CardinalDirections GetPlayerDirection()
        {
            var rotation = GetCurrentRotationY();
            return Enums.CardinalDirectionsExtensions.GetCardinalDirectionByRotation(rotation);
        }
    }
}
