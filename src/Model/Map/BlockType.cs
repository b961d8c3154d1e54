namespace Planet.Model.Map
{
    /// <summary>
    /// Block ids as the server sends them. Only the ids the code names are listed; every id
    /// 0..255 may still occur. Not to be confused with Planet.Enums.BlockType, the icon shape.
    /// </summary>
    public enum BlockType : byte
    {
        Air = 0,
        Sapling = 6,
        Bedrock = 7,
        FlowingWater = 8,
        StationaryWater = 9,
        LavaFlow = 10,
        LavaStationary = 11,
        TallGrass = 31,
        DeadBush = 32,
        YellowFlower = 37,
        RedFlower = 38,
        BrownMushroom = 39,
        RedMushroom = 40,
        Torch = 50,
        WoodenDoor = 64,
        Ladder = 65,
        PressurePlate = 70,
        IronDoor = 71,
        RedstoneTorchNotBurning = 75,
        RedstoneTorchBurning = 76,
        Cactus = 81,
        ReedBlock = 83,
        SugarCain = 83,
        HugeBrownMushroom = 99,
        HugeRedMushroom = 100,
        Potatoes = 142,
        /// <summary>
        /// No code gives these three an id; they take the three newer doors (spruce 193, birch 194
        /// and jungle 195), so that BlockData.IsDoor holds for every DoorBlock that BlockSet registers.
        /// </summary>
        BigWoodenDoor = 193,
        BigReedDoor = 194,
        FenceDoor = 195,
        /// <summary>
        /// Marks a cell whose chunk is not loaded.
        /// </summary>
        Stub = 255
    }
}
