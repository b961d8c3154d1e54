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
    /// Builds a grid block (vines) as one flat quad, just off the side of its cell that each
    /// direction bit of the metadata names (BlocksDataValue.Vines*; no bit is south), facing into
    /// the cell. UVs come from GridBlock.GetFace(meta).
    /// </summary>
    public class GridBuilder : ShapeBuilder, IGridBuilder
    {
        private const float Inset = 0.0625f;

        public GridBuilder(IAtlasResources atlasResources, ILightCalculationService lightCalcService, ISunLightService sunLightService, IMeshDataFactory meshDataFactory)
            : base(atlasResources, lightCalcService, sunLightService, meshDataFactory)
        {
        }

        protected override void BuildShape(ShapeTarget t, int faces)
        {
            var uv = ((GridBlock)t.Block).GetFace((int)t.Meta);
            if (t.Meta == BlocksDataValue.VinesSouth)
                AddSide(t, CubeFace.Front, new Vector3(0f, 0f, Inset - 1f), uv);
            if ((t.Meta & BlocksDataValue.VinesWest) != 0)
                AddSide(t, CubeFace.Right, new Vector3(Inset - 1f, 0f, 0f), uv);
            if ((t.Meta & BlocksDataValue.VinesNorth) != 0)
                AddSide(t, CubeFace.Back, new Vector3(0f, 0f, 1f - Inset), uv);
            if ((t.Meta & BlocksDataValue.VinesEast) != 0)
                AddSide(t, CubeFace.Left, new Vector3(1f - Inset, 0f, 0f), uv);
        }

        /// <summary>
        /// The cube face that looks the way the quad must, moved to the far side of the cell.
        /// </summary>
        private void AddSide(ShapeTarget t, CubeFace face, Vector3 shift, Rect uv)
        {
            var corners = new Vector3[4];
            for (var j = 0; j < 4; j++)
                corners[j] = VerticesTemplate[(int)face][j] + shift;
            AddQuad(t, corners, uv, face);
        }
    }
}
