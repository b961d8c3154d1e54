using Planet.Model.Map.Block.Material;

namespace Planet.Model.Map.Block.Data
{
    /// <summary>
    /// See-through, drawn with the translucent atlas, and slippery.
    /// </summary>
    public class IceBlock : Block
    {
        public IceBlock(byte id)
            : base(id, BlockMaterial.Ice)
        {
            IsTranslucent = true;
            Slipperiness = 0.98f;
            LightOpacity = 3;
        }
    }
}
