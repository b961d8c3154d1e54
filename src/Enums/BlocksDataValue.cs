/*
 * Byte metadata constants grouped by block. Values are distinct within each group but repeat
 * across groups, so a value only has meaning alongside its block.
 */
namespace Planet.Enums {
    public static class BlocksDataValue {
        /// <summary>
        /// Bed directions use 0 to 3, with BedEmpty 4 and BedHead 8 as separate bits; for example,
        /// BedNorth | BedHead gives 10.
        /// </summary>
        public const byte BedEast = 3;
        public const byte BedEmpty = 4;
        public const byte BedHead = 8;
        public const byte BedNorth = 2;
        public const byte BedSouth = 0;
        public const byte BedWest = 1;
        /// <summary>
        /// Door facing uses 0 to 3, below DoorOpen 4 and DoorTop 8, so DoorFacingNorth | DoorOpen |
        /// DoorTop gives 13.
        /// </summary>
        public const byte DoorFacingWest = 0;
        public const byte DoorFacingNorth = 1;
        public const byte DoorFacingEast = 2;
        public const byte DoorFacingSouth = 3;
        public const byte DoorOpen = 4;
        public const byte DoorTop = 8;
        /// <summary>
        /// Furnace and ladder directions both run from 2 to 5.
        /// </summary>
        public const byte FurnaceNorth = 2;
        public const byte FurnaceSouth = 3;
        public const byte FurnaceWest = 4;
        public const byte FurnaceEast = 5;
        public const byte LadderWest = 4;
        public const byte LadderSouth = 3;
        public const byte LadderNorth = 2;
        public const byte LadderEast = 5;
        public const byte TorchOnEastSide = 1;
        public const byte TorchOnWestSide = 2;
        public const byte TorchOnSouthSide = 3;
        public const byte TorchOnNorthSide = 4;
        public const byte TorchOnFloor = 5;
        public const byte VinesSouth = 0;
        public const byte VinesWest = 2;
        public const byte VinesNorth = 4;
        public const byte VinesEast = 8;
        /// <summary>
        /// WoodWithOnlyBark, 12, equals WoodEastWest | WoodNorthSouth.
        /// </summary>
        public const byte WoodUpDown = 0;
        public const byte WoodEastWest = 4;
        public const byte WoodNorthSouth = 8;
        public const byte WoodWithOnlyBark = 12;
        /// <summary>
        /// Same layout as doors, but the facings are numbered in a different order.
        /// </summary>
        public const byte TrapDoorFacingWest = 0;
        public const byte TrapDoorFacingSouth = 1;
        public const byte TrapDoorFacingEast = 2;
        public const byte TrapDoorFacingNorth = 3;
        public const byte TrapDoorOpen = 4;
        public const byte TrapDoorTop = 8;
        public const byte FenceGateSouth = 0;
        public const byte FenceGateWest = 1;
        public const byte FenceGateNorth = 2;
        public const byte FenceGateEast = 3;
        public const byte FenceGateOpen = 4;
        /// <summary>
        /// StairsTop, 4, sits above the 0 to 3 directions.
        /// </summary>
        public const byte StairsEast = 0;
        public const byte StairsWest = 1;
        public const byte StairsSouth = 2;
        public const byte StairsNorth = 3;
        public const byte StairsTop = 4;
    }
}
