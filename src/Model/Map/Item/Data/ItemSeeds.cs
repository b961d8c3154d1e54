namespace Planet.Model.Map.Item.Data
{
    /// <summary>
    /// Seeds: used on farmland they plant their crop block, whose placement rule asks for the
    /// farmland.
    /// </summary>
    public class ItemSeeds : Item
    {
        public ItemSeeds(int id, int cropBlockId)
            : base(id)
        {
            BlockId = cropBlockId;
        }
    }
}
