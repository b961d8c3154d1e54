using Planet.Enums;
using Planet.Model.Atlas;
using Planet.Model.Map.Block.Builder;
using Planet.Model.Map.Block.Material;
using UnityEngine;

namespace Planet.Model.Map.Block.Data
{
    /// <summary>
    /// Half-height slab, in the lower half of its cell or, with metadata bit 8, the upper half;
    /// the double slab is a full cube. Textures: TextureName + "_top" and "_side".
    /// </summary>
    public class StoneSlabBlock : Block
    {
        private const int UpperHalf = 8;
        private static readonly Vector3 HalfSize = new Vector3(1f, 0.5f, 1f);
        private readonly bool _isDouble;

        public StoneSlabBlock(byte id, bool isDouble)
            : this(id, isDouble, BlockMaterial.Rock)
        {
        }

        protected StoneSlabBlock(byte id, bool isDouble, BlockMaterial material)
            : base(id, material)
        {
            _isDouble = isDouble;
            IsCube = isDouble;
            // A half slab leaves part of its neighbours' faces open, so they are drawn.
            IsTransparentTexture = !isDouble;
        }

        protected Rect TopTexture { get; set; }
        protected Rect SideTexture { get; set; }

        protected override Vector3 DefaultSize
        {
            get { return _isDouble ? Vector3.one : HalfSize; }
        }

        /// <summary>
        /// A half slab goes through the asymmetric builder, which draws its own vertices and
        /// applies GetOffset.
        /// </summary>
        public override void InitBuilder(IBlockBuilderFactory blockBuilderFactory)
        {
            if (_isDouble)
            {
                base.InitBuilder(blockBuilderFactory);
                return;
            }
            BlockBuilder = blockBuilderFactory.CreateAsymmetricBuilder();
            Vertices = BlockBuilder.Bounds2Vertices(DefaultSize);
        }

        public override Vector3 GetSize(byte metaData)
        {
            return DefaultSize;
        }

        public override Vector3 GetOffset(byte metaData)
        {
            return !_isDouble && (metaData & UpperHalf) != 0 ? new Vector3(0f, 0.5f, 0f) : Vector3.zero;
        }

        public override Rect GetFace(CubeFace face, CardinalDirections dir = CardinalDirections.North, byte metaData = 0)
        {
            return face == CubeFace.Top || face == CubeFace.Bottom ? TopTexture : SideTexture;
        }

        public override void RegisterTexture(IAtlasResources atlasResources)
        {
            TopTexture = atlasResources.GetTextureRect(TextureName + "_top");
            SideTexture = atlasResources.GetTextureRect(TextureName + "_side");
        }
    }
}
