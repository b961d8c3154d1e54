/*
 * Builds configured item objects on request, one Create method per item. Each method allocates a
 * new object of a concrete item subclass with fixed literal constructor arguments. It then
 * configures that object through a chain of setters: the key name from LangResources.Items,
 * usually SetDontAddToPalette, and finally the texture name. It casts the chain's result back to
 * the declared return type. Nothing is cached, so repeated calls yield distinct objects, and the
 * methods are independent of one another and can be called in any order. The only shared state is
 * the injected ISetupProtocolSettings. The birch, jungle and spruce door methods read its
 * DisableNewBlockTypes flag on each call and return null when it is set.
 */
using Planet.Enums;
using Planet.Model.Map.Item.Data;
using Planet.Model.Options;
using Planet.Tools.Potion;

namespace Planet.Model.Map.Item {
    /// <summary>
    /// Implements IItemFactory by hand-building every item it exposes. No two methods here pass the
    /// same leading constructor literal, so a new method can be checked against the existing ones.
    /// </summary>
    internal class ItemFactory : IItemFactory {
        /// <summary>
        /// Assigned once in the constructor and never reassigned. Only the birch, jungle and spruce
        /// door methods read it.
        /// </summary>
        private readonly ISetupProtocolSettings _setupProtocolSettings;

        /// <summary>
        /// No null check is made. A null argument is accepted here and only surfaces as a
        /// NullReferenceException when one of the three flag-reading door methods runs.
        /// </summary>
        public ItemFactory(ISetupProtocolSettings setupProtocolSettings) {
            _setupProtocolSettings = setupProtocolSettings;
        }

        /// <summary>
        /// The cast turns the chain's final result into ItemShears. It throws InvalidCastException
        /// only if the last setter returns an object that is not an ItemShears.
        /// </summary>
        public ItemShears CreateShears() {
            return
                (ItemShears)new ItemShears(233)
                    .SetKeyName(LangResources.Items.Shears)
                    .SetDontAddToPalette()
                    .SetTextureName("shears");
        }

        /// <summary>
        /// In the wood tier, the sword, shovel, pickaxe and axe use the consecutive literals 158 to
        /// 161, while the hoe uses 180. Every wood tool passes ToolMaterial.Wood.
        /// </summary>
        public ItemSword CreateWoodSword() {
            return
                (ItemSword)new ItemSword(158, ToolMaterial.Wood)
                    .SetKeyName(LangResources.Items.WoodSword)
                    .SetDontAddToPalette()
                    .SetTextureName("wood_sword");
        }

        /// <summary>
        /// Same chain as the sword. Only the subclass, the leading literal, the key and the texture
        /// change.
        /// </summary>
        public ItemShovel CreateWoodShovel() {
            return
                (ItemShovel)new ItemShovel(159, ToolMaterial.Wood)
                    .SetKeyName(LangResources.Items.WoodShovel)
                    .SetDontAddToPalette()
                    .SetTextureName("wood_showel");
        }

        /// <summary>
        /// The key comes from Items.WoodPickAxe and the texture from "wood_pickaxe". The two are
        /// set independently, so changing one never updates the other.
        /// </summary>
        public ItemPickaxe CreateWoodPickAxe() {
            return
                (ItemPickaxe)new ItemPickaxe(160, ToolMaterial.Wood)
                    .SetKeyName(LangResources.Items.WoodPickAxe)
                    .SetDontAddToPalette()
                    .SetTextureName("wood_pickaxe");
        }

        /// <summary>
        /// 161 closes the 158 to 161 run shared by the wood sword, shovel, pickaxe and axe.
        /// </summary>
        public ItemAxe CreateWoodAxe() {
            return
                (ItemAxe)new ItemAxe(161, ToolMaterial.Wood)
                    .SetKeyName(LangResources.Items.WoodAxe)
                    .SetDontAddToPalette()
                    .SetTextureName("wood_axe");

        }

        /// <summary>
        /// Hoes are numbered apart from the other tools. The wood, stone, iron, diamond and gold
        /// hoes use 180, 181, 182, 183 and 184, in that order.
        /// </summary>
        public ItemHoe CreateWoodHoe() {
            return
                (ItemHoe)new ItemHoe(180, ToolMaterial.Wood)
                    .SetKeyName(LangResources.Items.WoodHoe)
                    .SetDontAddToPalette()
                    .SetTextureName("wood_hoe");

        }

        /// <summary>
        /// The stone tier mirrors the wood tier shifted by four, using 162 to 165 for the sword,
        /// shovel, pickaxe and axe, each with ToolMaterial.Stone.
        /// </summary>
        public ItemSword CreateStoneSword() {
            return
                (ItemSword)new ItemSword(162, ToolMaterial.Stone)
                    .SetKeyName(LangResources.Items.StoneSword)
                    .SetDontAddToPalette()
                    .SetTextureName("stone_sword");
        }

        public ItemShovel CreateStoneShovel() {
            return
                (ItemShovel)new ItemShovel(163, ToolMaterial.Stone)
                    .SetKeyName(LangResources.Items.StoneShovel)
                    .SetDontAddToPalette()
                    .SetTextureName("stone_showel");
        }

        public ItemPickaxe CreateStonePickAxe() {
            return
                (ItemPickaxe)new ItemPickaxe(164, ToolMaterial.Stone)
                    .SetKeyName(LangResources.Items.StonePickAxe)
                    .SetDontAddToPalette()
                    .SetTextureName("stone_pickaxe");
        }

        public ItemAxe CreateStoneAxe() {
            return
                (ItemAxe)new ItemAxe(165, ToolMaterial.Stone)
                    .SetKeyName(LangResources.Items.StoneAxe)
                    .SetDontAddToPalette()
                    .SetTextureName("stone_axe");

        }

        /// <summary>
        /// The stone hoe takes 181, one above the wood hoe, and shares ToolMaterial.Stone with the
        /// other stone tools.
        /// </summary>
        public ItemHoe CreateStoneHoe() {
            return
                (ItemHoe)new ItemHoe(181, ToolMaterial.Stone)
                    .SetKeyName(LangResources.Items.StoneHoe)
                    .SetDontAddToPalette()
                    .SetTextureName("stone_hoe");
        }

        /// <summary>
        /// The iron tier does not follow a single run: the sword uses 157, while the shovel,
        /// pickaxe and axe use 146 to 148.
        /// </summary>
        public ItemSword CreateIronSword() {
            return
                (ItemSword)new ItemSword(157, ToolMaterial.Iron)
                    .SetKeyName(LangResources.Items.IronSword)
                    .SetDontAddToPalette()
                    .SetTextureName("iron_sword");

        }

        public ItemShovel CreateIronShovel() {
            return
                (ItemShovel)new ItemShovel(146, ToolMaterial.Iron)
                    .SetKeyName(LangResources.Items.IronShovel)
                    .SetDontAddToPalette()
                    .SetTextureName("iron_showel");

        }

        public ItemPickaxe CreateIronPickAxe() {
            return
                (ItemPickaxe)new ItemPickaxe(147, ToolMaterial.Iron)
                    .SetKeyName(LangResources.Items.IronPickAxe)
                    .SetDontAddToPalette()
                    .SetTextureName("iron_pickaxe");
        }

        public ItemAxe CreateIronAxe() {
            return
                (ItemAxe)new ItemAxe(148, ToolMaterial.Iron)
                    .SetKeyName(LangResources.Items.IronAxe)
                    .SetDontAddToPalette()
                    .SetTextureName("iron_axe");
        }

        /// <summary>
        /// The iron hoe takes 182 and passes ToolMaterial.Iron like the other iron tools.
        /// </summary>
        public ItemHoe CreateIronHoe() {
            return
                (ItemHoe)new ItemHoe(182, ToolMaterial.Iron)
                    .SetKeyName(LangResources.Items.IronHoe)
                    .SetDontAddToPalette()
                    .SetTextureName("iron_hoe");
        }

        /// <summary>
        /// The gold tier uses the run 173 to 176 for the sword, shovel, pickaxe and axe, each with
        /// ToolMaterial.Gold.
        /// </summary>
        public ItemSword CreateGoldSword() {
            return
                (ItemSword)new ItemSword(173, ToolMaterial.Gold)
                    .SetKeyName(LangResources.Items.GoldSword)
                    .SetDontAddToPalette()
                    .SetTextureName("gold_sword");
        }

        public ItemShovel CreateGoldShovel() {
            return
                (ItemShovel)new ItemShovel(174, ToolMaterial.Gold)
                    .SetKeyName(LangResources.Items.GoldShovel)
                    .SetDontAddToPalette()
                    .SetTextureName("gold_showel");
        }

        public ItemPickaxe CreateGoldPickAxe() {
            return
                (ItemPickaxe)new ItemPickaxe(175, ToolMaterial.Gold)
                    .SetKeyName(LangResources.Items.GoldPickAxe)
                    .SetDontAddToPalette()
                    .SetTextureName("gold_pickaxe");
        }

        public ItemAxe CreateGoldAxe() {
            return
                (ItemAxe)new ItemAxe(176, ToolMaterial.Gold)
                    .SetKeyName(LangResources.Items.GoldAxe)
                    .SetDontAddToPalette()
                    .SetTextureName("gold_axe");
        }

        /// <summary>
        /// The gold hoe takes 184, the highest of the hoe literals, even though gold is not the
        /// last tool tier built here.
        /// </summary>
        public ItemHoe CreateGoldHoe() {
            return
                (ItemHoe)new ItemHoe(184, ToolMaterial.Gold)
                    .SetKeyName(LangResources.Items.GoldHoe)
                    .SetDontAddToPalette()
                    .SetTextureName("gold_hoe");
        }

        /// <summary>
        /// Every diamond tool here passes ToolMaterial.Emerald as its material. The sword's leading
        /// literal is 166.
        /// </summary>
        public ItemSword CreateDiamondSword() {
            return
                (ItemSword)new ItemSword(166, ToolMaterial.Emerald)
                    .SetKeyName(LangResources.Items.DiamondSword)
                    .SetDontAddToPalette()
                    .SetTextureName("diamond_sword");
        }

        /// <summary>
        /// The diamond pickaxe and axe use 168 and 169. No method in this factory passes 167.
        /// </summary>
        public ItemPickaxe CreateDiamondPickAxe() {
            return
                (ItemPickaxe)new ItemPickaxe(168, ToolMaterial.Emerald)
                    .SetKeyName(LangResources.Items.DiamondPickAxe)
                    .SetDontAddToPalette()
                    .SetTextureName("diamond_pickaxe");

        }

        public ItemAxe CreateDiamondAxe() {
            return
                (ItemAxe)new ItemAxe(169, ToolMaterial.Emerald)
                    .SetKeyName(LangResources.Items.DiamondAxe)
                    .SetDontAddToPalette()
                    .SetTextureName("diamond_axe");
        }

        /// <summary>
        /// The diamond hoe takes 183, between the iron hoe's 182 and the gold hoe's 184.
        /// </summary>
        public ItemHoe CreateDiamondHoe() {
            return
                (ItemHoe)new ItemHoe(183, ToolMaterial.Emerald)
                    .SetKeyName(LangResources.Items.DiamondHoe)
                    .SetDontAddToPalette()
                    .SetTextureName("diamond_hoe");
        }

        /// <summary>
        /// The five door methods are the only ones here that skip SetDontAddToPalette, so whatever
        /// that setter changes keeps its default for doors.
        /// </summary>
        public ItemDoor CreateWoodDoorItem() {
            return 
                (ItemDoor)new ItemDoor(214)
                    .SetKeyName(LangResources.Items.WoodDoor)
                    .SetTextureName("wooddoor_item");
        }

        /// <summary>
        /// The iron door is not gated by DisableNewBlockTypes. Like the wood door, it always
        /// returns a new ItemDoor.
        /// </summary>
        public ItemDoor CreateIronDoorItem() {
            return (ItemDoor)new ItemDoor(220)
                .SetKeyName(LangResources.Items.IronDoor)
                    .SetTextureName("irondoor_item");
        }

        /// <summary>
        /// The flag is read on every call rather than at construction, so the result follows its
        /// value at call time. Example: with the flag true, the method returns null before
        /// constructing anything; with it false, it returns an ItemDoor built with 248.
        /// </summary>
        public ItemDoor CreateBirchDoorItem() {
            if(_setupProtocolSettings.DisableNewBlockTypes)
                return null;

            return (ItemDoor)new ItemDoor(248)
                .SetKeyName(LangResources.Items.BirchDoor)
                .SetTextureName("birchdoor_item");
        }

        /// <summary>
        /// Same gate as the birch door. Any caller collecting door items must handle a null result
        /// whenever the flag is set.
        /// </summary>
        public ItemDoor CreateJungleDoorItem() {
			if(_setupProtocolSettings.DisableNewBlockTypes)
                return null;

            return (ItemDoor)new ItemDoor(249)
                .SetKeyName(LangResources.Items.JungleDoor)
                .SetTextureName("jungledoor_item");
        }

        /// <summary>
        /// The third gated door. Spruce takes 247, one below birch (248) and two below jungle
        /// (249).
        /// </summary>
        public ItemDoor CreateSpruceDoorItem() {
            if(_setupProtocolSettings.DisableNewBlockTypes)
                return null;

            return (ItemDoor)new ItemDoor(247)
                .SetKeyName(LangResources.Items.SpruceDoor)
                .SetTextureName("sprucedoor_item");
        }

        /// <summary>
        /// The bed keeps the usual SetDontAddToPalette step, unlike the door items built just above
        /// it.
        /// </summary>
        public ItemBed CreateBedItem()
        {
            return (ItemBed)new ItemBed(232)
                .SetKeyName(LangResources.Items.Bed)
                .SetDontAddToPalette()
                .SetTextureName("bed_item");
        }

        /// <summary>
        /// Plain materials share ItemRawMaterial and differ only in their leading literal, key and
        /// texture. The stick uses 170.
        /// </summary>
        public ItemRawMaterial CreateStick() {
            return (ItemRawMaterial)new ItemRawMaterial(170)
                .SetKeyName(LangResources.Items.Stick)
                .SetDontAddToPalette()
                .SetTextureName("stick");
        }

        /// <summary>
        /// The iron, gold and diamond ingots use 155, 156 and 154, so the diamond ingot's literal
        /// is the lowest of the three.
        /// </summary>
        public ItemRawMaterial CreateIronIngot() {
            return (ItemRawMaterial)new ItemRawMaterial(155)
                .SetKeyName(LangResources.Items.IronIngot)
                .SetDontAddToPalette()
                .SetTextureName("iron_ingot");
        }

        public ItemRawMaterial CreateGoldIngot() {
            return (ItemRawMaterial)new ItemRawMaterial(156)
                .SetKeyName(LangResources.Items.GoldIngot)
                .SetDontAddToPalette()
                .SetTextureName("gold_ingot");
        }

        /// <summary>
        /// The diamond ingot is an ItemRawMaterial like the iron and gold ingots, not a separate
        /// subclass.
        /// </summary>
        public ItemRawMaterial CreateDiamondIngot() {
            return (ItemRawMaterial)new ItemRawMaterial(154)
                .SetKeyName(LangResources.Items.DiamondIngot)
                .SetDontAddToPalette()
                .SetTextureName("diamond_ingot");
        }

        /// <summary>
        /// Coal is built as its own ItemCoal subclass rather than as ItemRawMaterial, so anything
        /// specific to coal lives in that class, not in this chain.
        /// </summary>
        public ItemCoal CreateCoal() {
            return (ItemCoal)new ItemCoal(153)
                .SetKeyName(LangResources.Items.Coal)
                .SetDontAddToPalette()
                .SetTextureName("coal");
        }

        /// <summary>
        /// ItemFood takes three values after the leading literal. Raw beef and raw porkchop both
        /// pass 3, 0.3F and true, so they differ only in literal, key and texture.
        /// </summary>
        public ItemFood CreateRawBeef() {
            return (ItemFood)new ItemFood(237, 3, 0.3F, true)
                .SetKeyName(LangResources.Items.RawBeef)
                .SetDontAddToPalette()
                .SetTextureName("raw_beef");
        }

        public ItemFood CreateRawPorkchop() {
            return (ItemFood)new ItemFood(209, 3, 0.3F, true)
            .SetKeyName(LangResources.Items.RawPorkchop)
                .SetDontAddToPalette()
                .SetTextureName("raw_porkchop");
        }

        /// <summary>
        /// SetPotionEffect is the first setter in this chain and receives Potion.Hunger.Id with 30,
        /// 0 and 0.8F. The other food methods with effects also call it first.
        /// </summary>
        public ItemFood CreateRottenFlesh() {
            return (ItemFood)new ItemFood(241, 4, 0.1F, true)
                .SetPotionEffect(Potion.Hunger.Id, 30, 0, 0.8F)
                .SetKeyName(LangResources.Items.RottenFlash)
                .SetDontAddToPalette()
                .SetTextureName("rotten_flesh");
        }

        /// <summary>
        /// Steak and cooked porkchop pass identical food values, 8, 0.8F and true, so only their
        /// literal, key and texture differ.
        /// </summary>
        public ItemFood CreateSteak() {
            return (ItemFood)new ItemFood(238, 8, 0.8F, true)
                .SetKeyName(LangResources.Items.Steak)
                .SetDontAddToPalette()
                .SetTextureName("steak");
        }

        public ItemFood CreateCookedPorkchop() {
            return (ItemFood)new ItemFood(210, 8, 0.8F, true)
                .SetKeyName(LangResources.Items.CookedPorkchop)
                .SetDontAddToPalette()
                .SetTextureName("cooked_porkchop");
        }

        /// <summary>
        /// The egg uses its own ItemEgg subclass and takes only the leading literal, with no food
        /// values.
        /// </summary>
        public ItemEgg CreateEgg() {
            return (ItemEgg)new ItemEgg(231)
                .SetKeyName(LangResources.Items.Egg)
                .SetDontAddToPalette()
                .SetTextureName("egg");
        }

        /// <summary>
        /// Bread passes false as the last ItemFood argument, as do the cooked potato, poisonous
        /// potato, spider eye and melon. Every meat item passes true.
        /// </summary>
        public ItemFood CreateBread() {
            return (ItemFood)new ItemFood(187, 5, 0.6F, false)
                .SetKeyName(LangResources.Items.Bread)
                .SetDontAddToPalette()
                .SetTextureName("bread");
        }



        /// <summary>
        /// Raw chicken carries the same Hunger id and the same first two effect values as rotten
        /// flesh, but its final float is 0.3F instead of 0.8F.
        /// </summary>
        public ItemFood CreateRawChicken() {
            return (ItemFood)new ItemFood(239, 2, 0.3F, true)
                .SetPotionEffect(Potion.Hunger.Id, 30, 0, 0.3F)
                .SetKeyName(LangResources.Items.RawChiken)
                .SetDontAddToPalette()
                .SetTextureName("raw_chiken");
        }

        /// <summary>
        /// Cooked chicken has no potion effect. Its values 6 and 0.6F lie between raw chicken's 2
        /// and 0.3F and steak's 8 and 0.8F.
        /// </summary>
        public ItemFood CreateCookedChicken() {
            return (ItemFood)new ItemFood(240, 6, 0.6F, true)
                .SetKeyName(LangResources.Items.CookedChiken)
                .SetDontAddToPalette()
                .SetTextureName("cooked_chiken");
        }

        /// <summary>
        /// ItemSeedFood takes a second integer before the two food values. The carrot passes 246,
        /// 141, 4 and 0.6F.
        /// </summary>
        public ItemSeedFood CreateCarrot() {
            return (ItemSeedFood)new ItemSeedFood(246, 141, 4, 0.6F)
                .SetKeyName(LangResources.Items.Carrot)
                .SetDontAddToPalette()
                .SetTextureName("carrot_item");
        }

        /// <summary>
        /// The potato and carrot are the only ItemSeedFood items here, and their second literals,
        /// 142 and 141, are adjacent.
        /// </summary>
        public ItemSeedFood CreatePotato() {
            return (ItemSeedFood)new ItemSeedFood(242, 142, 1, 0.3F)
                .SetKeyName(LangResources.Items.Potato)
                .SetDontAddToPalette()
                .SetTextureName("potato_item");
        }

        /// <summary>
        /// The cooked potato is a plain ItemFood rather than an ItemSeedFood, so it carries no
        /// second integer.
        /// </summary>
        public ItemFood CreateCookedPotato() {
            return (ItemFood)new ItemFood(244, 6, 0.6F, false)
                .SetKeyName(LangResources.Items.CookedPotato)
                .SetDontAddToPalette()
                .SetTextureName("cooked_potato");
        }

        /// <summary>
        /// The poisonous potato and spider eye both set Potion.Poison.Id with 5 and 0. The final
        /// float is 0.6F here and 1.0F for the spider eye.
        /// </summary>
        public ItemFood CreatePoisonousPotato() {
            return (ItemFood)new ItemFood(243, 2, 0.3F, false)
                .SetPotionEffect(Potion.Poison.Id, 5, 0, 0.6F)
                .SetKeyName(LangResources.Items.PoisonousPotato)
                .SetDontAddToPalette()
                .SetTextureName("poisonous_potato");
        }

        public ItemFood CreateSpiderEye() {
            return (ItemFood)new ItemFood(245, 2, 0.8F, false)
                .SetPotionEffect(Potion.Poison.Id, 5, 0, 1.0F)
                .SetKeyName(LangResources.Items.SpiderEye)
                .SetDontAddToPalette()
                .SetTextureName("spider_eye");
        }

        /// <summary>
        /// The melon is a plain ItemFood with no effect, passing 2, 0.3F and false.
        /// </summary>
        public ItemFood CreateMelon() {
            return (ItemFood)new ItemFood(234, 2, 0.3F, false)
                .SetKeyName(LangResources.Items.Melon)
                .SetDontAddToPalette()
                .SetTextureName("melon");
        }

        /// <summary>
        /// Armour combines an ArmorType with an ArmorMaterial. Each material uses four consecutive
        /// literals in helmet, chest plate, leggins, boots order; leather takes 188 to 191.
        /// </summary>
        public ItemArmor CreateLeatherHelmet() {
            return (ItemArmor)new ItemArmor(188, ArmorType.Helmet, ArmorMaterial.Leather)
                .SetKeyName(LangResources.Items.LeatherHelmet)
                .SetDontAddToPalette()
                .SetTextureName("leather_helmet");
        }

        /// <summary>
        /// Armour keys and textures use different wording, such as LeatherChest versus
        /// leather_chest_plate, so neither can be derived from the other.
        /// </summary>
        public ItemArmor CreateLeatherChestPlate() {
            return (ItemArmor)new ItemArmor(189, ArmorType.ChestPlate, ArmorMaterial.Leather)
                .SetKeyName(LangResources.Items.LeatherChest)
                .SetDontAddToPalette()
                .SetTextureName("leather_chest_plate");
        }

        public ItemArmor CreateLeatherLeggins() {
            return (ItemArmor)new ItemArmor(190, ArmorType.Leggins, ArmorMaterial.Leather)
                .SetKeyName(LangResources.Items.LeatherLegs)
                .SetDontAddToPalette()
                .SetTextureName("leather_leggins");
        }

        public ItemArmor CreateLeatherBoots() {
            return (ItemArmor)new ItemArmor(191, ArmorType.Boots, ArmorMaterial.Leather)
                .SetKeyName(LangResources.Items.LeatherBoots)
                .SetDontAddToPalette()
                .SetTextureName("leather_boots");
        }

        /// <summary>
        /// Gold armour takes 204 to 207, above iron (196 to 199) and diamond (200 to 203), even
        /// though it is built before them here.
        /// </summary>
        public ItemArmor CreateGoldHelmet() {
            return (ItemArmor)new ItemArmor(204, ArmorType.Helmet, ArmorMaterial.Gold)
                .SetKeyName(LangResources.Items.GoldHelmet)
                .SetDontAddToPalette()
                .SetTextureName("gold_helmet");
        }

        public ItemArmor CreateGoldChestPlate() {
            return (ItemArmor)new ItemArmor(205, ArmorType.ChestPlate, ArmorMaterial.Gold)
                .SetKeyName(LangResources.Items.GoldChest)
                .SetDontAddToPalette()
                .SetTextureName("gold_chest_plate");
        }

        public ItemArmor CreateGoldLeggins() {
            return (ItemArmor)new ItemArmor(206, ArmorType.Leggins, ArmorMaterial.Gold)
                .SetKeyName(LangResources.Items.GoldLegs)
                .SetDontAddToPalette()
                .SetTextureName("gold_leggins");
        }

        public ItemArmor CreateGoldBoots() {
            return (ItemArmor)new ItemArmor(207, ArmorType.Boots, ArmorMaterial.Gold)
                .SetKeyName(LangResources.Items.GoldBoots)
                .SetDontAddToPalette()
                .SetTextureName("gold_boots");
        }

        /// <summary>
        /// Iron armour, 196 to 199, passes ArmorMaterial.Iron in the same type order as the other
        /// materials.
        /// </summary>
        public ItemArmor CreateIronHelmet() {
            return (ItemArmor)new ItemArmor(196, ArmorType.Helmet, ArmorMaterial.Iron)
                .SetKeyName(LangResources.Items.IronHelmet)
                .SetDontAddToPalette()
                .SetTextureName("iron_helmet");
        }

        public ItemArmor CreateIronChestPlate() {
            return (ItemArmor)new ItemArmor(197, ArmorType.ChestPlate, ArmorMaterial.Iron)
                .SetKeyName(LangResources.Items.IronChest)
                .SetDontAddToPalette()
                .SetTextureName("iron_chest_plate");
        }

        public ItemArmor CreateIronLeggins() {
            return (ItemArmor)new ItemArmor(198, ArmorType.Leggins, ArmorMaterial.Iron)
                .SetKeyName(LangResources.Items.IronLegs)
                .SetDontAddToPalette()
                .SetTextureName("iron_leggins");
        }

        public ItemArmor CreateIronBoots() {
            return (ItemArmor)new ItemArmor(199, ArmorType.Boots, ArmorMaterial.Iron)
                .SetKeyName(LangResources.Items.IronBoots)
                .SetDontAddToPalette()
                .SetTextureName("iron_boots");
        }

        /// <summary>
        /// Diamond armour passes ArmorMaterial.Diamond, whereas the diamond tools pass
        /// ToolMaterial.Emerald.
        /// </summary>
        public ItemArmor CreateDiamondHelmet() {
            return (ItemArmor)new ItemArmor(200, ArmorType.Helmet, ArmorMaterial.Diamond)
                .SetKeyName(LangResources.Items.DiamondHelmet)
                .SetDontAddToPalette()
                .SetTextureName("diamond_helmet");
        }

        public ItemArmor CreateDiamondChestPlate() {
            return (ItemArmor)new ItemArmor(201, ArmorType.ChestPlate, ArmorMaterial.Diamond)
                .SetKeyName(LangResources.Items.DiamondChest)
                .SetDontAddToPalette()
                .SetTextureName("diamond_chest_plate");
        }

        public ItemArmor CreateDiamondLeggins() {
            return (ItemArmor)new ItemArmor(202, ArmorType.Leggins, ArmorMaterial.Diamond)
                .SetKeyName(LangResources.Items.DiamondLegs)
                .SetDontAddToPalette()
                .SetTextureName("diamond_leggins");
        }

        public ItemArmor CreateDiamondBoots() {
            return (ItemArmor)new ItemArmor(203, ArmorType.Boots, ArmorMaterial.Diamond)
                .SetKeyName(LangResources.Items.DiamondBoots)
                .SetDontAddToPalette()
                .SetTextureName("diamond_boots");
        }

        /// <summary>
        /// Leather as a material is an ItemRawMaterial using 224, outside the 188 to 191 run used
        /// by leather armour.
        /// </summary>
        public ItemRawMaterial CreateLeatherItem() {
            return (ItemRawMaterial)new ItemRawMaterial(224)
                .SetKeyName(LangResources.Items.Leather)
                .SetDontAddToPalette()
                .SetTextureName("leather");

        }

        /// <summary>
        /// ItemSeeds takes a second literal after the leading one: wheat seeds pass 59, pumpkin
        /// seeds 104 and melon seeds 105.
        /// </summary>
        public ItemSeeds CreateSeeds() {
            return (ItemSeeds)new ItemSeeds(185, 59)
                .SetKeyName(LangResources.Items.Seeds)
                .SetDontAddToPalette()
                .SetTextureName("seeds");
        }

        /// <summary>
        /// Wheat is a raw material using 186, one above the seeds' 185.
        /// </summary>
        public ItemRawMaterial CreateWheat() {
            return (ItemRawMaterial)new ItemRawMaterial(186)
                .SetKeyName(LangResources.Items.Wheat)
                .SetDontAddToPalette()
                .SetTextureName("wheat");
        }

        public ItemSeeds CreatePumpkinSeeds() {
            return (ItemSeeds)new ItemSeeds(235, 104)
                .SetKeyName(LangResources.Items.PumpkinSeeds)
                .SetDontAddToPalette()
                .SetTextureName("pumpkin_seeds");
        }

        /// <summary>
        /// Melon seeds follow pumpkin seeds in both literals: 236 after 235, and 105 after 104.
        /// </summary>
        public ItemSeeds CreateMelonSeeds() {
            return (ItemSeeds)new ItemSeeds(236, 105)
                .SetKeyName(LangResources.Items.MelonSeeds)
                .SetDontAddToPalette()
                .SetTextureName("melon_seeds");
        }

        /// <summary>
        /// ItemBucket takes a second literal: 0 for the empty bucket, 8 for water and 10 for lava.
        /// Their leading literals run from 215 to 217.
        /// </summary>
        public ItemBucket CreateBucketEmpty() {
            return (ItemBucket)new ItemBucket(215, 0)
                .SetKeyName(LangResources.Items.BucketEmpty)
                .SetDontAddToPalette()
                .SetTextureName("bucket");
        }

        public ItemBucket CreateBucketWater() {
            return (ItemBucket)new ItemBucket(216, 8)
                .SetKeyName(LangResources.Items.BucketWater)
                .SetDontAddToPalette()
                .SetTextureName("water_bucket");
        }

        /// <summary>
        /// The lava bucket differs from the water bucket only in its literals, key and texture.
        /// Both are plain ItemBucket objects.
        /// </summary>
        public ItemBucket CreateBucketLava() {
            return (ItemBucket)new ItemBucket(217, 10)
                .SetKeyName(LangResources.Items.BucketLava)
                .SetDontAddToPalette()
                .SetTextureName("lava_bucket");
        }

        /// <summary>
        /// Milk is built through the separate ItemBucketMilk constructor, which takes only 225 and
        /// no second literal.
        /// </summary>
        public ItemBucketMilk CreateBucketMilk() {
            return (ItemBucketMilk)new ItemBucketMilk(225)
                .SetKeyName(LangResources.Items.BucketMilk)
                .SetDontAddToPalette()
                .SetTextureName("milk_bucket");
        }

        /// <summary>
        /// Feather and string use 178 and 177, which are adjacent but in the reverse of the order
        /// they appear here.
        /// </summary>
        public ItemRawMaterial CreateFeather() {
            return (ItemRawMaterial)new ItemRawMaterial(178)
                .SetKeyName(LangResources.Items.Feather)
                .SetDontAddToPalette()
                .SetTextureName("feather");
        }

        /// <summary>
        /// The key comes from Items.Silk while the texture is "string". Key and texture are
        /// independent strings, and neither is taken from the method name.
        /// </summary>
        public ItemRawMaterial CreateString() {
            return (ItemRawMaterial)new ItemRawMaterial(177)
                .SetKeyName(LangResources.Items.Silk)
                .SetDontAddToPalette()
                .SetTextureName("string");
        }
    }
}
