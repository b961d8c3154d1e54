/*
 * Models a thin hatch whose metadata byte holds a facing in its low bits, an open flag and a top
 * flag. GetMetaData sets the facing at placement. OnBlockActivated flips the open flag and writes
 * the block back through the block process service. GetSize and GetOffset read the same bits to
 * give the box the hatch fills inside its cell.
 */
using Planet.Enums;
using Planet.Model.Map.Block.Builder;
using Planet.Model.Map.Block.Material;
using Planet.Service.Map;
using Planet.Tools.Map;
using UnityEngine;

namespace Planet.Model.Map.Block.Data
{
    /// <summary>
    /// Hatch lying flat at the bottom of its cell, or at the top with bit 8. Clicking it toggles
    /// bit 4: open, it stands against the side given by bits 0..3 (BlocksDataValue.TrapDoor*).
    /// </summary>
    public class TrapDoorBlock : Block
    {
        /// <summary>
        /// This is 3/16 of a block, the depth of the hatch along whichever axis it is thin on.
        /// </summary>
        private const float Thickness = 0.1875f;

        public TrapDoorBlock(byte id, BlockMaterial material)
            : base(id, material)
        {
            IsCube = false;
            IsSolid = false;
            IsTransparentTexture = true;
        }

        public override void InitBuilder(IBlockBuilderFactory blockBuilderFactory)
        {
            // Vertices is copied from the builder, so the builder has to be created first.
            BlockBuilder = blockBuilderFactory.CreateTrapBlockBuilder();
            Vertices = BlockBuilder.Vertices;
        }

        public override bool IsInteractive
        {
            get { return true; }
        }

        public override bool OnBlockActivated(IMap map, IBlocksProcessService blocksProcessService, Vector3i position, BlockData blockData)
        {
            // XOR with the open bit toggles only that bit, so the facing and the top flag survive
            // and a second click closes the hatch again.
            blockData.Data = (byte)(blockData.Data ^ BlocksDataValue.TrapDoorOpen);
            blocksProcessService.PutBlock(blockData.Id, blockData.Data, position, false);
            return true;
        }

        public override CardinalDirections GetDirection(int direction)
        {
            // Only the low two bits choose the facing, so the open and top flags never change it.
            // A value that matches none of the three cases counts as North.
            switch (direction & 3)
            {
                case BlocksDataValue.TrapDoorFacingWest:
                    return CardinalDirections.West;
                case BlocksDataValue.TrapDoorFacingSouth:
                    return CardinalDirections.South;
                case BlocksDataValue.TrapDoorFacingEast:
                    return CardinalDirections.East;
                default:
                    return CardinalDirections.North;
            }
        }

        /// <summary>
        /// Faces the way the player looks.
        /// </summary>
        public override BlockMetaData GetMetaData(CardinalDirections direction, IMap map, Vector3i cursorPos)
        {
            // Top, Bottom and any other direction fall back to North.
            switch (direction)
            {
                case CardinalDirections.West:
                    return new BlockMetaData(BlocksDataValue.TrapDoorFacingWest);
                case CardinalDirections.South:
                    return new BlockMetaData(BlocksDataValue.TrapDoorFacingSouth);
                case CardinalDirections.East:
                    return new BlockMetaData(BlocksDataValue.TrapDoorFacingEast);
                default:
                    return new BlockMetaData(BlocksDataValue.TrapDoorFacingNorth);
            }
        }

        private static bool IsOpen(byte metaData)
        {
            return (metaData & BlocksDataValue.TrapDoorOpen) != 0;
        }

        public override Vector3 GetSize(byte metaData)
        {
            if (!IsOpen(metaData))
                return new Vector3(1f, Thickness, 1f);
            var direction = GetDirection(metaData);
            // When open, the hatch stands upright: thin along x when it faces East or West, and
            // thin along z when it faces North or South.
            return direction == CardinalDirections.East || direction == CardinalDirections.West
                ? new Vector3(Thickness, 1f, 1f)
                : new Vector3(1f, 1f, Thickness);
        }

        public override Vector3 GetOffset(byte metaData)
        {
            if (!IsOpen(metaData))
                return new Vector3(0f, (metaData & BlocksDataValue.TrapDoorTop) != 0 ? 1f - Thickness : 0f, 0f);
            // When open, the top flag is ignored. East puts the slab at x 0.8125..1 and North at z
            // 0.8125..1, while West and South leave it at the low edge, 0..0.1875.
            switch (GetDirection(metaData))
            {
                case CardinalDirections.East:
                    return new Vector3(1f - Thickness, 0f, 0f);
                case CardinalDirections.North:
                    return new Vector3(0f, 0f, 1f - Thickness);
                default:
                    return Vector3.zero;
            }
        }
    }
}
