/*
 * Local player entity that adds movement inputs, state flags, a long Id, rotation getters, facing
 * direction and the block underfoot. Its Quaternion Rotation hides the Vector3 Rotation from
 * IEntity, so an implementer must provide both, at least one as an explicit member.
 */
using Planet.Enums;
using Planet.Model.Map.Block;
using UnityEngine;

namespace Planet.Model.Entity {
	public interface IPlayer : IEntity {
        int MinTimeBetweenMoveActionMilliseconds { get; set; }

        Quaternion Rotation { get; set; }

        float LandMovementFactor  { get; }

        float MoveForward { get; set; }
        float MoveStrafing { get; set; }

        bool IsInWater { get; }
        bool IsInLava { get; }
        bool IsMoveDown  { get; set; }
        bool IsJumping  { get; set; }

        bool IsOnLadder { get; }

        bool IsDigging { get; set; }

        long Id { get; }

        float GetCurrentRotationY();

		float GetCurrentRotationX();

		CardinalDirections GetPlayerDirection();

		BlockData GetBlockStandingOn();
	}
}
