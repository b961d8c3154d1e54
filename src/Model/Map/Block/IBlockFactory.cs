/*
 * Declares a creation method for each block type the game knows. Most methods return a dedicated
 * Block subclass, so callers reach type-specific members without casting. Several variants share
 * one class, such as all ores, all stairs and all doors, so the difference between them lies in
 * the instance returned and not in its type. A few plain blocks are typed only as the base Block.
 */
using Planet.Model.Map.Block.Data;

namespace Planet.Model.Map.Block
{
	public interface IBlockFactory
	{
		//CommonBlocks
		StoneBlock CreateStoneBlock();
		DirtWithGrassBlock CreateDirtWithGrassBlock();
		DirtBlock CreateDirtBlock();
		/// <summary>
		/// Cobble and bedrock have no dedicated class and are returned as the base Block.
		/// </summary>
		Block CreateCobbleBlock();
		WoodenPlanksBlock CreateWoodenPlanksBlock();
		Block CreateBedrockBlock();

		//Water & Lava
		FlowingBlock CreateWaterBlock();
		/// <summary>
		/// Still water and still lava are StationaryBlock, while the moving water above and the
		/// moving lava below are FlowingBlock.
		/// </summary>
		StationaryBlock CreateStillWaterBlock();
        FlowingBlock CreateLavaBlock();
        StationaryBlock CreateStillLavaBlock();

        //sand & gravel
        SandBlock CreateSandBlock();
        GravelBlock CreateGravelBlock();

        //ores
        OreBlock CreateGoldOreBlock();
        /// <summary>
        /// The gold, iron, coal, lapis lazuli and diamond ores all share OreBlock.
        /// </summary>
        OreBlock CreateIronOreBlock();
        OreBlock CreateCoalOreBlock();

        //nature
        LogBlock CreateLogBlock();
        LeavesBlock CreateLeavesBlock();

        //vanilla
        SpongeBlock CreateSpongeBlock();
        GlassBlock CreateGlassBlock();
        OreBlock CreateLapisLazuliOreBlock();
        /// <summary>
        /// The lapis lazuli block is typed as plain Block, unlike the gold, iron and diamond
        /// storage blocks, which are OreStorageBlock.
        /// </summary>
        Block CreateLapisLazuliBlock();
        ContainerBlockDispenser CreateDispenserBlock();
        SandStoneBlock CreateSandStoneBlock();
        NoteBlock CreateNoteBlock();
        GrassBlock CreateGrassBlock();
        FlowerBlock CreateDeadBushBlock();
        WoolBlock CreateWoolBlock();
        FlowerBlock CreateDandelionBlock();
        FlowerBlock CreatePoppyBlock();
        MushroomBlock CreateBrownMushroomBlock();
        MushroomBlock CreateRedMushroomBlock();
        OreStorageBlock CreateGoldBlock();
        OreStorageBlock CreateIronBlock();
        /// <summary>
        /// Double and single slabs share one class per material, StoneSlabBlock or WoodSlabBlock,
        /// so only the instance tells them apart.
        /// </summary>
        StoneSlabBlock CreateDoubleSlabBlock();
        StoneSlabBlock CreateSlabBlock();
        WoodSlabBlock CreateDoubleWoodSlabBlock();
        WoodSlabBlock CreateWoodSlabBlock();
        Block CreateBrickBlock();
        TntBlock CreateTntBlock();
        BookshelfBlock CreateBookshelfBlock();
        Block CreateMossStoneBlock();
        ObsidianBlock CreateObsidianBlock();
        TorchBlock CreateTorchBlock();
        ChestBlock CreateChestBlock();
        OreBlock CreateDiamondOreBlock();
        OreStorageBlock CreateDiamondBlock();
        WorkbenchBlock CreateWorkbenchBlock();
        CropsBlock CreateCropsBlock();
        FarmlandBlock CreateFarmlandBlock();
        /// <summary>
        /// The unlit and the lit furnace both use FurnaceBlock.
        /// </summary>
        FurnaceBlock CreateFurnaceBlock();
        FurnaceBlock CreateActiveFurnaceBlock();//Lit furnace
        /// <summary>
        /// The wood, iron, spruce, birch and jungle doors all return DoorBlock.
        /// </summary>
        DoorBlock CreateWoodDoorBlock();
        LadderBlock CreateLadderBlock();
        DoorBlock CreateIronDoorBlock();
        RedstoneOreBlock CreateRedstoneOreBlock();

        //Snow
        SnowPlateBlock CreateSnowPlateBlock();
        IceBlock CreateIceBlock();
        SnowBlock CreateSnowBlock();

        CactusBlock CreateCactusBlock();
        ClayBlock CreateClayBlock();
        SugarCaneBlock CreateSugarCaneBlock();
        JukeBoxBlock CreateJukeBoxBlock();
        /// <summary>
        /// The pumpkin and the jack-o'-lantern share PumpkinBlock, and the pumpkin and melon stems
        /// share StemBlock.
        /// </summary>
        PumpkinBlock CreatePumpkinBlock();
        NetherrackBlock CreateNetherrackBlock();
        SoulSandBlock CreateSoulSandBlock();
        GlowStoneBlock CreateGlowStoneBlock();
        PumpkinBlock CreateJackOLanternBlock();
        SilverFishBlock CreateSilverFishBlock();
        StoneBrickBlock CreateStoneBrickBlock();
        MelonBlock CreateMelonBlock();
        StemBlock CreatePumpkinStemBlock();
        StemBlock CreateMeloneStemBlock();
        VinesBlock CreateVinesBlock();
        MyceliumBlock CreateMyceliumBlock();
        Block CreateNetherBrickBlock();
        OreStorageBlock CreateEmeraldOreBlock();
        CarrotBlock CreateCarrotBlock();
        PotatoBlock CreatePotatoBlock();
        FenceBlock CreateFenceBlock();
        /// <summary>
        /// All nine stairs variants share StairsBlock.
        /// </summary>
        StairsBlock CreateWoodStairsBlock();
        StairsBlock CreateStoneStairsBlock();
        StairsBlock CreateBrickStairsBlock();
        StairsBlock CreateNetherBrickStairsBlock();
        StairsBlock CreateStoneBrickStairsBlock();
        StairsBlock CreateSandstoneStairsBlock();
        StairsBlock CreateSpruceWoodStairsBlock();
        StairsBlock CreateBirchWoodStairsBlock();
        StairsBlock CreateJungleWoodStairsBlock();
        OreStorageBlock CreateEmeraldBlock();
        /// <summary>
        /// The wooden and iron trapdoors share TrapDoorBlock.
        /// </summary>
        TrapDoorBlock CreateTrapDoorBlock();
        TrapDoorBlock CreateIronTrapDoorBlock();
        FenceGateBlock CreateFenceGateBlock();
        DoorBlock CreateSpruceDoorBlock();
        DoorBlock CreateBirchDoorBlock();
        DoorBlock CreateJungleDoorBlock();
	}
}
