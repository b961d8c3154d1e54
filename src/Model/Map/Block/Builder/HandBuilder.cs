using Planet.Model.Atlas;
using Planet.Service.Options;
using Planet.Service.Skin;
using Planet.Tools.Map;
using UnityEngine;

namespace Planet.Model.Map.Block.Builder
{
    /// <summary>
    /// Builds the empty hand: the right arm of the worn skin (4 x 12 x 4 texels of the usual
    /// 64 x 32 skin layout) as a cuboid with fixed face shading. Its UVs are measured from the
    /// skin's top-left corner, which the hand material's offset moves to the worn skin, as
    /// EnemyView does; so each build first points the hand material at the current skin.
    /// </summary>
    public class HandBuilder : IHandBuilder
    {
        /// <summary>
        /// Texels per UV unit in a skin pack, as AtlasResources measures skin positions.
        /// </summary>
        private const float SkinTextureSize = 512f;

        private static readonly Vector3 ArmSize = new Vector3(0.25f, 0.75f, 0.25f);
        private static readonly Vector3 ArmOffset = new Vector3(-0.125f, -0.8f, -0.125f);

        /// <summary>
        /// Per cube face (Front, Back, Right, Left, Top, Bottom): the arm's texels (x, y, width,
        /// height, from the skin's top-left) and shading. Back faces the camera.
        /// </summary>
        private static readonly Rect[] ArmTexels =
        {
            new Rect(52, 20, 4, 12), new Rect(44, 20, 4, 12), new Rect(40, 20, 4, 12), new Rect(48, 20, 4, 12),
            new Rect(44, 16, 4, 4), new Rect(48, 16, 4, 4)
        };
        private static readonly byte[] Shade = {230, 230, 205, 205, 255, 205};

        private readonly IAtlasResources _atlasResources;
        private readonly IMeshDataFactory _meshDataFactory;
        private readonly IOptionsService _optionsService;
        private readonly ISkinService _skinService;

        public HandBuilder(IAtlasResources atlasResources, IMeshDataFactory meshDataFactory, IOptionsService optionsService, ISkinService skinService)
        {
            _atlasResources = atlasResources;
            _meshDataFactory = meshDataFactory;
            _optionsService = optionsService;
            _skinService = skinService;
        }

        public IMeshData BuildTool()
        {
            var atlas = _atlasResources.HandAtlas;
            var skin = _skinService.GetSkinPackAndOffsetBySkinId(_optionsService.Options.Skin);
            if (skin != null)
            {
                atlas.Material.mainTexture = skin.First;
                atlas.Material.mainTextureOffset = skin.Second;
            }

            var mesh = _meshDataFactory.Create();
            var indices = mesh.GetIndices(atlas);
            var vertices = BlockBuilder.Bounds2Vertices(ArmSize);
            for (var face = 0; face < vertices.Length; face++)
            {
                var texels = ArmTexels[face];
                var uv = new Rect(texels.x / SkinTextureSize, -texels.yMax / SkinTextureSize, texels.width / SkinTextureSize,
                    texels.height / SkinTextureSize);
                BuildUtils.AddFaceIndices(mesh.Vertices.Count, indices);
                BuildUtils.AddVertices(mesh.Vertices, vertices[face], ArmOffset);
                BuildUtils.AddFaceUV(uv, mesh.Uv);
                var shade = new Color32(Shade[face], Shade[face], Shade[face], 255);
                for (var i = 0; i < 4; i++)
                    mesh.Colors.Add(shade);
            }
            return mesh;
        }
    }
}
