/*
 * Holds the block registry, a 256-slot array indexed by block id. The constructor fills it once by
 * asking the block factory for each block type and passing each one through AddBlock. AddBlock
 * stores the block, refreshes its localization, registers its texture with the atlas resources and
 * initializes its builder from the builder factory. Lookups go either by numeric id, where 0
 * yields null and 255 the shared stub block, or by name through a linear scan. Two static
 * byte-keyed tables sit beside the registry and are not read by the instance code here.
 */
using System.Collections.Generic;
using Planet.Model.Atlas;
using Planet.Model.Map.Block.Builder;
using Planet.Model.Map.Block.Data;
using Planet.Model.Map.Block.Material;
using Planet.Tools;

namespace Planet.Model.Map.Block
{
	public class BlockSet : IBlockSet
	{
	    private readonly IBlockFactory _blockFactory;
	    private readonly IBlockBuilderFactory _blockBuilderFactory;
	    private readonly IAtlasResources _atlasResources;

		/// <summary>
		/// Static table shared by every BlockSet, mapping byte keys to int values.
		/// </summary>
		public static readonly Dictionary<byte, int> Luminous = new Dictionary<byte, int>
		{
			{ 50, 14 },
			{ 62, 13 },
			{ 91, 15 },
			{ 89, 15 },
			{ 10, 15 },
			{ 11, 15 }
		};
        
        /// <summary>
        /// Static and shared by every BlockSet. The id indexer returns it for id 255 whatever
        /// _blocks[255] holds.
        /// </summary>
        public static Block StubBlock = new Block(255, BlockMaterial.Unused).SetDontAddToPalette(true);

        /// <summary>
        /// The constructor runs Init directly, so the three dependencies must be ready to create,
        /// texture and build blocks at construction time.
        /// </summary>
        public BlockSet(IBlockFactory blockFactory, IBlockBuilderFactory blockBuilderFactory, IAtlasResources atlasResources)
        {
            _blockFactory = blockFactory;
            _blockBuilderFactory = blockBuilderFactory;
            _atlasResources = atlasResources;

			Init();
        }

        /// <summary>
        /// Field initializers run before the constructor body, so this array exists by the time the
        /// constructor calls Init, even though it is declared below the constructor.
        /// </summary>
        private readonly Block[] _blocks = new Block[256];

        /// <summary>
        /// Static table mapping byte keys to byte values; the instance code does not read it.
        /// </summary>
        public static readonly Dictionary<byte, byte> BlockToItemMap = new Dictionary<byte, byte>
        {
            { 26, 232 },
            { 64, 214 },
            { 71, 220 },
            { 193, 247 },
            { 194, 248 },
            { 195, 249 }
        };

        /// <summary>
        /// Each call stores its block at that block's own Id, so list order decides nothing except
        /// when two blocks share an Id, in which case the later call overwrites the earlier one.
        /// </summary>
        private void Init()
        {
            AddBlock(_blockFactory.CreateStoneBlock());
            AddBlock(_blockFactory.CreateDirtWithGrassBlock());
            AddBlock(_blockFactory.CreateDirtBlock());
            AddBlock(_blockFactory.CreateCobbleBlock());
            AddBlock(_blockFactory.CreateWoodenPlanksBlock());
            AddBlock(_blockFactory.CreateBedrockBlock());
            AddBlock(_blockFactory.CreateWaterBlock());
            AddBlock(_blockFactory.CreateStillWaterBlock());
            AddBlock(_blockFactory.CreateLavaBlock());
            AddBlock(_blockFactory.CreateStillLavaBlock());
            AddBlock(_blockFactory.CreateSandBlock());
            AddBlock(_blockFactory.CreateGravelBlock());
            AddBlock(_blockFactory.CreateIronOreBlock());
            AddBlock(_blockFactory.CreateCoalOreBlock());
            AddBlock(_blockFactory.CreateLogBlock());
            AddBlock(_blockFactory.CreateLeavesBlock());
            AddBlock(_blockFactory.CreateSpongeBlock());
            AddBlock(_blockFactory.CreateGlassBlock());
            AddBlock(_blockFactory.CreateLapisLazuliOreBlock());
            AddBlock(_blockFactory.CreateLapisLazuliBlock());
            AddBlock(_blockFactory.CreateDispenserBlock());
            AddBlock(_blockFactory.CreateSandStoneBlock());
            AddBlock(_blockFactory.CreateNoteBlock());
            AddBlock(_blockFactory.CreateGrassBlock());
            AddBlock(_blockFactory.CreateDeadBushBlock());
            AddBlock(_blockFactory.CreateWoolBlock());
            AddBlock(_blockFactory.CreateDandelionBlock());
            AddBlock(_blockFactory.CreatePoppyBlock());
            AddBlock(_blockFactory.CreateBrownMushroomBlock());
            AddBlock(_blockFactory.CreateRedMushroomBlock());
            AddBlock(_blockFactory.CreateGoldBlock());
            AddBlock(_blockFactory.CreateIronBlock());
            AddBlock(_blockFactory.CreateDoubleSlabBlock());
            AddBlock(_blockFactory.CreateSlabBlock());
            AddBlock(_blockFactory.CreateDoubleWoodSlabBlock());
            AddBlock(_blockFactory.CreateWoodSlabBlock());
            AddBlock(_blockFactory.CreateBrickBlock());
            AddBlock(_blockFactory.CreateTntBlock());
            AddBlock(_blockFactory.CreateBookshelfBlock());
            AddBlock(_blockFactory.CreateMossStoneBlock());
            AddBlock(_blockFactory.CreateObsidianBlock());
            AddBlock(_blockFactory.CreateTorchBlock());
            AddBlock(_blockFactory.CreateChestBlock());
            AddBlock(_blockFactory.CreateDiamondOreBlock());
            AddBlock(_blockFactory.CreateDiamondBlock());
            AddBlock(_blockFactory.CreateWorkbenchBlock());
            AddBlock(_blockFactory.CreateCropsBlock());
            AddBlock(_blockFactory.CreateFarmlandBlock());
            AddBlock(_blockFactory.CreateFurnaceBlock());
            AddBlock(_blockFactory.CreateActiveFurnaceBlock());
            AddBlock(_blockFactory.CreateWoodDoorBlock());
            AddBlock(_blockFactory.CreateLadderBlock());
            AddBlock(_blockFactory.CreateIronDoorBlock());
            AddBlock(_blockFactory.CreateRedstoneOreBlock());
            AddBlock(_blockFactory.CreateSnowPlateBlock());
            AddBlock(_blockFactory.CreateIceBlock());
            AddBlock(_blockFactory.CreateSnowBlock());
            AddBlock(_blockFactory.CreateCactusBlock());
            AddBlock(_blockFactory.CreateClayBlock());
            AddBlock(_blockFactory.CreateSugarCaneBlock());
            AddBlock(_blockFactory.CreateJukeBoxBlock());
            AddBlock(_blockFactory.CreatePumpkinBlock());
            AddBlock(_blockFactory.CreateNetherrackBlock());
            AddBlock(_blockFactory.CreateSoulSandBlock());
            AddBlock(_blockFactory.CreateGlowStoneBlock());
            AddBlock(_blockFactory.CreateJackOLanternBlock());
            AddBlock(_blockFactory.CreateSilverFishBlock());
            AddBlock(_blockFactory.CreateStoneBrickBlock());
            AddBlock(_blockFactory.CreateMelonBlock());
            AddBlock(_blockFactory.CreatePumpkinStemBlock());
            AddBlock(_blockFactory.CreateMeloneStemBlock());
            AddBlock(_blockFactory.CreateVinesBlock());
            AddBlock(_blockFactory.CreateMyceliumBlock());
            AddBlock(_blockFactory.CreateNetherBrickBlock());
            AddBlock(_blockFactory.CreateEmeraldOreBlock());
            // Planted by the carrot and potato items.
            AddBlock(_blockFactory.CreateCarrotBlock());
            AddBlock(_blockFactory.CreatePotatoBlock());
            AddBlock(_blockFactory.CreateTrapDoorBlock());
            AddBlock(_blockFactory.CreateFenceBlock());
            AddBlock(_blockFactory.CreateFenceGateBlock());
            AddBlock(_blockFactory.CreateWoodStairsBlock());
            AddBlock(_blockFactory.CreateStoneStairsBlock());
            AddBlock(_blockFactory.CreateBrickStairsBlock());
            AddBlock(_blockFactory.CreateNetherBrickStairsBlock());
            AddBlock(_blockFactory.CreateStoneBrickStairsBlock());
            AddBlock(_blockFactory.CreateSandstoneStairsBlock());
            AddBlock(_blockFactory.CreateSpruceWoodStairsBlock());
            AddBlock(_blockFactory.CreateBirchWoodStairsBlock());
            AddBlock(_blockFactory.CreateJungleWoodStairsBlock());
            AddBlock(_blockFactory.CreateSpruceDoorBlock());
            AddBlock(_blockFactory.CreateBirchDoorBlock());
            AddBlock(_blockFactory.CreateJungleDoorBlock());
        }

        void AddBlock(Block block)
        {
            // Stores the block first, so the three setup calls below run on the registered
            // instance; an Id outside 0..255 throws here.
            _blocks[block.Id] = block;
            _blocks[block.Id].UpdateLocalization();
            _blocks[block.Id].RegisterTexture(_atlasResources);
            _blocks[block.Id].InitBuilder(_blockBuilderFactory);
        }
        
        /// <summary>
        /// Ids outside 0..255 throw IndexOutOfRangeException from the array access. An id in range
        /// with no registered block returns null.
        /// </summary>
        public Block this[int id]
        {
            get
            {
                // Id 0 never resolves to a block; ChunkletBuilder relies on the null to skip such
                // cells.
                if (id == 0)
                    return null;
                if (id == 255)
                    return StubBlock;

                var block = _blocks[id];

                return block;
            }
        }

        public Block this[string name]
        {
            get
            {
                // Compares GetName(0) of each registered block and returns the first match, so if
                // two blocks share a name, the lower id wins.
                for (var i = 0; i < _blocks.Length; i++)
                {
                    var block = _blocks[i];
                    if (block != null && block.GetName(0) == name)
                        return block;
                }

                // Unknown names log a warning and return null instead of throwing.
                Logger.LogWarning("Unknown block name: ", name);
                return null;
            }
        }

        public int BlocksCount
        {
            // Always 256, the slot count, not the number of registered blocks.
            get { return _blocks.Length; }
        }

        public IAtlasResources AtlasResources
        {
            get { return _atlasResources; }
        }

        public bool IsPresent(int id)
        {
            // -1 is rejected before the array access, so it returns false rather than throwing;
            // other negative ids, or ids of 256 and above, still reach the array and throw.
            // IsPresent(255) is false even though the indexer returns StubBlock for 255.
            return id != 0 &&
                   id != -1 &&
                   id != 255 &&
                   _blocks[id] != null;
        }
	}
}
