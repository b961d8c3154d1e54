using Planet.Enums;
using Planet.Model.Atlas;
using Planet.Service.Environment;
using Planet.Service.Map;
using UnityEngine;

namespace Planet.Model.Map.Block.Builder
{
    /// <summary>
    /// Builds the trap door's hatch where TrapDoorBlock's size and offset put it: flat at the
    /// bottom or top of the cell, or standing against a side when open. Each face shows the part
    /// of the tile it covers.
    /// </summary>
    public class TrapDoorBuilder : ShapeBuilder, ITrapDoorBuilder
    {
        public TrapDoorBuilder(IAtlasResources atlasResources, ILightCalculationService lightCalcService, ISunLightService sunLightService, IMeshDataFactory meshDataFactory)
            : base(atlasResources, lightCalcService, sunLightService, meshDataFactory)
        {
        }

        protected override void BuildShape(ShapeTarget t, int faces)
        {
            var offset = t.Block.GetOffset(t.Meta);
            BuildBox(t, offset, t.Block.GetSize(t.Meta), 0, Vector3.zero, faces, AllFaces, null, offset);
        }
    }
}
