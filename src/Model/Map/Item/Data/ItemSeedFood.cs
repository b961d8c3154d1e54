namespace Planet.Model.Map.Item.Data
{
    /// <summary>
    /// Food that is also a seed (carrot, potato): used on farmland it plants its crop.
    /// </summary>
    public class ItemSeedFood : ItemFood
    {
        public ItemSeedFood(int id, int cropBlockId, int healAmount, float saturationModifier)
            : base(id, healAmount, saturationModifier, false)
        {
            BlockId = cropBlockId;
        }
    }
}
