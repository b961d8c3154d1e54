using Planet.Enums;
using Planet.Model.Map.Block.Builder;
using Planet.Model.Map.Block.Material;
using UnityEngine;

namespace Planet.Model.Map.Block.Data
{
    /// <summary>
    /// Block whose shape (DefaultSize, built facing north) is turned about the vertical axis to
    /// the direction in its metadata, as the ladder is.
    /// </summary>
    public abstract class AsymmetricBlock : Block
    {
        /// <summary>
        /// Side faces in the order a quarter turn about +Y moves them: +Z, +X, -Z, -X.
        /// </summary>
        private static readonly CubeFace[] TurnOrder = { CubeFace.Front, CubeFace.Right, CubeFace.Back, CubeFace.Left };

        protected AsymmetricBlock(byte id, BlockMaterial material)
            : base(id, material)
        {
        }

        public override void InitBuilder(IBlockBuilderFactory blockBuilderFactory)
        {
            BlockBuilder = blockBuilderFactory.CreateAsymmetricBuilder();
            Vertices = BlockBuilder.Bounds2Vertices(DefaultSize);
        }

        /// <summary>
        /// North is the unturned shape; east, south and west are 90, 180 and 270 degrees.
        /// </summary>
        public Quaternion DirectionToRotation(CardinalDirections direction)
        {
            return Quaternion.Euler(0f, 90f * QuarterTurns(direction), 0f);
        }

        /// <summary>
        /// The world face that a face of the unturned shape becomes.
        /// </summary>
        public override CubeFace TransformFace(CubeFace localFace, CardinalDirections dir)
        {
            return Turn(localFace, QuarterTurns(dir));
        }

        internal static int QuarterTurns(CardinalDirections direction)
        {
            switch (direction)
            {
                case CardinalDirections.East:
                    return 1;
                case CardinalDirections.South:
                    return 2;
                case CardinalDirections.West:
                    return 3;
                default:
                    return 0;
            }
        }

        /// <summary>
        /// Turns a side face by the given number of quarter turns; top and bottom stay.
        /// </summary>
        internal static CubeFace Turn(CubeFace face, int quarterTurns)
        {
            var index = System.Array.IndexOf(TurnOrder, face);
            return index < 0 ? face : TurnOrder[(index + quarterTurns + 4) % 4];
        }
    }
}
