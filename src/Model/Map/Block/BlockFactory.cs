/*
 * Each Create method builds one new block instance through the shared Setup helper. Setup applies
 * hardness, then resistance when it is positive, then name key, texture, category and the palette
 * flag, and returns the block as its concrete type. The factory keeps no per-block state. Only the
 * palette flag of the newer kinds depends on the injected protocol settings, read at the moment of
 * the call.
 */
using Planet.Enums;
using Planet.Model.Map.Block.Data;
using Planet.Model.Map.Block.Material;
using Planet.Model.Options;

namespace Planet.Model.Map.Block
{
    /// <summary>
    /// Makes each block kind with its id, material, hardness, resistance, name key, texture and
    /// palette category. Blocks that only come from items or from other blocks (fluids, doors,
    /// crops, farmland, the lit furnace, double slabs) stay out of the palette, and so do the
    /// newer kinds while the server disables them. Never returns null.
    /// </summary>
    public class BlockFactory : IBlockFactory
    {
        /// <summary>
        /// Kept as the settings object rather than a copied bool, so a change to
        /// DisableNewBlockTypes reaches blocks made afterwards but not ones already made.
        /// </summary>
        private readonly ISetupProtocolSettings _setupProtocolSettings;

        /// <summary>
        /// There is no null check here; a null settings object would surface only when a newer kind
        /// is created and NewTypesDisabled is read.
        /// </summary>
        public BlockFactory(ISetupProtocolSettings setupProtocolSettings)
        {
            _setupProtocolSettings = setupProtocolSettings;
        }

        /// <summary>
        /// Fences, fence gates, stairs, wooden slabs and trapdoors are newer kinds that the server
        /// may turn off; read when the block is made.
        /// </summary>
        private bool NewTypesDisabled
        {
            get { return _setupProtocolSettings.DisableNewBlockTypes; }
        }

        /// <summary>
        /// Hardness -1 makes the block unbreakable; a resistance of 0 keeps the floor that the
        /// hardness sets.
        /// </summary>
        private static T Setup<T>(T block, float hardness, float resistance, string keyName, string textureName,
            ItemCategory itemCategory, bool dontAddToPalette = false) where T : Block
        {
            // Hardness is applied before resistance, so for stone (1.5, 10) the explicit 10 is the
            // last resistance written.
            block.SetHardness(hardness);
            // Only strictly positive values are written, and 0f or any negative value leaves
            // resistance as SetHardness left it. Example: dirt (0.5, 0) gets no SetResistance
            // call.
            if (resistance > 0f)
                block.SetResistance(resistance);
            // Each setter's return value is what the next one is called on. dontAddToPalette
            // defaults to false, so callers pass it only to keep a block out of the palette.
            block.SetKeyName(keyName).SetTextureName(textureName).SetItemCategory(itemCategory)
                .SetDontAddToPalette(dontAddToPalette);
            // Returned as T, so every Create method keeps its concrete return type, such as
            // StoneBlock or FlowingBlock, without a cast.
            return block;
        }

        /// <summary>
        /// Id 1, hardness 1.5 and an explicit resistance of 10, placed under the Stone category.
        /// </summary>
        public StoneBlock CreateStoneBlock()
        {
            return Setup(new StoneBlock(1), 1.5f, 10f, LangResources.Blocks.StoneBlock, "stone", ItemCategory.Stone);
        }

        public DirtWithGrassBlock CreateDirtWithGrassBlock()
        {
            // Id 2, the ground block with grass; resistance 0 means only hardness 0.6 is applied.
            return Setup(new DirtWithGrassBlock(2), 0.6f, 0f, LangResources.Blocks.DirtWithGrassBlock, "grass_side", ItemCategory.Dirt);
        }

        public DirtBlock CreateDirtBlock()
        {
            // Shares the Dirt category with the grassy ground block but is slightly softer, 0.5
            // against 0.6.
            return Setup(new DirtBlock(3), 0.5f, 0f, LangResources.Blocks.Dirt, "dirt", ItemCategory.Dirt);
        }

        public Block CreateCobbleBlock()
        {
            // A plain Rock Block; its cobble texture is also used by the stone stairs (id 67).
            return Setup(new Block(4, BlockMaterial.Rock), 2f, 10f, LangResources.Blocks.CobbleStone, "cobble", ItemCategory.Cobble);
        }

        public WoodenPlanksBlock CreateWoodenPlanksBlock()
        {
            // Resistance 5 is half of stone's 10; the wood texture is shared with the wooden slabs
            // and the oak stairs.
            return Setup(new WoodenPlanksBlock(5), 2f, 5f, LangResources.Blocks.WoodenPlanks, "wood", ItemCategory.WoodenPlanks);
        }

        public Block CreateBedrockBlock()
        {
            // Hardness -1 together with resistance 6000000, the largest resistance this factory
            // sets.
            return Setup(new Block(7, BlockMaterial.Rock), -1f, 6000000f, LangResources.Blocks.BedRock, "bedrock", ItemCategory.Bedrock);
        }

        public FlowingBlock CreateWaterBlock()
        {
            // Ids 8 and 9 are the flowing and still forms of water. They share texture and
            // category, and both pass true, so neither reaches the palette.
            return Setup(new FlowingBlock(8, BlockMaterial.Water), 100f, 0f, LangResources.Blocks.Water, "water", ItemCategory.Water, true);
        }

        public StationaryBlock CreateStillWaterBlock()
        {
            return Setup(new StationaryBlock(9, BlockMaterial.Water), 100f, 0f, LangResources.Blocks.StillWater, "water", ItemCategory.Water, true);
        }

        public FlowingBlock CreateLavaBlock()
        {
            // Lava follows the same pattern with id 10 (FlowingBlock) and id 11 (StationaryBlock);
            // all four fluids use hardness 100 and resistance 0.
            return Setup(new FlowingBlock(10, BlockMaterial.Lava), 100f, 0f, LangResources.Blocks.Lava, "lava", ItemCategory.Lava, true);
        }

        public StationaryBlock CreateStillLavaBlock()
        {
            return Setup(new StationaryBlock(11, BlockMaterial.Lava), 100f, 0f, LangResources.Blocks.StillLava, "lava", ItemCategory.Lava, true);
        }

        public SandBlock CreateSandBlock()
        {
            // Sand and gravel differ by hardness, 0.5 against 0.6, and each has its own category.
            return Setup(new SandBlock(12), 0.5f, 0f, LangResources.Blocks.Sand, "sand", ItemCategory.Sand);
        }

        public GravelBlock CreateGravelBlock()
        {
            return Setup(new GravelBlock(13), 0.6f, 0f, LangResources.Blocks.Gravel, "gravel", ItemCategory.Gravel);
        }

        public OreBlock CreateGoldOreBlock()
        {
            // Gold, iron, coal, lapis, diamond, redstone and emerald ores all use hardness 3 and
            // resistance 5. keyName is a LangResources entry, separate from the texture name.
            return Setup(new OreBlock(14), 3f, 5f, LangResources.Blocks.Gold, "gold_ore", ItemCategory.Ore);
        }

        public OreBlock CreateIronOreBlock()
        {
            return Setup(new OreBlock(15), 3f, 5f, LangResources.Blocks.Iron, "iron_ore", ItemCategory.Ore);
        }

        public OreBlock CreateCoalOreBlock()
        {
            return Setup(new OreBlock(16), 3f, 5f, LangResources.Blocks.Coal, "coal_ore", ItemCategory.Ore);
        }

        public LogBlock CreateLogBlock()
        {
            // The log passes resistance 0, so unlike the planks (5) it keeps only what hardness 2
            // sets.
            return Setup(new LogBlock(17), 2f, 0f, LangResources.Blocks.WoodOak, "tree_side", ItemCategory.Wood);
        }

        public LeavesBlock CreateLeavesBlock()
        {
            // Hardness 0.2 and no explicit resistance, the same values the vines use.
            return Setup(new LeavesBlock(18), 0.2f, 0f, LangResources.Blocks.OakLeaves, "leaves", ItemCategory.Leaves);
        }

        public SpongeBlock CreateSpongeBlock()
        {
            return Setup(new SpongeBlock(19), 0.6f, 0f, LangResources.Blocks.Sponge, "sponge", ItemCategory.Sponge);
        }

        public GlassBlock CreateGlassBlock()
        {
            return Setup(new GlassBlock(20), 0.3f, 0f, LangResources.Blocks.Glass, "glass", ItemCategory.Glass);
        }

        public OreBlock CreateLapisLazuliOreBlock()
        {
            return Setup(new OreBlock(21), 3f, 5f, LangResources.Blocks.LapisOre, "lapis_ore", ItemCategory.Ore);
        }

        public Block CreateLapisLazuliBlock()
        {
            // The lapis storage block is a plain Rock Block with its own LapisLazuliBlock
            // category. The gold, iron, diamond and emerald blocks use OreStorageBlock instead.
            return Setup(new Block(22, BlockMaterial.Rock), 3f, 5f, LangResources.Blocks.LapisBlock, "lapis_block", ItemCategory.LapisLazuliBlock);
        }

        public ContainerBlockDispenser CreateDispenserBlock()
        {
            // Textured with its front face name; hardness 3.5 equals the furnace's.
            return Setup(new ContainerBlockDispenser(23), 3.5f, 0f, LangResources.Blocks.Dispenser, "dispenser_front", ItemCategory.Dispenser);
        }

        public SandStoneBlock CreateSandStoneBlock()
        {
            // Sandstone shares the Stone category with stone, silverfish stone and stone brick.
            return Setup(new SandStoneBlock(24), 0.8f, 0f, LangResources.Blocks.SandStone, "sandstone_side", ItemCategory.Stone);
        }

        public NoteBlock CreateNoteBlock()
        {
            // Hardness 0.8 like wool and sandstone, with no explicit resistance.
            return Setup(new NoteBlock(25), 0.8f, 0f, LangResources.Blocks.NoteBlock, "music_block", ItemCategory.NoteBlock);
        }

        public GrassBlock CreateGrassBlock()
        {
            // GrassBlock here is the tall-grass plant (TallGrass key, id 31), built with Grass
            // material; the ground block is DirtWithGrassBlock.
            return Setup(new GrassBlock(31, BlockMaterial.Grass), 0f, 0f, LangResources.Blocks.TallGrass, "grass", ItemCategory.Plant);
        }

        public FlowerBlock CreateDeadBushBlock()
        {
            // The dead bush is built as a FlowerBlock, like the dandelion and poppy.
            return Setup(new FlowerBlock(32), 0f, 0f, LangResources.Blocks.DeadBush, "deadbush", ItemCategory.Plant);
        }

        public WoolBlock CreateWoolBlock()
        {
            // Uses the white wool texture for the single wool id 35.
            return Setup(new WoolBlock(35), 0.8f, 0f, LangResources.Blocks.Wool, "wool_colored_white", ItemCategory.Wool);
        }

        public FlowerBlock CreateDandelionBlock()
        {
            // The dandelion alone gets the Dandelion category; the poppy and the other plants
            // share Plant.
            return Setup(new FlowerBlock(37), 0f, 0f, LangResources.Blocks.Dandelion, "flower_dandelion", ItemCategory.Dandelion);
        }

        public FlowerBlock CreatePoppyBlock()
        {
            return Setup(new FlowerBlock(38), 0f, 0f, LangResources.Blocks.Poppy, "flower_rose", ItemCategory.Plant);
        }

        public MushroomBlock CreateBrownMushroomBlock()
        {
            // Both mushrooms, ids 39 and 40, differ only in id, key and texture.
            return Setup(new MushroomBlock(39), 0f, 0f, LangResources.Blocks.BrownMushroom, "mushroom_brown", ItemCategory.Plant);
        }

        public MushroomBlock CreateRedMushroomBlock()
        {
            return Setup(new MushroomBlock(40), 0f, 0f, LangResources.Blocks.RedMushroom, "mushroom_red", ItemCategory.Plant);
        }

        public OreStorageBlock CreateGoldBlock()
        {
            // Gold storage is softer (3) than iron, diamond and emerald storage (5); all four use
            // resistance 10.
            return Setup(new OreStorageBlock(41), 3f, 10f, LangResources.Blocks.GoldBlock, "gold_block", ItemCategory.OreStorage);
        }

        public OreStorageBlock CreateIronBlock()
        {
            return Setup(new OreStorageBlock(42), 5f, 10f, LangResources.Blocks.IronBlock, "iron_block", ItemCategory.OreStorage);
        }

        public StoneSlabBlock CreateDoubleSlabBlock()
        {
            // The true constructor flag marks the double form (43), which stays out of the
            // palette. The single stone slab (44, false) stays in.
            return Setup(new StoneSlabBlock(43, true), 2f, 10f, LangResources.Blocks.DoubleSlab, "stone_slab", ItemCategory.Slab, true);
        }

        public StoneSlabBlock CreateSlabBlock()
        {
            // Shares the stone_slab texture and the Slab category with its double form.
            return Setup(new StoneSlabBlock(44, false), 2f, 10f, LangResources.Blocks.Slab, "stone_slab", ItemCategory.Slab);
        }

        public WoodSlabBlock CreateDoubleWoodSlabBlock()
        {
            // The double wooden slab (125) is always hidden; only its single form (126) follows
            // NewTypesDisabled.
            return Setup(new WoodSlabBlock(125, true), 2f, 5f, LangResources.Blocks.DoubleSlab, "wood", ItemCategory.Slab, true);
        }

        public WoodSlabBlock CreateWoodSlabBlock()
        {
            // Example: with DisableNewBlockTypes true, dontAddToPalette is true and the slab is
            // hidden; with false it appears under Slab.
            return Setup(new WoodSlabBlock(126, false), 2f, 5f, LangResources.Blocks.Slab, "wood", ItemCategory.Slab, NewTypesDisabled);
        }

        public Block CreateBrickBlock()
        {
            // Shares the BrickBlock category with the nether brick (112).
            return Setup(new Block(45, BlockMaterial.Rock), 2f, 10f, LangResources.Blocks.BrickBlock, "brick", ItemCategory.BrickBlock);
        }

        public TntBlock CreateTntBlock()
        {
            // TNT uses hardness 0 and no explicit resistance.
            return Setup(new TntBlock(46), 0f, 0f, LangResources.Blocks.TntBlock, "tnt_side", ItemCategory.Tnt);
        }

        public BookshelfBlock CreateBookshelfBlock()
        {
            return Setup(new BookshelfBlock(47), 1.5f, 0f, LangResources.Blocks.BookShelf, "bookshelf", ItemCategory.Bookshelf);
        }

        public Block CreateMossStoneBlock()
        {
            // Moss stone goes under the Cobble category with cobblestone, with the same 2 and 10.
            return Setup(new Block(48, BlockMaterial.Rock), 2f, 10f, LangResources.Blocks.MossStone, "stone_moss", ItemCategory.Cobble);
        }

        public ObsidianBlock CreateObsidianBlock()
        {
            // Hardness 50 and resistance 2000, the second highest resistance here after bedrock.
            return Setup(new ObsidianBlock(49), 50f, 2000f, LangResources.Blocks.Obsidian, "obsidian", ItemCategory.Obsidian);
        }

        public TorchBlock CreateTorchBlock()
        {
            // The torch uses hardness 0 and no explicit resistance.
            return Setup(new TorchBlock(50), 0f, 0f, LangResources.Blocks.Torch, "torch", ItemCategory.Torch);
        }

        public ChestBlock CreateChestBlock()
        {
            // The chest's hardness 2.5 matches the workbench's.
            return Setup(new ChestBlock(54), 2.5f, 0f, LangResources.Blocks.Chest, "chest_front", ItemCategory.Chest);
        }

        public OreBlock CreateDiamondOreBlock()
        {
            return Setup(new OreBlock(56), 3f, 5f, LangResources.Blocks.DiamondOre, "diamond_ore", ItemCategory.Ore);
        }

        public OreStorageBlock CreateDiamondBlock()
        {
            // Diamond storage matches iron storage at 5 and 10.
            return Setup(new OreStorageBlock(57), 5f, 10f, LangResources.Blocks.DiamondBlock, "diamond_block", ItemCategory.OreStorage);
        }

        public WorkbenchBlock CreateWorkbenchBlock()
        {
            return Setup(new WorkbenchBlock(58), 2.5f, 0f, LangResources.Blocks.WorkBench, "workbench_front", ItemCategory.WorkBench);
        }

        public CropsBlock CreateCropsBlock()
        {
            // Crops stay out of the palette, with hardness 0.
            return Setup(new CropsBlock(59), 0f, 0f, LangResources.Blocks.Crops, "crops", ItemCategory.CropsBlock, true);
        }

        public FarmlandBlock CreateFarmlandBlock()
        {
            // Farmland is hidden and textured with its dry variant.
            return Setup(new FarmlandBlock(60), 0.6f, 0f, LangResources.Blocks.Farmland, "farmland_dry", ItemCategory.Farmland, true);
        }

        public FurnaceBlock CreateFurnaceBlock()
        {
            // The unlit furnace (61, false) is in the palette under Furnace.
            return Setup(new FurnaceBlock(61, false), 3.5f, 0f, LangResources.Blocks.Furnace, "furnace_front", ItemCategory.Furnace);
        }

        public FurnaceBlock CreateActiveFurnaceBlock()
        {
            // The lit form (62, true) has the same hardness and category but its own texture, and
            // it is hidden.
            return Setup(new FurnaceBlock(62, true), 3.5f, 0f, LangResources.Blocks.FurnaceActive, "furnace_front_active", ItemCategory.Furnace, true);
        }

        public DoorBlock CreateWoodDoorBlock()
        {
            // Every door (ids 64, 71, 193, 194, 195) passes true directly, so doors stay hidden
            // whatever NewTypesDisabled says.
            return Setup(new DoorBlock(64, BlockMaterial.Wood), 3f, 0f, LangResources.Blocks.WoodenDoor, "door_wood", ItemCategory.Door, true);
        }

        public LadderBlock CreateLadderBlock()
        {
            // Hardness 0.4, the same as cactus and netherrack.
            return Setup(new LadderBlock(65), 0.4f, 0f, LangResources.Blocks.Ladder, "ladder", ItemCategory.Ladder);
        }

        public DoorBlock CreateIronDoorBlock()
        {
            return Setup(new DoorBlock(71, BlockMaterial.Iron), 5f, 0f, LangResources.Blocks.IronDoor, "door_iron", ItemCategory.Door, true);
        }

        public RedstoneOreBlock CreateRedstoneOreBlock()
        {
            // The false flag makes this the unlit redstone ore; it uses the common ore values 3
            // and 5.
            return Setup(new RedstoneOreBlock(73, false), 3f, 5f, LangResources.Blocks.RedStoneOre, "redstone_ore", ItemCategory.Ore);
        }

        public SnowPlateBlock CreateSnowPlateBlock()
        {
            // The thin snow layer (78) and the full snow block (80) share the snow texture and
            // Snow category; their hardness is 0.1 against 0.2.
            return Setup(new SnowPlateBlock(78), 0.1f, 0f, LangResources.Blocks.Snow, "snow", ItemCategory.Snow);
        }

        public IceBlock CreateIceBlock()
        {
            return Setup(new IceBlock(79), 0.5f, 0f, LangResources.Blocks.Ice, "ice", ItemCategory.Ice);
        }

        public SnowBlock CreateSnowBlock()
        {
            return Setup(new SnowBlock(80), 0.2f, 0f, LangResources.Blocks.SnowBlock, "snow", ItemCategory.Snow);
        }

        public CactusBlock CreateCactusBlock()
        {
            // The cactus sits in the Plant category with hardness 0.4.
            return Setup(new CactusBlock(81), 0.4f, 0f, LangResources.Blocks.Cactus, "cactus_side", ItemCategory.Plant);
        }

        public ClayBlock CreateClayBlock()
        {
            return Setup(new ClayBlock(82), 0.6f, 0f, LangResources.Blocks.Clay, "clay", ItemCategory.ClayBlock);
        }

        public SugarCaneBlock CreateSugarCaneBlock()
        {
            // The sugar cane is drawn with the reeds texture and has its own SugarCaneBlock
            // category.
            return Setup(new SugarCaneBlock(83), 0f, 0f, LangResources.Blocks.SugarCane, "reeds", ItemCategory.SugarCaneBlock);
        }

        public JukeBoxBlock CreateJukeBoxBlock()
        {
            // The jukebox passes 2 and 10, the same as cobblestone and brick.
            return Setup(new JukeBoxBlock(84), 2f, 10f, LangResources.Blocks.JukeBox, "jukebox_top", ItemCategory.Jukebox);
        }

        public PumpkinBlock CreatePumpkinBlock()
        {
            // The pumpkin (86, false) and jack-o'-lantern (91, true) share a class but not a
            // category: Plant against JackOLantern.
            return Setup(new PumpkinBlock(86, false), 1f, 0f, LangResources.Blocks.Pumpkin, "pumpkin_side", ItemCategory.Plant);
        }

        public NetherrackBlock CreateNetherrackBlock()
        {
            return Setup(new NetherrackBlock(87), 0.4f, 0f, LangResources.Blocks.NetherRack, "netherrack", ItemCategory.Netherrack);
        }

        public SoulSandBlock CreateSoulSandBlock()
        {
            return Setup(new SoulSandBlock(88), 0.5f, 0f, LangResources.Blocks.SoulSand, "soulsand", ItemCategory.SoulSand);
        }

        public GlowStoneBlock CreateGlowStoneBlock()
        {
            // Glowstone's material is passed explicitly as Ground.
            return Setup(new GlowStoneBlock(89, BlockMaterial.Ground), 0.3f, 0f, LangResources.Blocks.GlowStone, "glowstone", ItemCategory.GlowStone);
        }

        public PumpkinBlock CreateJackOLanternBlock()
        {
            return Setup(new PumpkinBlock(91, true), 1f, 0f, LangResources.Blocks.LanternPumpkin, "pumpkin_jack", ItemCategory.JackOLantern);
        }

        public SilverFishBlock CreateSilverFishBlock()
        {
            // The silverfish block shares the stone texture and Stone category but has hardness
            // 0.75 and no explicit resistance.
            return Setup(new SilverFishBlock(97), 0.75f, 0f, LangResources.Blocks.StoneMonsterEgg, "stone", ItemCategory.Stone);
        }

        public StoneBrickBlock CreateStoneBrickBlock()
        {
            // Stone brick matches stone at 1.5 and 10.
            return Setup(new StoneBrickBlock(98), 1.5f, 10f, LangResources.Blocks.StoneBrick, "stone_brick", ItemCategory.Stone);
        }

        public MelonBlock CreateMelonBlock()
        {
            return Setup(new MelonBlock(103), 1f, 0f, LangResources.Blocks.MelonBlock, "melon_side", ItemCategory.Plant);
        }

        public StemBlock CreatePumpkinStemBlock()
        {
            // The pumpkin stem (104) and melon stem (105) share the stem_straight texture and are
            // both hidden.
            return Setup(new StemBlock(104), 0f, 0f, LangResources.Blocks.PumpkinStem, "stem_straight", ItemCategory.Plant, true);
        }

        public StemBlock CreateMeloneStemBlock()
        {
            return Setup(new StemBlock(105), 0f, 0f, LangResources.Blocks.MelonStem, "stem_straight", ItemCategory.Plant, true);
        }

        public VinesBlock CreateVinesBlock()
        {
            return Setup(new VinesBlock(106), 0.2f, 0f, LangResources.Blocks.Vines, "vine", ItemCategory.Vines);
        }

        public MyceliumBlock CreateMyceliumBlock()
        {
            return Setup(new MyceliumBlock(110), 0.6f, 0f, LangResources.Blocks.MyceliumBlock, "mycelium_side", ItemCategory.Mycelium);
        }

        public Block CreateNetherBrickBlock()
        {
            // The nether brick is a plain Rock Block under BrickBlock.
            return Setup(new Block(112, BlockMaterial.Rock), 2f, 10f, LangResources.Blocks.NetherBrick, "nether_brick", ItemCategory.BrickBlock);
        }

        public OreStorageBlock CreateEmeraldOreBlock()
        {
            return Setup(new OreStorageBlock(129), 3f, 5f, LangResources.Blocks.Emerald, "emerald_ore", ItemCategory.Ore);
        }

        public CarrotBlock CreateCarrotBlock()
        {
            // The carrot (141) and potato (142) crop blocks are hidden like the wheat crops.
            return Setup(new CarrotBlock(141), 0f, 0f, LangResources.Blocks.Carrot, "carrots", ItemCategory.CarrotBlock, true);
        }

        public PotatoBlock CreatePotatoBlock()
        {
            return Setup(new PotatoBlock(142), 0f, 0f, LangResources.Blocks.Potato, "potatoes", ItemCategory.PotatoBlock, true);
        }

        public FenceBlock CreateFenceBlock()
        {
            // Example: when the server leaves new types enabled, NewTypesDisabled is false and the
            // fence is added to the palette under Fence.
            return Setup(new FenceBlock(85), 2f, 5f, LangResources.Blocks.Fence, "fence", ItemCategory.Fence, NewTypesDisabled);
        }

        public StairsBlock CreateWoodStairsBlock()
        {
            // Wooden stairs pass resistance 0, while the stone-based stairs pass 10, so only the
            // latter set resistance explicitly.
            return Setup(new StairsBlock(53, BlockMaterial.Wood), 2f, 0f, LangResources.Blocks.WoodStairs, "wood", ItemCategory.Stairs, NewTypesDisabled);
        }

        public StairsBlock CreateStoneStairsBlock()
        {
            // The stone stairs reuse the cobble texture of the cobblestone block.
            return Setup(new StairsBlock(67, BlockMaterial.Rock), 2f, 10f, LangResources.Blocks.StoneStairs, "cobble", ItemCategory.Stairs, NewTypesDisabled);
        }

        public StairsBlock CreateBrickStairsBlock()
        {
            return Setup(new StairsBlock(108, BlockMaterial.Rock), 2f, 10f, LangResources.Blocks.BrickStairs, "brick", ItemCategory.Stairs, NewTypesDisabled);
        }

        public StairsBlock CreateNetherBrickStairsBlock()
        {
            return Setup(new StairsBlock(114, BlockMaterial.Rock), 2f, 10f, LangResources.Blocks.NetherBrickStairs, "nether_brick", ItemCategory.Stairs, NewTypesDisabled);
        }

        public StairsBlock CreateStoneBrickStairsBlock()
        {
            return Setup(new StairsBlock(109, BlockMaterial.Rock), 2f, 10f, LangResources.Blocks.StoneBrickStairs, "stone_brick", ItemCategory.Stairs, NewTypesDisabled);
        }

        public StairsBlock CreateSandstoneStairsBlock()
        {
            return Setup(new StairsBlock(128, BlockMaterial.Rock), 2f, 10f, LangResources.Blocks.SandstoneStairs, "sandstone_side", ItemCategory.Stairs, NewTypesDisabled);
        }

        public StairsBlock CreateSpruceWoodStairsBlock()
        {
            // The spruce, birch and jungle stairs (134 to 136) differ only in id, key and wood
            // texture.
            return Setup(new StairsBlock(134, BlockMaterial.Wood), 2f, 0f, LangResources.Blocks.SpruceWoodStairs, "wood_spruce", ItemCategory.Stairs, NewTypesDisabled);
        }

        public StairsBlock CreateBirchWoodStairsBlock()
        {
            return Setup(new StairsBlock(135, BlockMaterial.Wood), 2f, 0f, LangResources.Blocks.BirchWoodStairs, "wood_birch", ItemCategory.Stairs, NewTypesDisabled);
        }

        public StairsBlock CreateJungleWoodStairsBlock()
        {
            return Setup(new StairsBlock(136, BlockMaterial.Wood), 2f, 0f, LangResources.Blocks.JungleWoodStairs, "wood_jungle", ItemCategory.Stairs, NewTypesDisabled);
        }

        public OreStorageBlock CreateEmeraldBlock()
        {
            // Id 133, the same values as the iron and diamond storage blocks.
            return Setup(new OreStorageBlock(133), 5f, 10f, LangResources.Blocks.EmeraldBlock, "emerald_block", ItemCategory.OreStorage);
        }

        public TrapDoorBlock CreateTrapDoorBlock()
        {
            // The wooden trapdoor (96) has hardness 3 and the iron one (167) has 5; both follow
            // NewTypesDisabled.
            return Setup(new TrapDoorBlock(96, BlockMaterial.Wood), 3f, 0f, LangResources.Blocks.TrapDoor, "trapdoor", ItemCategory.TrapDoor, NewTypesDisabled);
        }

        public TrapDoorBlock CreateIronTrapDoorBlock()
        {
            return Setup(new TrapDoorBlock(167, BlockMaterial.Iron), 5f, 0f, LangResources.Blocks.IronTrapDoor, "iron_trapdoor", ItemCategory.TrapDoor, NewTypesDisabled);
        }

        public FenceGateBlock CreateFenceGateBlock()
        {
            // The fence gate shares the Fence category with the fence.
            return Setup(new FenceGateBlock(107), 2f, 5f, LangResources.Blocks.FenceGate, "fence_gate", ItemCategory.Fence, NewTypesDisabled);
        }

        public DoorBlock CreateSpruceDoorBlock()
        {
            // The spruce door uses the same hardness 3 as the oak door, with its own texture.
            return Setup(new DoorBlock(193, BlockMaterial.Wood), 3f, 0f, LangResources.Blocks.SpruceDoor, "door_spruce", ItemCategory.Door, true);
        }

        public DoorBlock CreateBirchDoorBlock()
        {
            return Setup(new DoorBlock(194, BlockMaterial.Wood), 3f, 0f, LangResources.Blocks.BirchDoor, "door_birch", ItemCategory.Door, true);
        }

        public DoorBlock CreateJungleDoorBlock()
        {
            return Setup(new DoorBlock(195, BlockMaterial.Wood), 3f, 0f, LangResources.Blocks.JungleDoor, "door_jungle", ItemCategory.Door, true);
        }
    }
}
