using Planet.Enums;
using Planet.Model.Atlas;
using Planet.Model.Map.Block.Data;
using Planet.Service.Environment;
using Planet.Service.Map;
using Planet.Tools.Map;
using UnityEngine;

namespace Planet.Model.Map.Block.Builder
{
    /// <summary>
    /// Base of the builders whose blocks are drawn as boxes or quads smaller than the cell. Build
    /// and BuildTool share BuildShape; a held tool has no map, so all its faces are built and lit
    /// with the fixed face shading. Each emitted face gets exactly four colours, in onlyLight mode
    /// too, so a light-only pass matches the mesh it recolours.
    /// </summary>
    public abstract class ShapeBuilder : BlockBuilder
    {
        protected const int AllFaces = 0x3F;
        private static readonly Vector3 CellCentre = new Vector3(0.5f, 0f, 0.5f);

        protected ShapeBuilder(IAtlasResources atlasResources, ILightCalculationService lightCalcService, ISunLightService sunLightService, IMeshDataFactory meshDataFactory)
            : base(atlasResources, lightCalcService, sunLightService, meshDataFactory)
        {
        }

        /// <summary>
        /// What one call builds: the block, its metadata, where it goes in the mesh and, with a
        /// map, where it is in the world.
        /// </summary>
        protected struct ShapeTarget
        {
            public Block Block;
            public byte Meta;
            public Vector3 Position;
            public Vector3i WorldPos;
            public IMap Map;
            public IMeshData Mesh;
            public bool OnlyLight;
        }

        public override bool Build(Vector3i localPos, Vector3i worldPos, IMap map, IMeshData mesh, bool onlyLight, BlockData blockData, Block block, CubeFace? onlyFace = null)
        {
            var faces = block.GetVisibleFaces(blockData, worldPos, map, onlyFace);
            if (faces == 0)
                return false;
            if (faces == (byte)VisibleFaceMasks.UpdateRequired)
                return true;
            BuildShape(new ShapeTarget
            {
                Block = block, Meta = blockData.Metadata, Position = (Vector3)localPos, WorldPos = worldPos, Map = map,
                Mesh = mesh, OnlyLight = onlyLight
            }, faces & AllFaces);
            return true;
        }

        public override IMeshData BuildTool(Block block, byte metaData = 0)
        {
            var mesh = MeshDataFactory.Create();
            BuildShape(new ShapeTarget {Block = block, Meta = metaData, Position = Vector3.zero, Mesh = mesh}, AllFaces);
            mesh.Translate(block.BaseBuildToolOffset);
            return mesh;
        }

        /// <summary>
        /// Adds the block's shape; faces is the mask of visible world faces (bit i = CubeFace i).
        /// </summary>
        protected abstract void BuildShape(ShapeTarget t, int faces);

        /// <summary>
        /// Adds the box [min, min + size] of the unturned shape, turned by quarterTurns about the
        /// cell's vertical centre line and then moved by shift. A face on the cell's border is
        /// built when its world face is in faces; the faces in inner (local bits) always are.
        /// UVs are fixedUv or the block's GetFace; with cropAt, the texture is cut to the part
        /// of the cell that the box placed at cropAt covers.
        /// </summary>
        protected void BuildBox(ShapeTarget t, Vector3 min, Vector3 size, int quarterTurns, Vector3 shift, int faces, int inner,
            Rect? fixedUv = null, Vector3? cropAt = null, CardinalDirections dir = CardinalDirections.North)
        {
            var rotation = Quaternion.Euler(0f, 90f * quarterTurns, 0f);
            var max = min + size;
            for (var f = 0; f < Faces.Length; f++)
            {
                var face = (CubeFace)f;
                var worldFace = AsymmetricBlock.Turn(face, quarterTurns);
                var onBorder = OnBorder(face, min, max);
                if (onBorder ? (faces & (1 << (int)worldFace)) == 0 : (inner & (1 << f)) == 0)
                    continue;
                var corners = new Vector3[4];
                for (var j = 0; j < 4; j++)
                {
                    var p = Vector3.Scale(VerticesTemplate[f][j], size) + min;
                    corners[j] = rotation * (p - CellCentre) + CellCentre + shift;
                }
                var uv = fixedUv ?? t.Block.GetFace(face, dir, t.Meta);
                if (cropAt.HasValue)
                    uv = Crop(uv, f, cropAt.Value, size);
                AddQuad(t, corners, uv, worldFace);
            }
        }

        /// <summary>
        /// Appends one quad (corners in cell space, in BlockBuilder's LB, LT, RT, RB order) and its
        /// light, which comes from the cell next to lightFace, or from the fixed shading in a tool.
        /// uvTurns turns the texture a quarter at a time.
        /// </summary>
        protected void AddQuad(ShapeTarget t, Vector3[] corners, Rect uv, CubeFace lightFace, int uvTurns = 0)
        {
            if (!t.OnlyLight)
            {
                var indices = t.Mesh.GetIndices(AtlasResources.GetAtlas(t.Block));
                BuildUtils.AddFaceIndices(t.Mesh.Vertices.Count, indices);
                BuildUtils.AddVertices(t.Mesh.Vertices, corners, t.Position);
                AddUv(uv, t.Mesh, uvTurns);
            }
            if (t.Map == null)
                BuildSimpleFaceLight(lightFace, t.Mesh);
            else
                BuildFaceLight(t.Map, lightFace, t.WorldPos + t.Block.GetAlphaCoords(lightFace), t.Mesh);
        }

        private static void AddUv(Rect uv, IMeshData mesh, int turns)
        {
            var corners = new[]
            {
                new Vector2(uv.xMin, uv.yMin), new Vector2(uv.xMin, uv.yMax), new Vector2(uv.xMax, uv.yMax),
                new Vector2(uv.xMax, uv.yMin)
            };
            for (var i = 0; i < 4; i++)
                mesh.Uv.Add(corners[(i + turns) & 3]);
        }

        private static bool OnBorder(CubeFace face, Vector3 min, Vector3 max)
        {
            const float e = 0.001f;
            switch (face)
            {
                case CubeFace.Front: return max.z > 1f - e;
                case CubeFace.Back: return min.z < e;
                case CubeFace.Right: return max.x > 1f - e;
                case CubeFace.Left: return min.x < e;
                case CubeFace.Top: return max.y > 1f - e;
                default: return min.y < e;
            }
        }

        /// <summary>
        /// The part of a tile that a face of the box at min covers, measured along the face's own
        /// u (corner 0 to 3) and v (corner 0 to 1) axes of the unit-cube template.
        /// </summary>
        private static Rect Crop(Rect uv, int face, Vector3 min, Vector3 size)
        {
            var origin = VerticesTemplate[face][0];
            var uAxis = VerticesTemplate[face][3] - origin;
            var vAxis = VerticesTemplate[face][1] - origin;
            var p0 = Vector3.Scale(origin, size) + min - origin;
            var p1 = Vector3.Scale(VerticesTemplate[face][2], size) + min - origin;
            float u0 = Vector3.Dot(p0, uAxis), u1 = Vector3.Dot(p1, uAxis);
            float v0 = Vector3.Dot(p0, vAxis), v1 = Vector3.Dot(p1, vAxis);
            return new Rect(uv.x + u0 * uv.width, uv.y + v0 * uv.height, (u1 - u0) * uv.width, (v1 - v0) * uv.height);
        }
    }
}
