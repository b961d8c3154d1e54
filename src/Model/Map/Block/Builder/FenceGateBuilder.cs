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
    /// Builds a fence gate across the middle of the cell: a post at each end and two bars between
    /// them, turned a quarter for gates facing east or west. Open (bit 0x04), each half's bars
    /// swing round to stand out from its post.
    /// </summary>
    public class FenceGateBuilder : ShapeBuilder, IFenceGateBuilder
    {
        private const float Post = 0.125f;
        private const float Depth = 0.4375f;
        private static readonly float[] BarHeights = {0.375f, 0.75f};
        private const float BarHeight = 0.1875f;

        public FenceGateBuilder(IAtlasResources atlasResources, ILightCalculationService lightCalcService, ISunLightService sunLightService, IMeshDataFactory meshDataFactory)
            : base(atlasResources, lightCalcService, sunLightService, meshDataFactory)
        {
        }

        protected override void BuildShape(ShapeTarget t, int faces)
        {
            var gate = (FenceGateBlock)t.Block;
            var direction = gate.GetDirection(t.Meta);
            var turns = direction == CardinalDirections.East || direction == CardinalDirections.West ? 1 : 0;
            var postSize = new Vector3(Post, 0.75f, Post);
            BuildBox(t, new Vector3(0f, 0.25f, Depth), postSize, turns, Vector3.zero, faces, AllFaces);
            BuildBox(t, new Vector3(1f - Post, 0.25f, Depth), postSize, turns, Vector3.zero, faces, AllFaces);
            var open = (t.Meta & 0x04) != 0;
            foreach (var y in BarHeights)
            {
                if (open)
                {
                    // Each half is 3/8 long and stands out north from its post.
                    const int ends = AllFaces & ~(1 << (int)CubeFace.Back);
                    var size = new Vector3(Post, BarHeight, 0.375f);
                    BuildBox(t, new Vector3(0f, y, Depth + Post), size, turns, Vector3.zero, 0, ends, gate.GetSideFace());
                    BuildBox(t, new Vector3(1f - Post, y, Depth + Post), size, turns, Vector3.zero, 0, ends, gate.GetSideFace());
                }
                else
                {
                    const int sides = AllFaces & ~(1 << (int)CubeFace.Left) & ~(1 << (int)CubeFace.Right);
                    BuildBox(t, new Vector3(Post, y, Depth), new Vector3(1f - 2 * Post, BarHeight, Post), turns, Vector3.zero, 0, sides,
                        gate.GetSideFace());
                }
            }
        }
    }
}
