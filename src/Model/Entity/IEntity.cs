/*
 * Entity contract that IPlayer and IEnemy extend. It covers position and rotation as Vector3,
 * integer block and chunk positions, a bounding box, motion, the owning IMap, ground and collision
 * flags, gravity, sneaking, fall distance, step height and size.
 */
using Planet.Enums;
using Planet.Model.Map;
using UnityEngine;

namespace Planet.Model.Entity {
	public interface IEntity {
		AABB BoundingBox { get; }

		Vector3 Rotation { get; set; }

		Vector3 Position { get; set; }

		Planet.Tools.Map.Vector3i Position3I { get; }

        Planet.Tools.Map.Vector2i ChunkPosition { get; }

        bool Enabled { get; set; }

        Vector3 Motion { get; set; }

		IMap Map { get; set; }

		bool IsGrounded { get; set; }

		bool IsCollidedHorizontally	{ get; set; }

		bool IsCollidedVertically { get; set; }

		bool IsSneaking { get; set; }

		bool IsGravity { get; set; }

		float FallDistance { get; set; }

		bool CanBePushed { get; }

		bool CanBeCollidedWith { get; }

		float StepHeight { get; }

        float Height { get; }
        float Width { get; }

        void SetPositionAndBounds(Vector3 position); 
    }
}
