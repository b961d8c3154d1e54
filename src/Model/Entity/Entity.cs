/*
 * Base class for world entities. Setting Position also works out the integer map cell and the
 * chunk that holds it. Each entity keeps an axis-aligned box whose size comes from the virtual
 * Width and Height, plus its motion and flags for grounding and collision. SetPositionAndBounds
 * keeps the position and the box in step.
 */
using Planet.Model.Map;
using Planet.Tools.Map;
using UnityEngine;

namespace Planet.Model.Entity
{
    public abstract class Entity : IEntity
    {
        /// <summary>
        /// Computed once in the constructor from the virtual Width. An override runs before the
        /// derived constructor has set any fields, so it must not depend on them; for Player it is
        /// 0.3.
        /// </summary>
        protected float HalfWidth;
        private Vector3 _position;

        protected Entity(IMap map)
        {
            Motion = new Vector3();
            Map = map;
            // A zero-sized box at the origin until SetPositionAndBounds first runs.
            BoundingBox = AABB.NewBoundingBox(0.0f, 0.0f, 0.0f, 0.0f, 0.0f, 0.0f);
            HalfWidth = Width*0.5f;
        }

        public virtual float Height
        {
            get { return 1.0f; }
        }

        public bool IsPushingOut
        {
            get;
            protected set;
        }

        public abstract bool CanBePushed
        {
            get;
        }

        public abstract bool CanBeCollidedWith
        {
            get;
        }

        public virtual float Width
        {
            get { return 1.0f; }
        }

        public AABB BoundingBox
        {
            get;
            private set;
        }

        public Vector3 Rotation
        {
            get;
            set;
        }

        public virtual Vector3 Position
        {
            get { return _position; }
            // Updates the map cell and chunk but not BoundingBox; to move both, use
            // SetPositionAndBounds.
            set
            {
                _position = value;
                Position3I = Vector3i.Unity2MapPosition(_position);
                ChunkPosition = Chunk.ToChunkPosition(Position3I);
            }
        }

        public Vector3i Position3I
        {
            get;
            protected set;
        }

        public Vector2i ChunkPosition
        {
            get;
            private set;
        }

        public Vector3 Motion
        {
            get;
            set;
        }

        public IMap Map
        {
            get;
            set;
        }

        public bool Enabled
        {
            get;
            set;
        }

        public virtual bool IsGrounded
        {
            get;
            set;
        }

        public bool IsCollidedHorizontally
        {
            get;
            set;
        }

        public bool IsCollidedVertically
        {
            get;
            set;
        }

        public virtual bool IsSneaking
        {
            get;
            set;
        }

        public virtual bool IsGravity { get; set; }

        public float FallDistance { get; set; }

        public virtual float StepHeight { get { return 1; } }

        public void SetPositionAndBounds(Vector3 position)
        {
            Position = position;
            // The box is centred on x and z and rises from the feet. A Player at (10, 5, 10) spans
            // x 9.7..10.3, y 5..6.8 and z 9.7..10.3.
            BoundingBox.SetBounds(position.x - HalfWidth, position.y, position.z - HalfWidth, position.x + HalfWidth,
                                  position.y + Height, position.z + HalfWidth);
        }
    }
}
