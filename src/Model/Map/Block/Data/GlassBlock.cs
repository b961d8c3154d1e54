using Planet.Model.Map.Block.Material;

namespace Planet.Model.Map.Block.Data
{
    /// <summary>
    /// See-through cube: the faces of its neighbours show through it.
    /// </summary>
    public class GlassBlock : Block
    {
        public GlassBlock(byte id)
            : base(id, BlockMaterial.Glass)
        {
        }
    }
}
