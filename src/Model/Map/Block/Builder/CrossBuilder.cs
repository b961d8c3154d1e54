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
    /// Builds plants as two diagonal quads, each seen from both sides, spanning the block's size
    /// at its offset; the cactus, a cross block with its own top, side and bottom, as an inset
    /// column. Light comes from the block's own cell.
    /// </summary>
    public class CrossBuilder : ShapeBuilder, ICrossBuilder
    {
        public CrossBuilder(IAtlasResources atlasResources, ILightCalculationService lightCalcService, ISunLightService sunLightService, IMeshDataFactory meshDataFactory)
            : base(atlasResources, lightCalcService, sunLightService, meshDataFactory)
        {
        }

        protected override void BuildShape(ShapeTarget t, int faces)
        {
            var size = t.Block.GetSize(t.Meta);
            var min = t.Block.GetOffset(t.Meta);
            if (t.Block is CactusBlock)
            {
                BuildBox(t, min, size, 0, Vector3.zero, faces, AllFaces, null, min);
                return;
            }
            var max = min + size;
            var uv = t.Block.GetFace(CubeFace.Front, CardinalDirections.North, t.Meta);
            AddDiagonal(t, new Vector3(min.x, min.y, min.z), new Vector3(max.x, min.y, max.z), max.y, uv, CubeFace.Front, CubeFace.Back);
            AddDiagonal(t, new Vector3(min.x, min.y, max.z), new Vector3(max.x, min.y, min.z), max.y, uv, CubeFace.Right, CubeFace.Left);
        }

        /// <summary>
        /// A vertical quad from foot a to foot b up to height top, once for each side.
        /// </summary>
        private void AddDiagonal(ShapeTarget t, Vector3 a, Vector3 b, float top, Rect uv, CubeFace front, CubeFace back)
        {
            var aTop = new Vector3(a.x, top, a.z);
            var bTop = new Vector3(b.x, top, b.z);
            AddQuad(t, new[] {a, aTop, bTop, b}, uv, front);
            AddQuad(t, new[] {b, bTop, aTop, a}, uv, back);
        }
    }
}
