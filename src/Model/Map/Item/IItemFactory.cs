/*
 * Declares a creation method for each item type, and each method returns a typed Item subclass.
 * Tools come per material as swords, shovels, pickaxes, axes and hoes. Armour comes per material
 * as helmets, chest plates, leggings and boots. Crafting materials share one raw-material class.
 */
using Planet.Model.Map.Item.Data;

namespace Planet.Model.Map.Item
{
    public interface IItemFactory
    {
        ItemShears CreateShears();
        ItemSword CreateWoodSword();
        ItemShovel CreateWoodShovel();
        ItemPickaxe CreateWoodPickAxe();
        ItemAxe CreateWoodAxe();
        ItemHoe CreateWoodHoe();
        ItemSword CreateStoneSword();
        ItemShovel CreateStoneShovel();
        ItemPickaxe CreateStonePickAxe();
        ItemAxe CreateStoneAxe();
        ItemHoe CreateStoneHoe();
        ItemSword CreateIronSword();
        ItemShovel CreateIronShovel();
        ItemPickaxe CreateIronPickAxe();
        ItemAxe CreateIronAxe();
        ItemHoe CreateIronHoe();
        ItemSword CreateGoldSword();
        ItemShovel CreateGoldShovel();
        ItemPickaxe CreateGoldPickAxe();
        ItemAxe CreateGoldAxe();
        ItemHoe CreateGoldHoe();
        ItemSword CreateDiamondSword();
        ItemPickaxe CreateDiamondPickAxe();
        ItemAxe CreateDiamondAxe();
        ItemHoe CreateDiamondHoe();
        /// <summary>
        /// Every door variant shares ItemDoor.
        /// </summary>
        ItemDoor CreateWoodDoorItem();
        ItemDoor CreateIronDoorItem();
        ItemDoor CreateSpruceDoorItem();
        ItemDoor CreateBirchDoorItem();
        ItemDoor CreateJungleDoorItem();
        ItemBed CreateBedItem();
        /// <summary>
        /// Sticks, ingots including the diamond one, leather, wheat, feathers and string all share
        /// ItemRawMaterial.
        /// </summary>
        ItemRawMaterial CreateStick();
        ItemRawMaterial CreateIronIngot();
        ItemRawMaterial CreateGoldIngot();
        ItemRawMaterial CreateDiamondIngot();
        ItemCoal CreateCoal();
        /// <summary>
        /// Food items use ItemFood, except carrot and potato, which use ItemSeedFood.
        /// </summary>
        ItemFood CreateRawBeef();
        ItemFood CreateRawPorkchop();
        ItemFood CreateRottenFlesh();
        ItemFood CreateSteak();
        ItemFood CreateCookedPorkchop();
        ItemEgg CreateEgg();
        ItemFood CreateBread();
        ItemFood CreateRawChicken();
        ItemFood CreateCookedChicken();
        ItemSeedFood CreateCarrot();
        ItemSeedFood CreatePotato();
        ItemFood CreateCookedPotato();
        ItemFood CreatePoisonousPotato();
        ItemFood CreateSpiderEye();
        ItemFood CreateMelon();
        /// <summary>
        /// Leather, gold, iron and diamond each have four armour pieces, and all of them share
        /// ItemArmor.
        /// </summary>
        ItemArmor CreateLeatherHelmet();
        ItemArmor CreateLeatherChestPlate();
        ItemArmor CreateLeatherLeggins();
        ItemArmor CreateLeatherBoots();
        ItemArmor CreateGoldHelmet();
        ItemArmor CreateGoldChestPlate();
        ItemArmor CreateGoldLeggins();
        ItemArmor CreateGoldBoots();
        ItemArmor CreateIronHelmet();
        ItemArmor CreateIronChestPlate();
        ItemArmor CreateIronLeggins();
        ItemArmor CreateIronBoots();
        ItemArmor CreateDiamondHelmet();
        ItemArmor CreateDiamondChestPlate();
        ItemArmor CreateDiamondLeggins();
        ItemArmor CreateDiamondBoots();
        ItemRawMaterial CreateLeatherItem();
        ItemSeeds CreateSeeds();
        ItemRawMaterial CreateWheat();
        ItemSeeds CreatePumpkinSeeds();
        ItemSeeds CreateMelonSeeds();
        /// <summary>
        /// The empty, water and lava buckets share ItemBucket, while the milk bucket has its own
        /// ItemBucketMilk class.
        /// </summary>
        ItemBucket CreateBucketEmpty();
        ItemBucket CreateBucketWater();
        ItemBucket CreateBucketLava();
        ItemBucketMilk CreateBucketMilk();
        ItemRawMaterial CreateFeather();
        ItemRawMaterial CreateString();
    }
}
