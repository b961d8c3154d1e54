using Planet.Enums;
using Planet.Model.Atlas;
using Planet.Tools.Map;
using UnityEngine;

namespace Planet.Model.Map.Block.Builder
{
    /// <summary>
    /// Builds a held item: its icon from the item atlas on both faces of a thin unit plate, the
    /// plate's edges showing the icon's outer texel rows, with fixed face shading. The plate stands
    /// on its bottom edge, centred on x and z, is turned by rotation (Euler degrees) and then moved
    /// by offset.
    /// </summary>
    public class ItemBuilder : IItemBuilder
    {
        private const float Thickness = 1f / 16;
        private static readonly Vector3 Centre = new Vector3(-0.5f, 0f, -Thickness / 2);
        private static readonly byte[] Shade = {230, 230, 205, 205, 255, 205};

        private readonly IAtlasResources _atlasResources;
        private readonly IMeshDataFactory _meshDataFactory;

        public ItemBuilder(IAtlasResources atlasResources, IMeshDataFactory meshDataFactory)
        {
            _atlasResources = atlasResources;
            _meshDataFactory = meshDataFactory;
        }

        public IMeshData BuildItem(Item.Item item, Vector3 offset, Vector3 rotation)
        {
            var mesh = _meshDataFactory.Create();
            var indices = mesh.GetIndices(_atlasResources.ItemAtlas);
            var icon = item.GetPreviewFace(CubeFace.Front);
            var vertices = BlockBuilder.Bounds2Vertices(new Vector3(1f, 1f, Thickness));
            float edgeU = icon.width * Thickness, edgeV = icon.height * Thickness;
            var uvs = new[]
            {
                icon, icon,
                new Rect(icon.xMax - edgeU, icon.y, edgeU, icon.height), new Rect(icon.x, icon.y, edgeU, icon.height),
                new Rect(icon.x, icon.yMax - edgeV, icon.width, edgeV), new Rect(icon.x, icon.y, icon.width, edgeV)
            };
            for (var face = 0; face < vertices.Length; face++)
            {
                BuildUtils.AddFaceIndices(mesh.Vertices.Count, indices);
                BuildUtils.AddVertices(mesh.Vertices, vertices[face], Centre);
                BuildUtils.AddFaceUV(uvs[face], mesh.Uv);
                var shade = new Color32(Shade[face], Shade[face], Shade[face], 255);
                for (var i = 0; i < 4; i++)
                    mesh.Colors.Add(shade);
            }
            mesh.Rotate(Quaternion.Euler(rotation));
            mesh.Translate(offset);
            return mesh;
        }
    }
}
