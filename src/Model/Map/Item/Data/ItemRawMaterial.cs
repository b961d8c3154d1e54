namespace Planet.Model.Map.Item.Data
{
    /// <summary>
    /// A crafting material (stick, ingot, string...) with no use of its own.
    /// </summary>
    public class ItemRawMaterial : Item
    {
        public ItemRawMaterial(int id)
            : base(id)
        {
        }
    }
}
