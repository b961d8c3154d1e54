using Planet.Model.Map.Block.Material;

namespace Planet.Model.Map.Block.Data
{
    public class StoneBlock : Block
    {
        public StoneBlock(byte id)
            : base(id, BlockMaterial.Rock)
        {
        }
    }
}
