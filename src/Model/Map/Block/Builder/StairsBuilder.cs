using Planet.Enums;
using Planet.Model.Atlas;
using Planet.Model.Map.Block.Data;
using Planet.Service.Environment;
using Planet.Service.Map;
using UnityEngine;

namespace Planet.Model.Map.Block.Builder
{
    /// <summary>
    /// Builds stairs as a half slab and a quarter step on the half they climb toward, built facing
    /// north and turned to the direction in the metadata; bit 4 turns them upside down.
    /// </summary>
    public class StairsBuilder : ShapeBuilder, IStairsBuilder
    {
        public StairsBuilder(IAtlasResources atlasResources, ILightCalculationService lightCalcService, ISunLightService sunLightService, IMeshDataFactory meshDataFactory)
            : base(atlasResources, lightCalcService, sunLightService, meshDataFactory)
        {
        }

        protected override void BuildShape(ShapeTarget t, int faces)
        {
            var turns = AsymmetricBlock.QuarterTurns(t.Block.GetDirection(t.Meta));
            var upsideDown = (t.Meta & BlocksDataValue.StairsTop) != 0;
            var slabMin = new Vector3(0f, upsideDown ? 0.5f : 0f, 0f);
            var stepMin = new Vector3(0f, upsideDown ? 0f : 0.5f, 0.5f);
            var slabInner = 1 << (int)(upsideDown ? CubeFace.Bottom : CubeFace.Top);
            // The step's back is open toward the low half; its face on the slab is hidden.
            var stepInner = 1 << (int)CubeFace.Back;
            BuildBox(t, slabMin, new Vector3(1f, 0.5f, 1f), turns, Vector3.zero, faces, slabInner, null, slabMin);
            BuildBox(t, stepMin, new Vector3(1f, 0.5f, 0.5f), turns, Vector3.zero, faces, stepInner, null, stepMin);
        }
    }
}
