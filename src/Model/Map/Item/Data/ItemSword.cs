namespace Planet.Model.Map.Item.Data
{
    /// <summary>
    /// A weapon: it digs every block a little faster than a hand and harvests none.
    /// </summary>
    public class ItemSword : ItemTool
    {
        public ItemSword(int id, ToolMaterial material)
            : base(id, material)
        {
        }

        public override float GetStrengthVsBlock(Block.Block block)
        {
            return 1.5f;
        }
    }
}
