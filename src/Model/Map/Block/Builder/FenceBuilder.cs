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
    /// Builds a fence: the centred post, and two bars toward each side whose neighbour
    /// FenceBlock.CheckNeighborBlock accepts. A held fence has no neighbours, so only the post.
    /// </summary>
    public class FenceBuilder : ShapeBuilder, IFenceBuilder
    {
        private static readonly Vector3i[] Sides = {Vector3i.Forward, Vector3i.Right, Vector3i.Back, Vector3i.Left};
        private static readonly float[] BarHeights = {0.375f, 0.75f};
        private static readonly Vector3 BarSize = new Vector3(0.125f, 0.1875f, 0.375f);

        public FenceBuilder(IAtlasResources atlasResources, ILightCalculationService lightCalcService, ISunLightService sunLightService, IMeshDataFactory meshDataFactory)
            : base(atlasResources, lightCalcService, sunLightService, meshDataFactory)
        {
        }

        protected override void BuildShape(ShapeTarget t, int faces)
        {
            BuildBox(t, new Vector3(0.375f, 0f, 0.375f), new Vector3(0.25f, 1f, 0.25f), 0, Vector3.zero, faces, AllFaces);
            if (t.Map == null)
                return;
            var fence = (FenceBlock)t.Block;
            // Bars are built running north and turned; their end in the post is hidden and their
            // end on the cell's side meets the neighbour.
            const int barFaces = AllFaces & ~(1 << (int)CubeFace.Back);
            for (var turns = 0; turns < Sides.Length; turns++)
            {
                if (!fence.CheckNeighborBlock(t.Map, t.WorldPos + Sides[turns]))
                    continue;
                foreach (var y in BarHeights)
                    BuildBox(t, new Vector3(0.4375f, y, 0.625f), BarSize, turns, Vector3.zero, 0, barFaces, fence.GetSideFace());
            }
        }
    }
}
