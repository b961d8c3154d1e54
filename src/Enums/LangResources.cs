/*
 * Gives the rest of the game one static place to get display text and fixed identifiers. Each text
 * member is a read-only property whose getter passes a hard-coded key and sheet title to
 * LanguageWrapper.Get on every read. Nothing is cached here, so the string returned is whatever
 * that call yields at the moment of access. The nested classes group keys by sheet, and each class
 * passes its own name as the sheet title, except OnlineHelp, which passes "OnlineHelpWindow".
 * Blocks and Items work differently: their members are plain string fields set at type
 * initialization and never looked up. SwitchLanguage forwards to Language and keeps no state of
 * its own.
 */
using Planet.Enums;
using Planet.Tools;
using UnityEngine;

namespace Planet.Enums
{
    /// <summary>
    /// Outer holder for the lookup entry points and the nested groups. It is not static, but every
    /// member is static, so an instance would add nothing. Callers reach text as
    /// LangResources.Group.Member, for example LangResources.Common.Play, which calls
    /// LanguageWrapper.Get("Play", "Common").
    /// </summary>
    public class LangResources
    {
        /// <summary>
        /// Passes both arguments unchanged to LanguageWrapper.Get, key first and sheet title
        /// second. Use this for keys that have no property below. Swapping the two arguments asks
        /// for a different pair. Despite the plural parameter name, the properties pass a single
        /// sheet title here, such as "Errors". Get("Ok", "Windows") is equivalent to reading
        /// Windows.Ok.
        /// </summary>
        public static string Get(string key, string sheetTitles)
        {
            return LanguageWrapper.Get(key, sheetTitles);
        }

        /// <summary>
        /// Only forwards the language name to Language.SwitchLanguage; this class stores no
        /// language of its own. Strings already returned by earlier property reads are unchanged
        /// objects held by their callers. Any label that copied one must read the property again
        /// after this call to pick up text for the new language, if LanguageWrapper then yields it.
        /// </summary>
        public static void SwitchLanguage(string language)
        {
            Language.SwitchLanguage(language);
        }

        /// <summary>
        /// Text for failed server actions, all read from the "ActionErrors" sheet. Every key in
        /// this class is exactly the property name, so the entry to edit for a member has the
        /// member's own name. The class is not static, but all of its members are static
        /// properties, so no instance state exists.
        /// </summary>
        public class ActionErrors
        {
            /// <summary>
            /// Each access performs a fresh lookup and returns no cached value. A caller that shows
            /// this text repeatedly pays for one LanguageWrapper.Get per read. Such a caller can
            /// store the result, but only until the language changes.
            /// </summary>
            public static string BadCredentials
            {
                get { return LanguageWrapper.Get("BadCredentials", "ActionErrors"); }
            }

            /// <summary>
            /// BannedUser and PermanentlyBannedUser are separate keys in the same sheet, so each
            /// has its own text. Callers choose which one to show; this class does not decide.
            /// </summary>
            public static string BannedUser
            {
                get { return LanguageWrapper.Get("BannedUser", "ActionErrors"); }
            }

            public static string PermanentlyBannedUser
            {
                get { return LanguageWrapper.Get("PermanentlyBannedUser", "ActionErrors"); }
            }

            public static string BasementNotSpecified
            {
                get { return LanguageWrapper.Get("BasementNotSpecified", "ActionErrors"); }
            }

            public static string BlockReplacement
            {
                get { return LanguageWrapper.Get("BlockReplacement", "ActionErrors"); }
            }

            /// <summary>
            /// The key "DoubleLogin" is read from the "ActionErrors" sheet only. None of the
            /// Errors-sheet login texts below are consulted here.
            /// </summary>
            public static string DoubleLogin
            {
                get { return LanguageWrapper.Get("DoubleLogin", "ActionErrors"); }
            }

            public static string IllegalBasement
            {
                get { return LanguageWrapper.Get("IllegalBasement", "ActionErrors"); }
            }

            public static string IllegalBlockPosition
            {
                get { return LanguageWrapper.Get("IllegalBlockPosition", "ActionErrors"); }
            }

            public static string ImmutableBlock
            {
                get { return LanguageWrapper.Get("ImmutableBlock", "ActionErrors"); }
            }

            public static string InternalServer
            {
                get { return LanguageWrapper.Get("InternalServer", "ActionErrors"); }
            }

            public static string InvalidBlockData
            {
                get { return LanguageWrapper.Get("InvalidBlockData", "ActionErrors"); }
            }

            public static string InvalidBlockIndex
            {
                get { return LanguageWrapper.Get("InvalidBlockIndex", "ActionErrors"); }
            }

            public static string InvalidBlockType
            {
                get { return LanguageWrapper.Get("InvalidBlockType", "ActionErrors"); }
            }

            public static string InvalidDeviceId
            {
                get { return LanguageWrapper.Get("InvalidDeviceId", "ActionErrors"); }
            }

            public static string InvalidPlayerPosition
            {
                get { return LanguageWrapper.Get("InvalidPlayerPosition", "ActionErrors"); }
            }

            public static string InvalidRequest
            {
                get { return LanguageWrapper.Get("InvalidRequest", "ActionErrors"); }
            }

            public static string InvalidTeleportPosition
            {
                get { return LanguageWrapper.Get("InvalidTeleportPosition", "ActionErrors"); }
            }

            public static string InvalidUsername
            {
                get { return LanguageWrapper.Get("InvalidUsername", "ActionErrors"); }
            }

            /// <summary>
            /// The key keeps the exact spelling "NonsubscribedChunk". Renaming the property is
            /// harmless, but changing the string literal makes the lookup read a different entry.
            /// </summary>
            public static string NonsubscribedChunk
            {
                get { return LanguageWrapper.Get("NonsubscribedChunk", "ActionErrors"); }
            }

            public static string PutBlockDistanceExceeded
            {
                get { return LanguageWrapper.Get("PutBlockDistanceExceeded", "ActionErrors"); }
            }

            public static string PutBlockFailed
            {
                get { return LanguageWrapper.Get("PutBlockFailed", "ActionErrors"); }
            }

            public static string SpawnZoneRestriction
            {
                get { return LanguageWrapper.Get("SpawnZoneRestriction", "ActionErrors"); }
            }

            public static string SubscribedChunksLimitReached
            {
                get { return LanguageWrapper.Get("SubscribedChunksLimitReached", "ActionErrors"); }
            }

            public static string UserNotLoggedIn
            {
                get { return LanguageWrapper.Get("UserNotLoggedIn", "ActionErrors"); }
            }

            public static string UsernameExists
            {
                get { return LanguageWrapper.Get("UsernameExists", "ActionErrors"); }
            }

            /// <summary>
            /// This "DeviceBanned" entry belongs to the "ActionErrors" sheet and is distinct from
            /// Errors.ErrorLoginDeviceBannedFormat and Errors.ErrorLoginDeviceIdBlacklisted.
            /// Editing one of them does not affect the others.
            /// </summary>
            public static string DeviceBanned
            {
                get { return LanguageWrapper.Get("DeviceBanned", "ActionErrors"); }
            }

            public static string UserRemoved
            {
                get { return LanguageWrapper.Get("UserRemoved", "ActionErrors"); }
            }

            public static string TooManyRequests
            {
                get { return LanguageWrapper.Get("TooManyRequests", "ActionErrors"); }
            }

            public static string RestoreSessionFailed
            {
                get { return LanguageWrapper.Get("RestoreSessionFailed", "ActionErrors"); }
            }

            public static string ModifyRentChunkRestriction
            {
                get { return LanguageWrapper.Get("ModifyRentChunkRestriction", "ActionErrors"); }
            }

            /// <summary>
            /// Last member of ActionErrors. Any new action error added here must pass
            /// "ActionErrors" as the second argument, or it will read from another sheet.
            /// </summary>
            public static string PrivateChunkPubBlockRestriction
            {
                get { return LanguageWrapper.Get("PrivateChunkPubBlockRestriction", "ActionErrors"); }
            }
        }

        /// <summary>
        /// Block identifiers, not display text. These are public static string fields, neither
        /// const nor readonly. Their values come from initializers and are never passed through
        /// LanguageWrapper, so they do not change with the language. Any code can assign to them,
        /// and an assignment changes the value for every later reader. The values mix upper snake
        /// case, such as "BEDROCK", with mixed case, such as "Asphalt". The == operator on strings
        /// is ordinal and case-sensitive, so "ASPHALT" would not equal Asphalt.
        /// </summary>
        public class Blocks
        {
            public static string AcaciaLeaves = "ACACIA_LEAVES";
            /// <summary>
            /// Mixed-case value, unlike most neighbours. Compare against the field itself rather
            /// than a retyped literal, so the casing always matches.
            /// </summary>
            public static string Asphalt = "Asphalt";
            public static string Bale = "BALE";
            /// <summary>
            /// Holds "BED", the same string as Items.Bed. An equality test cannot tell a block id
            /// from an item id with this value.
            /// </summary>
            public static string Bed = "BED";
            public static string BedRock = "BEDROCK";
            public static string BigBricks = "BigBricks";
            public static string BigStoneBricks = "BigStoneBricks";
            public static string BirchLeaves = "BIRCH_LEAVES";
            public static string BlackBricks = "BlackBricks";
            public static string BlackRock = "BLACK_ROCK";
            public static string BookShelf = "BOOKSHELF";
            public static string BrickBlock = "BRICKS";
            public static string BronzePlate = "BronzePlate";
            public static string BrownMushroom = "BROWN_MUSHROOM";
            public static string Cactus = "CACTUS";
            /// <summary>
            /// "CARROT" here differs only by case from Items.Carrot ("Carrot"). The two fields
            /// never compare equal with ==.
            /// </summary>
            public static string Carrot = "CARROT";
            /// <summary>
            /// SpruceDoor, BirchDoor and JungleDoor hold the same strings as the Items fields of
            /// the same names. Matching on the value alone will not show which class it came from.
            /// </summary>
            public static string SpruceDoor = "SPRUCE_DOOR";
            public static string BirchDoor = "BIRCH_DOOR";
            public static string JungleDoor = "JUNGLE_DOOR";
            public static string Chest = "CHEST";
            public static string ChiseledSandstone = "CHISELED_SANDSTONE";
            public static string ChiseledStoneBrick = "CHISELED_STONE_BRICK";
            public static string ChiseledStoneBrickMonsterEgg = "CHISELED_STONE_BRICK_MONSTER_EGG";
            public static string Clay = "CLAY";
            public static string Coal = "COAL";
            public static string CobbleStone = "COBBLESTONE";
            public static string CobblestoneMonsterEgg = "COBBLESTONE_MONSTER_EGG";
            public static string CrackedStoneBrick = "CRACKED_STONE_BRICK";
            public static string CrackedStoneBrickMonsterEgg = "CRACKED_STONE_BRICK_MONSTER_EGG";
            public static string Crops = "CROPS";
            public static string DalleRed = "DALLE_RED";
            public static string Dandelion = "Dandelion";
            public static string DarkBricks = "DarkBricks";
            public static string DarkOakLeaves = "DARK_OAK_LEAVES";
            public static string DeadBush = "DeadBush";
            public static string DecoratedStone = "DecoratedStone";
            /// <summary>
            /// DiamondBlock, GoldBlock and IronBlock put the material last in their values
            /// ("BLOCK_OF_DIAMOND") while the field names put it first. Search by the value string,
            /// not the field name, when tracing where an id is used.
            /// </summary>
            public static string DiamondBlock = "BLOCK_OF_DIAMOND";
            public static string DiamondOre = "DIAMOND_ORE";
            public static string Dirt = "DIRT";
            public static string DirtRoad = "DirtRoad";
            public static string DirtWithGrassBlock = "DIRT_WITH_GRASS";
            public static string Dispenser = "DISPENSER";
            public static string DoubleSlab = "DOUBLE_SLAB";
            /// <summary>
            /// Emerald and EmeraldBlock both hold "EMERALD". A test against either field is true
            /// for both, so they cannot be told apart by value.
            /// </summary>
            public static string Emerald = "EMERALD";
            public static string ExtrudedBricks = "ExtrudedBricks";
            public static string Farmland = "FARMLAND";
            public static string Fern = "Fern";
            public static string Furnace = "FURNACE";
            /// <summary>
            /// FurnaceActive is a separate string from Furnace. A check for one does not match the
            /// other. IronDoorOpen and WoodenDoorOpen likewise differ from their plain door fields.
            /// </summary>
            public static string FurnaceActive = "FURNACE_ACTIVE";
            public static string Glass = "GLASS";
            public static string GlowStone = "GLOW_STONE";
            public static string Gold = "GOLD";
            public static string GoldBlock = "BLOCK_OF_GOLD";
            public static string Grass = "GRASS";
            public static string Gravel = "GRAVEL";
            public static string Ice = "ICE";
            public static string InlaidBrick = "INLAID_BRICK";
            public static string InlaidMarble = "INLAID_MARBLE";
            public static string Iron = "IRON";
            public static string IronBars = "IRON_BARS";
            public static string IronBlock = "BLOCK_OF_IRON";
            public static string IronDoor = "IRON_DOOR";
            public static string IronDoorOpen = "IRON_DOOR_OPEN";
            public static string JukeBox = "JUKEBOX";
            public static string JungleLeaves = "JUNGLE_LEAVES";
            public static string Ladder = "LADDER";
            public static string LanternPumpkin = "LANTERN_PUMPKIN";
            public static string LapisBlock = "LAPISBLOCK";
            public static string LapisOre = "LAPISORE";
            public static string Lava = "LAVA";
            public static string LightGrayBricks = "LightGrayBricks";
            public static string MalachiteBlock = "MalachiteBlock";
            public static string Marble = "MARBLE";
            public static string MelonBlock = "MELON";
            public static string MelonStem = "MELON_STEM";
            public static string MetalContainer = "MetalContainer";
            public static string MossStone = "MOSSSTONE";
            public static string MossStone2 = "MOSSSTONE2";
            public static string MossyBrick = "MOSSY_BRICK";
            /// <summary>
            /// MossyStoneBrick and StoneBrickMossy both hold "STONEBRICKMOSSY". Either field works
            /// in a comparison, and both match the same id.
            /// </summary>
            public static string MossyStoneBrick = "STONEBRICKMOSSY";
            public static string MossyStoneBrickMonsterEgg = "MOSSY_STONE_BRICK_MONSTER_EGG";
            public static string MyceliumBlock = "MYCELIUM_BLOCK";
            public static string NetherBrick = "NETHER_BRICK";
            public static string NetherRack = "NETHERRACK";
            public static string NoteBlock = "NOTEBLOCK";
            /// <summary>
            /// OakLeaves holds "LEAVES" with no wood prefix, while the other leaf fields include
            /// one, such as "BIRCH_LEAVES". Code that builds leaf ids from a wood name would not
            /// produce this value.
            /// </summary>
            public static string OakLeaves = "LEAVES";
            public static string Obsidian = "OBSIDIAN";
            public static string Obsidian2 = "OBSIDIAN2";
            public static string Onyx = "Onyx";
            public static string PavingStone = "PAVING_STONE";
            public static string Potato = "POTATO";
            public static string Pumpkin = "PUMPKIN";
            public static string PumpkinStem = "PUMPKIN_STEM";
            public static string RedMushroom = "RED_MUSHROOM";
            public static string RedStoneOre = "REDSTONE_ORE";
            public static string ReliefStone = "ReliefStone";
            public static string Poppy = "Poppy";
            public static string Sand = "SAND";
            public static string SandStone = "SANDSTONE";
            public static string Slab = "SLAB";
            /// <summary>
            /// The field name and its value use different words ("PAVING_SANDSTONE"). Lookups by
            /// value must use the value, not a string derived from the field name.
            /// </summary>
            public static string SmoothSandStone = "PAVING_SANDSTONE";
            public static string Snow = "SNOW";
            public static string SnowBlock = "SNOW_BLOCK";
            /// <summary>
            /// The value is the literal "SOULDSAND". Code matching on the field name's spelling
            /// would miss it, so compare with the field.
            /// </summary>
            public static string SoulSand = "SOULDSAND";
            public static string Sponge = "SPONGE";
            public static string SpruceLeaves = "SPRUCE_LEAVES";
            public static string SteelPlate = "SteelPlate";
            public static string StillLava = "STILL_LAVA";
            public static string StillWater = "STILL_WATER";
            public static string StoneBlock = "STONE";
            public static string StoneBrick = "STONE_BRICK";
            public static string StoneBrickMonsterEgg = "STONE_BRICK_MONSTER_EGG";
            public static string StoneBrickMossy = "STONEBRICKMOSSY";
            public static string StoneMonsterEgg = "STONE_MONSTER_EGG";
            public static string StonePlate = "StonePlate";
            public static string StoneTile = "StoneTile";
            public static string StoneWork = "STONEWORK";
            public static string SugarCane = "SUGAR_CANE";
            public static string Tabling = "Tabling";
            public static string TallGrass = "TallGrass";
            public static string Tile = "TILE";
            public static string TntBlock = "TNT";
            public static string Torch = "TORCH";
            public static string Fence = "FENCE";
            public static string Vines = "VINES_BLOCK";
            public static string Wallpaper = "WALLPAPER";
            public static string Water = "WATER";
            public static string WoodAcacia = "WOOD_ACACIA";
            public static string WoodAcaciaPlanks = "WOODEN_ACACIA_PLANKS";
            public static string WoodBirch = "WOOD_BIRCH";
            public static string WoodBirchPlanks = "WOODEN_BIRCH_PLANKS";
            public static string WoodDarkOak = "WOOD_DARK_OAK";
            public static string WoodDarkOakPlanks = "WOODEN_DARK_OAK_PLANKS";
            public static string WoodJungle = "WOOD_JUNGLE";
            public static string WoodJunglePlanks = "WOODEN_JUNGLE_PLANKS";
            public static string WoodOak = "WOOD_OAK";
            /// <summary>
            /// WoodOakPlanks and WoodenPlanks both hold "WOODEN_PLANKS", so the two fields are
            /// interchangeable in comparisons.
            /// </summary>
            public static string WoodOakPlanks = "WOODEN_PLANKS";
            public static string WoodSpruce = "WOOD_SPRUCE";
            public static string WoodSprucePlanks = "WOODEN_SPRUCE_PLANKS";
            public static string WoodenDoor = "WOODEN_DOOR";
            public static string WoodenDoorOpen = "WOODEN_DOOR_OPEN";
            public static string WoodenPlanks = "WOODEN_PLANKS";
            public static string Wool = "WOOL";
            public static string WoolBlack = "WOOL_BLACK";
            public static string WoolBlue = "WOOL_BLUE";
            public static string WoolBrown = "WOOL_BROWN";
            public static string WoolCyan = "WOOL_CYAN";
            public static string WoolGreen = "WOOL_GREEN";
            public static string WoolGrey = "WOOL_GREY";
            public static string WoolLightBlue = "WOOL_LIGHT_BLUE";
            public static string WoolLightGrey = "WOOL_LIGHT_GREY";
            public static string WoolLime = "WOOL_LIME";
            public static string WoolMagenta = "WOOL_MAGENTA";
            public static string WoolOrange = "WOOL_ORANGE";
            public static string WoolPink = "WOOL_PINK";
            public static string WoolPurple = "WOOL_PURPLE";
            public static string WoolRed = "WOOL_RED";
            public static string WoolYellow = "WOOL_YELLOW";
            public static string WorkBench = "WORKBENCH";
            public static string TrapDoor = "TRAP_DOOR";
            public static string IronTrapDoor = "IRON_TRAP_DOOR";
            public static string EmeraldBlock = "EMERALD";
            public static string FenceGate = "FENCE_GATE";
            public static string WoodStairs = "WOOD_STAIRS";
            /// <summary>
            /// StoneStairs holds "COBBLE_STONE_STAIRS". The value carries a word the field name
            /// lacks, so search by value when tracing its use.
            /// </summary>
            public static string StoneStairs = "COBBLE_STONE_STAIRS";
            public static string BrickStairs = "BRICK_STAIRS";
            public static string NetherBrickStairs = "NETHER_BRICK_STAIRS";
            public static string StoneBrickStairs = "STONE_BRICK_STAIRS";
            public static string SandstoneStairs = "SANDSTONE_STAIRS";
            public static string SpruceWoodStairs = "SPRUCE_WOOD_STAIRS";
            public static string BirchWoodStairs = "BIRCH_WOOD_STAIRS";
            /// <summary>
            /// Last block id. A new field needs a value distinct from every existing one unless two
            /// names are meant to match the same id, as at the pairs noted above.
            /// </summary>
            public static string JungleWoodStairs = "JUNGLE_WOOD_STAIRS";
        }

        /// <summary>
        /// Shared UI words read from the "Common" sheet, with each key equal to its property name.
        /// This static class has a property named Options while LangResources also has a nested
        /// class Options. Inside Common, the name means this property. Elsewhere,
        /// LangResources.Options means the class and LangResources.Common.Options means this text.
        /// </summary>
        public static class Common
        {
            public static string Connecting
            {
                get { return LanguageWrapper.Get("Connecting", "Common"); }
            }

            public static string Teleportation
            {
                get { return LanguageWrapper.Get("Teleportation", "Common"); }
            }

            public static string Respawning
            {
                get { return LanguageWrapper.Get("Respawning", "Common"); }
            }

            public static string Help
            {
                get { return LanguageWrapper.Get("Help", "Common"); }
            }

            public static string Options
            {
                get { return LanguageWrapper.Get("Options", "Common"); }
            }

            public static string Play
            {
                get { return LanguageWrapper.Get("Play", "Common"); }
            }

            public static string Players
            {
                get { return LanguageWrapper.Get("Players", "Common"); }
            }

            public static string Skin
            {
                get { return LanguageWrapper.Get("Skin", "Common"); }
            }

            public static string Start
            {
                get { return LanguageWrapper.Get("Start", "Common"); }
            }

            /// <summary>
            /// The key "Teleport" also appears in Messages.Teleport, but with sheet "Messages".
            /// Only the sheet title separates the two, so they can hold different text and editing
            /// one leaves the other unchanged.
            /// </summary>
            public static string Teleport
            {
                get { return LanguageWrapper.Get("Teleport", "Common"); }
            }

            public static string You
            {
                get { return LanguageWrapper.Get("You", "Common"); }
            }

            public static string No
            {
                get { return LanguageWrapper.Get("No", "Common"); }
            }

            public static string Yes
            {
                get { return LanguageWrapper.Get("Yes", "Common"); }
            }

            /// <summary>
            /// ReviewNow, Later and ReviewGame are three independent keys. A dialog that shows them
            /// together makes three separate lookups, one per read.
            /// </summary>
            public static string ReviewNow
            {
                get { return LanguageWrapper.Get("ReviewNow", "Common"); }
            }

            public static string Later
            {
                get { return LanguageWrapper.Get("Later", "Common"); }
            }

            public static string ReviewGame
            {
                get { return LanguageWrapper.Get("ReviewGame", "Common"); }
            }

            public static string Reconnect
            {
                get { return LanguageWrapper.Get("Reconnect", "Common"); }
            }

            public static string Map
            {
                get { return LanguageWrapper.Get("Map", "Common"); }
            }

            public static string ClearChat
            {
                get { return LanguageWrapper.Get("ClearChat", "Common"); }
            }

            public static string PlayersList
            {
                get { return LanguageWrapper.Get("PlayersList", "Common"); }
            }

            public static string BackToGame
            {
                get { return LanguageWrapper.Get("BackToGame", "Common"); }
            }

            public static string QuitToTitle
            {
                get { return LanguageWrapper.Get("QuitToTitle", "Common"); }
            }

            public static string Refresh
            {
                get { return LanguageWrapper.Get("Refresh", "Common"); }
            }

            public static string InviteFriends
            {
                get { return LanguageWrapper.Get("InviteFriends", "Common"); }
            }

            /// <summary>
            /// Last Common member. New entries must pass "Common" as the sheet, or they will be
            /// looked up elsewhere.
            /// </summary>
            public static string Done
            {
                get { return LanguageWrapper.Get("Done", "Common"); }
            }
        }

        /// <summary>
        /// Error text read from the "Errors" sheet, with each key equal to its property name. Many
        /// login failures share the ErrorLogin prefix. These are separate from the ActionErrors
        /// sheet even where the subjects look alike.
        /// </summary>
        public class Errors
        {
            public static string BadWord
            {
                get { return LanguageWrapper.Get("BadWord", "Errors"); }
            }

            public static string Error
            {
                get { return LanguageWrapper.Get("Error", "Errors"); }
            }

            public static string ErrorConnection
            {
                get { return LanguageWrapper.Get("ErrorConnection", "Errors"); }
            }

            public static string ErrorConnectionLost
            {
                get { return LanguageWrapper.Get("ErrorConnectionLost", "Errors"); }
            }

            public static string ErrorLoginBadWord
            {
                get { return LanguageWrapper.Get("ErrorLoginBadWord", "Errors"); }
            }

            /// <summary>
            /// The name ends in Format, but the getter does no formatting. It returns the looked-up
            /// string as is, and filling in any values is the caller's work.
            /// ErrorLoginIpBannedFormat below behaves the same way.
            /// </summary>
            public static string ErrorLoginDeviceBannedFormat
            {
                get { return LanguageWrapper.Get("ErrorLoginDeviceBannedFormat", "Errors"); }
            }

            /// <summary>
            /// ErrorLoginDeviceIdBlacklisted is a different key from ErrorLoginDeviceBannedFormat.
            /// Each is looked up on its own and neither falls back to the other here.
            /// </summary>
            public static string ErrorLoginDeviceIdBlacklisted
            {
                get { return LanguageWrapper.Get("ErrorLoginDeviceIdBlacklisted", "Errors"); }
            }

            public static string ErrorLoginIpBannedFormat
            {
                get { return LanguageWrapper.Get("ErrorLoginIpBannedFormat", "Errors"); }
            }

            public static string ErrorLoginIpBlacklisted
            {
                get { return LanguageWrapper.Get("ErrorLoginIpBlacklisted", "Errors"); }
            }

            public static string ErrorLoginNameForbidden
            {
                get { return LanguageWrapper.Get("ErrorLoginNameForbidden", "Errors"); }
            }

            public static string ErrorLoginNullPlayerName
            {
                get { return LanguageWrapper.Get("ErrorLoginNullPlayerName", "Errors"); }
            }

            public static string ErrorLoginTooLong
            {
                get { return LanguageWrapper.Get("ErrorLoginTooLong", "Errors"); }
            }

            public static string ErrorLoginUnknownError
            {
                get { return LanguageWrapper.Get("ErrorLoginUnknownError", "Errors"); }
            }

            public static string InvalidChatMessage
            {
                get { return LanguageWrapper.Get("InvalidChatMessage", "Errors"); }
            }

            public static string TeleportInvalidCoordinates
            {
                get { return LanguageWrapper.Get("TeleportInvalidCoordinates", "Errors"); }
            }

            public static string EnterRoomFailed
            {
                get { return LanguageWrapper.Get("EnterRoomFailed", "Errors"); }
            }

            /// <summary>
            /// StorePurchaseError, ServerPurchaseError and StoreError are three distinct keys.
            /// Which one appears depends on which property the caller reads; this class does no
            /// classification.
            /// </summary>
            public static string StorePurchaseError
            {
                get { return LanguageWrapper.Get("StorePurchaseError", "Errors"); }
            }

            public static string ServerPurchaseError
            {
                get { return LanguageWrapper.Get("ServerPurchaseError", "Errors"); }
            }

            public static string StoreError
            {
                get { return LanguageWrapper.Get("StoreError", "Errors"); }
            }

            public static string AlreadyPurchased
            {
                get { return LanguageWrapper.Get("AlreadyPurchased", "Errors"); }
            }

            /// <summary>
            /// Last Errors member. It reads "ErrorLoginNicknameAlreadyInUse" from "Errors", which
            /// is separate from ActionErrors.UsernameExists in the "ActionErrors" sheet.
            /// </summary>
            public static string ErrorLoginNicknameAlreadyInUse
            {
                get { return LanguageWrapper.Get("ErrorLoginNicknameAlreadyInUse", "Errors"); }
            }
        }

        /// <summary>
        /// Item identifiers, built the same way as Blocks: mutable public static string fields with
        /// fixed initial values, never localized. Several values repeat Blocks values exactly
        /// ("BED", "SPRUCE_DOOR", "IRON_DOOR"). Others differ only by case, so a string alone does
        /// not always say whether it is a block or an item.
        /// </summary>
        public class Items
        {
            public static string Bed = "BED";
            public static string Bread = "BREAD";
            public static string BucketEmpty = "BUCKET_EMPTY";
            public static string BucketLava = "BUCKET_LAVA";
            public static string BucketMilk = "BUCKET_MILK";
            public static string BucketWater = "BUCKET_WATER";
            /// <summary>
            /// "Carrot", "Potato", "Melon" and a few others here are mixed case, while most item
            /// values are upper snake case. Compare against these fields instead of retyped
            /// literals, since == is case-sensitive.
            /// </summary>
            public static string Carrot = "Carrot";
            public static string SpruceDoor = "SPRUCE_DOOR";
            public static string Coal = "COAL";
            public static string CookedChiken = "COOKED_CHICKEN";
            public static string CookedPorkchop = "COOKED_PORKCHOP";
            public static string CookedPotato = "CookedPotato";
            public static string DiamondAxe = "DIAMOND_AXE";
            public static string DiamondBoots = "DIAMOND_BOOTS";
            public static string DiamondChest = "DIAMOND_CHEST";
            public static string DiamondHelmet = "DIAMOND_HELMET";
            public static string DiamondHoe = "DIAMOND_HOE";
            public static string DiamondIngot = "DIAMOND_INGOT";
            public static string DiamondLegs = "DIAMOND_LEGS";
            public static string DiamondPickAxe = "DIAMOND_PICKAXE";
            public static string DiamondShovel = "DIAMOND_SHOVEL";
            public static string DiamondSword = "DIAMOND_SWORD";
            public static string Egg = "EGG";
            public static string Feather = "FEATHER";
            public static string GoldAxe = "GOLD_AXE";
            public static string GoldBoots = "GOLD_BOOTS";
            public static string GoldChest = "GOLD_CHEST";
            public static string GoldHelmet = "GOLD_HELMET";
            public static string GoldHoe = "GOLD_HOE";
            public static string GoldIngot = "GOLD_INGOT";
            public static string GoldLegs = "GOLD_LEGS";
            public static string GoldPickAxe = "GOLD_PICKAXE";
            public static string GoldShovel = "GOLD_SHOVEL";
            public static string GoldSword = "GOLD_SWORD";
            public static string IronAxe = "IRON_AXE";
            public static string IronBoots = "IRON_BOOTS";
            public static string IronChest = "IRON_CHEST";
            public static string IronDoor = "IRON_DOOR";
            public static string IronHelmet = "IRON_HELMET";
            public static string IronHoe = "IRON_HOE";
            public static string IronIngot = "IRON_INGOT";
            public static string IronLegs = "IRON_LEGS";
            public static string IronPickAxe = "IRON_PICKAXE";
            public static string IronShovel = "IRON_SHOVEL";
            public static string IronSword = "IRON_SWORD";
            public static string Leather = "LEATHER";
            public static string LeatherBoots = "LEATHER_BOOTS";
            public static string LeatherChest = "LEATHER_CHEST";
            public static string LeatherHelmet = "LEATHER_HELMET";
            public static string LeatherLegs = "LEATHER_LEGS";
            public static string Melon = "Melon";
            public static string MelonSeeds = "MELON_SEEDS";
            public static string PoisonousPotato = "PoisonousPotato";
            public static string Potato = "Potato";
            public static string PumpkinSeeds = "PUMPKIN_SEEDS";
            public static string RawBeef = "RAW_BEEF";
            public static string RawChiken = "RAW_CHICKEN";
            public static string RawPorkchop = "RAW_PORKCHOP";
            /// <summary>
            /// The value "ROTTEN_FLESH_ID" ends in _ID, unlike its neighbours, and its spelling
            /// differs from the field name. Search by the value string when finding its uses.
            /// </summary>
            public static string RottenFlash = "ROTTEN_FLESH_ID";
            public static string Seeds = "SEEDS";
            public static string Shears = "SHEARS";
            public static string Silk = "Silk";
            public static string SpiderEye = "SpiderEye";
            public static string Steak = "STEAK";
            public static string Stick = "STICK";
            public static string StoneAxe = "STONE_AXE";
            public static string StoneHoe = "STONE_HOE";
            public static string StonePickAxe = "STONE_PICKAXE";
            public static string StoneShovel = "STONE_SHOVEL";
            public static string StoneSword = "STONE_SWORD";
            public static string Wheat = "WHEAT";
            public static string WoodAxe = "WOOD_AXE";
            /// <summary>
            /// WoodDoor holds "WOOD_DOOR", which is not the same string as Blocks.WoodenDoor
            /// ("WOODEN_DOOR"). A test against one never matches the other.
            /// </summary>
            public static string WoodDoor = "WOOD_DOOR";
            public static string WoodHoe = "WOOD_HOE";
            public static string WoodPickAxe = "WOOD_PICKAXE";
            public static string WoodShovel = "WOOD_SHOVEL";
            public static string WoodSword = "WOOD_SWORD";
            public static string BirchDoor = "BIRCH_DOOR";
            /// <summary>
            /// Last item id. JungleDoor and BirchDoor equal the Blocks fields of the same names.
            /// </summary>
            public static string JungleDoor = "JUNGLE_DOOR";
        }

        /// <summary>
        /// Main menu text read from the "MainMenu" sheet. Keys match property names except where
        /// noted below.
        /// </summary>
        public static class MainMenu
        {
            public static string Download
            {
                get { return LanguageWrapper.Get("Download", "MainMenu"); }
            }

            public static string PlayingAsGuest
            {
                get { return LanguageWrapper.Get("PlayingAsGuest", "MainMenu"); }
            }

            /// <summary>
            /// The property is HelloUsername but the key passed is "Greetings". Searching the sheet
            /// for the property name finds nothing. Renaming the property is harmless, but the
            /// literal must stay "Greetings" to keep reading the same entry.
            /// </summary>
            public static string HelloUsername
            {
                get { return LanguageWrapper.Get("Greetings", "MainMenu"); }
            }

            public static string ExitConfirmation
            {
                get { return LanguageWrapper.Get("ExitConfirmation", "MainMenu"); }
            }

            public static string More
            {
                get { return LanguageWrapper.Get("More", "MainMenu"); }
            }

            public static string Quit
            {
                get { return LanguageWrapper.Get("Quit", "MainMenu"); }
            }

            public static string Rate
            {
                get { return LanguageWrapper.Get("Rate", "MainMenu"); }
            }

            /// <summary>
            /// Same key as Messages.UpdateAvailable but with sheet "MainMenu", so the two entries
            /// are independent and may hold different text.
            /// </summary>
            public static string UpdateAvailable
            {
                get { return LanguageWrapper.Get("UpdateAvailable", "MainMenu"); }
            }

            public static string Version
            {
                get { return LanguageWrapper.Get("Version", "MainMenu"); }
            }
        }

        /// <summary>
        /// Message and dialog text read from the "Messages" sheet. Keys match property names except
        /// TeleportEditCoordinates. Like ActionErrors and Errors, the class is not static, but it
        /// has only static properties.
        /// </summary>
        public class Messages
        {
            public static string DeferredPurchaseProcessed
            {
                get { return LanguageWrapper.Get("DeferredPurchaseProcessed", "Messages"); }
            }

            public static string CriticalUpdateAvailable
            {
                get { return LanguageWrapper.Get("CriticalUpdateAvailable", "Messages"); }
            }

            public static string EnglishOnly
            {
                get { return LanguageWrapper.Get("EnglishOnly", "Messages"); }
            }

            public static string EnterNameLabel
            {
                get { return LanguageWrapper.Get("EnterNameLabel", "Messages"); }
            }

            public static string EnterNameMessage
            {
                get { return LanguageWrapper.Get("EnterNameMessage", "Messages"); }
            }

            public static string MemoryWarning
            {
                get { return LanguageWrapper.Get("MemoryWarning", "Messages"); }
            }

            public static string RateUsMessage
            {
                get { return LanguageWrapper.Get("RateUsMessage", "Messages"); }
            }

            public static string RestorePosition
            {
                get { return LanguageWrapper.Get("RestorePosition", "Messages"); }
            }

            /// <summary>
            /// Teleport reads "Teleport" from "Messages". Common.Teleport uses the same key in
            /// "Common", and only the sheet separates them.
            /// </summary>
            public static string Teleport
            {
                get { return LanguageWrapper.Get("Teleport", "Messages"); }
            }

            public static string TeleportToPlayer
            {
                get { return LanguageWrapper.Get("TeleportToPlayer", "Messages"); }
            }

            public static string TeleportToPlayerInfo
            {
                get { return LanguageWrapper.Get("TeleportToPlayerInfo", "Messages"); }
            }

            public static string UpdateAvailable
            {
                get { return LanguageWrapper.Get("UpdateAvailable", "Messages"); }
            }

            public static string Warning
            {
                get { return LanguageWrapper.Get("Warning", "Messages"); }
            }

            public static string YourPosition
            {
                get { return LanguageWrapper.Get("YourPosition", "Messages"); }
            }

            public static string YourMessage
            {
                get { return LanguageWrapper.Get("YourMessage", "Messages"); }
            }

            public static string EnterMessage
            {
                get { return LanguageWrapper.Get("EnterMessage", "Messages"); }
            }

            public static string ApplicationCrashedWarning
            {
                get { return LanguageWrapper.Get("ApplicationCrashedWarning", "Messages"); }
            }

            /// <summary>
            /// The key literal is exactly "RedusingChunkLoadRadius", spelled the same as the
            /// property. Changing the spelling of the literal alone makes the lookup target a
            /// different entry.
            /// </summary>
            public static string RedusingChunkLoadRadius
            {
                get { return LanguageWrapper.Get("RedusingChunkLoadRadius", "Messages"); }
            }

            /// <summary>
            /// The property is TeleportEditCoordinates, but the key is "EditCoordinates". Search
            /// the "Messages" sheet for the key, not the property name.
            /// </summary>
            public static string TeleportEditCoordinates
            {
                get { return LanguageWrapper.Get("EditCoordinates", "Messages"); }
            }

            public static string SelectSkin
            {
                get { return LanguageWrapper.Get("SelectSkin", "Messages"); }
            }

            public static string FacebookLoginNeeded
            {
                get { return LanguageWrapper.Get("FacebookLoginNeeded", "Messages"); }
            }

            public static string LoginAsFacebook
            {
                get { return LanguageWrapper.Get("LoginAsFacebook", "Messages"); }
            }

            public static string PlayAsGuest
            {
                get { return LanguageWrapper.Get("PlayAsGuest", "Messages"); }
            }

            public static string Login
            {
                get { return LanguageWrapper.Get("Login", "Messages"); }
            }

            public static string FacebookLogin
            {
                get { return LanguageWrapper.Get("FacebookLogin", "Messages"); }
            }

            public static string InviteFriendsWithoutLoginMessage
            {
                get { return LanguageWrapper.Get("InviteFriendsWithoutLoginMessage", "Messages"); }
            }

            public static string ShareScreenshot
            {
                get { return LanguageWrapper.Get("ShareScreenshot", "Messages"); }
            }

            public static string ShareScreenshotWithoutLoginMessage
            {
                get { return LanguageWrapper.Get("ShareScreenshotWithoutLoginMessage", "Messages"); }
            }

            public static string ScreenshotName
            {
                get { return LanguageWrapper.Get("ScreenshotName", "Messages"); }
            }

            /// <summary>
            /// IOSPurchaseDeferred, IOSDeferredPurchaseSucceeded and IOSDeferredPurchaseFailed are
            /// separate keys from DeferredPurchaseProcessed at the top of this class. Each is
            /// looked up independently.
            /// </summary>
            public static string IOSPurchaseDeferred
            {
                get { return LanguageWrapper.Get("IOSPurchaseDeferred", "Messages"); }
            }

            public static string IOSDeferredPurchaseSucceeded
            {
                get { return LanguageWrapper.Get("IOSDeferredPurchaseSucceeded", "Messages"); }
            }

            public static string IOSDeferredPurchaseFailed
            {
                get { return LanguageWrapper.Get("IOSDeferredPurchaseFailed", "Messages"); }
            }

            public static string RecordVideo
            {
                get { return LanguageWrapper.Get("RecordVideo", "Messages"); }
            }

            public static string RecordingVideoWithoutLoginMessage
            {
                get { return LanguageWrapper.Get("RecordingVideoWithoutLoginMessage", "Messages"); }
            }

            public static string ProblemReportTitle
            {
                get { return LanguageWrapper.Get("ProblemReportTitle", "Messages"); }
            }

            public static string EmailForFeedback
            {
                get { return LanguageWrapper.Get("EmailForFeedback", "Messages"); }
            }

            public static string ReportTheProblem
            {
                get { return LanguageWrapper.Get("ReportTheProblem", "Messages"); }
            }

            /// <summary>
            /// RegularBonus and RegularBonusMessage are separate keys, as are the two
            /// friend-suggestion and the two registration pairs below. Code showing both parts of a
            /// pair makes two lookups.
            /// </summary>
            public static string RegularBonus
            {
                get { return LanguageWrapper.Get("RegularBonus", "Messages"); }
            }

            public static string RegularBonusMessage
            {
                get { return LanguageWrapper.Get("RegularBonusMessage", "Messages"); }
            }

            public static string FriendSuggestionBonus
            {
                get { return LanguageWrapper.Get("FriendSuggestionBonus", "Messages"); }
            }

            public static string FriendSuggestionBonusMessage
            {
                get { return LanguageWrapper.Get("FriendSuggestionBonusMessage", "Messages"); }
            }

            public static string FacebookRegistrationBonus
            {
                get { return LanguageWrapper.Get("FacebookRegistrationBonus", "Messages"); }
            }

            /// <summary>
            /// Last Messages member, read from the "Messages" sheet like every other member of this
            /// class.
            /// </summary>
            public static string FacebookRegistrationBonusMessage
            {
                get { return LanguageWrapper.Get("FacebookRegistrationBonusMessage", "Messages"); }
            }
        }

        /// <summary>
        /// Help-window link labels. Unlike every other group, these pass the sheet title
        /// "OnlineHelpWindow" rather than the class name "OnlineHelp". New members must use that
        /// same title to read from the same sheet.
        /// </summary>
        public static class OnlineHelp
        {
            public static string Facebook
            {
                get { return LanguageWrapper.Get("Facebook", "OnlineHelpWindow"); }
            }

            public static string Forum
            {
                get { return LanguageWrapper.Get("Forum", "OnlineHelpWindow"); }
            }

            public static string Support
            {
                get { return LanguageWrapper.Get("Support", "OnlineHelpWindow"); }
            }

            public static string Twitter
            {
                get { return LanguageWrapper.Get("Twitter", "OnlineHelpWindow"); }
            }

            public static string Updates
            {
                get { return LanguageWrapper.Get("Updates", "OnlineHelpWindow"); }
            }

            public static string Videos
            {
                get { return LanguageWrapper.Get("Videos", "OnlineHelpWindow"); }
            }

            public static string WebSite
            {
                get { return LanguageWrapper.Get("WebSite", "OnlineHelpWindow"); }
            }

            public static string Wiki
            {
                get { return LanguageWrapper.Get("Wiki", "OnlineHelpWindow"); }
            }

            public static string YouTube
            {
                // Last OnlineHelp member. It passes "OnlineHelpWindow" like the rest.
                get { return LanguageWrapper.Get("YouTube", "OnlineHelpWindow"); }
            }
        }

        /// <summary>
        /// Settings labels read from the "Options" sheet, with each key equal to its property name.
        /// This static class is the one reached as LangResources.Options; the Common.Options
        /// property is a different member that reads "Options" from the "Common" sheet.
        /// </summary>
        public static class Options
        {
            public static string DisableNight
            {
                get { return LanguageWrapper.Get("DisableNight", "Options"); }
            }

            public static string AutoJump
            {
                get { return LanguageWrapper.Get("AutoJump", "Options"); }
            }

            /// <summary>
            /// This is only the label text. Messages.RedusingChunkLoadRadius is a separate key in
            /// another sheet, and reading one does not affect the other.
            /// </summary>
            public static string ChunkLoadRadius
            {
                get { return LanguageWrapper.Get("ChunkLoadRadius", "Options"); }
            }

            public static string Controls
            {
                get { return LanguageWrapper.Get("Controls", "Options"); }
            }

            public static string DarkAreaBrightness
            {
                get { return LanguageWrapper.Get("DarkAreaBrightness", "Options"); }
            }

            public static string EnableClouds
            {
                get { return LanguageWrapper.Get("EnableClouds", "Options"); }
            }

            public static string EnableSound
            {
                get { return LanguageWrapper.Get("EnableSound", "Options"); }
            }

            public static string Graphics
            {
                get { return LanguageWrapper.Get("Graphics", "Options"); }
            }

            public static string HideMovePad
            {
                get { return LanguageWrapper.Get("HideMovePad", "Options"); }
            }

            public static string InvertYAxis
            {
                get { return LanguageWrapper.Get("InvertYAxis", "Options"); }
            }

            public static string LeftHanded
            {
                get { return LanguageWrapper.Get("LeftHanded", "Options"); }
            }

            public static string LockScreenOrientation
            {
                get { return LanguageWrapper.Get("LockScreenOrientation", "Options"); }
            }

            public static string Profile
            {
                get { return LanguageWrapper.Get("Profile", "Options"); }
            }

            public static string SplitControls
            {
                get { return LanguageWrapper.Get("SplitControls", "Options"); }
            }

            public static string Username
            {
                get { return LanguageWrapper.Get("Username", "Options"); }
            }

            /// <summary>
            /// TexturePack and CurrentTexturePack are separate keys. ClassicTexture and
            /// MedievalTexture below are also separate labels, each looked up on its own read.
            /// </summary>
            public static string TexturePack
            {
                get { return LanguageWrapper.Get("TexturePack", "Options"); }
            }

            public static string CurrentTexturePack
            {
                get { return LanguageWrapper.Get("CurrentTexturePack", "Options"); }
            }

            public static string ClassicTexture
            {
                get { return LanguageWrapper.Get("ClassicTexture", "Options"); }
            }

            public static string MedievalTexture
            {
                get { return LanguageWrapper.Get("MedievalTexture", "Options"); }
            }
        }

        /// <summary>
        /// Text read from the "Potions" sheet. It has two members, Hunger and Poison, whose keys
        /// equal their names.
        /// </summary>
        public static class Potions
        {
            public static string Hunger
            {
                get { return LanguageWrapper.Get("Hunger", "Potions"); }
            }

            public static string Poison
            {
                get { return LanguageWrapper.Get("Poison", "Potions"); }
            }
        }

        /// <summary>
        /// Generic dialog button labels read from the "Windows" sheet, each key equal to its
        /// property name.
        /// </summary>
        public static class Windows
        {
            public static string Back
            {
                get { return LanguageWrapper.Get("Back", "Windows"); }
            }

            public static string Cancel
            {
                get { return LanguageWrapper.Get("Cancel", "Windows"); }
            }

            /// <summary>
            /// Windows.Ok reads "Ok" from "Windows". It is unrelated to Common.Yes or Common.Done,
            /// which read from "Common".
            /// </summary>
            public static string Ok
            {
                get { return LanguageWrapper.Get("Ok", "Windows"); }
            }

            public static string Post
            {
                get { return LanguageWrapper.Get("Post", "Windows"); }
            }

            public static string Close
            {
                get { return LanguageWrapper.Get("Close", "Windows"); }
            }
        }

        /// <summary>
        /// In-game HUD labels read from the "Game" sheet. The class has three members whose keys
        /// equal their names.
        /// </summary>
        public static class Game
        {
            public static string Menu
            {
                get { return LanguageWrapper.Get("Menu", "Game"); }
            }

            public static string Chat
            {
                get { return LanguageWrapper.Get("Chat", "Game"); }
            }

            public static string Inventory
            {
                get { return LanguageWrapper.Get("Inventory", "Game"); }
            }
        }

        /// <summary>
        /// Store text read from the "Store" sheet, with keys equal to property names except Name.
        /// </summary>
        public static class Store
        {
            public static string RemoveAds
            {
                get { return LanguageWrapper.Get("RemoveAds", "Store"); }
            }

            public static string Buy
            {
                get { return LanguageWrapper.Get("Buy", "Store"); }
            }

            public static string BuyCoins
            {
                get { return LanguageWrapper.Get("BuyCoins", "Store"); }
            }

            public static string InsufficientFunds
            {
                get { return LanguageWrapper.Get("InsufficientFunds", "Store"); }
            }

            /// <summary>
            /// The property Name passes the key "Store", the same string as the sheet title. The
            /// entry to edit is the one keyed "Store" inside the "Store" sheet.
            /// </summary>
            public static string Name
            {
                get { return LanguageWrapper.Get("Store", "Store"); }
            }

            public static string BuySkinPack
            {
                get { return LanguageWrapper.Get("BuySkinPack", "Store"); }
            }

            /// <summary>
            /// BonusAmount returns the raw looked-up string. Any numbers shown with it are added by
            /// the caller.
            /// </summary>
            public static string BonusAmount
            {
                get { return LanguageWrapper.Get("BonusAmount", "Store"); }
            }

            public static string RemoveAdsMessage
            {
                get { return LanguageWrapper.Get("RemoveAdsMessage", "Store"); }
            }

            /// <summary>
            /// Last Store member. It reads "SkinPack", which is a separate key from BuySkinPack
            /// above.
            /// </summary>
            public static string SkinPack
            {
                get { return LanguageWrapper.Get("SkinPack", "Store"); }
            }
        }
    }
}
