using Planet.Enums;
using Planet.Model.Atlas;
using Planet.Service.Environment;
using Planet.Service.Map;
using UnityEngine;

namespace Planet.Model.Map.Block.Builder
{
    /// <summary>
    /// Builds the torch's thin post where TorchBlock puts it: centred on the floor, or raised
    /// against the side of its support. The texture is cut as for a centred post, which is where
    /// the torch tile draws it.
    /// </summary>
    public class TorchBuilder : ShapeBuilder, ITorchBuilder
    {
        public TorchBuilder(IAtlasResources atlasResources, ILightCalculationService lightCalcService, ISunLightService sunLightService, IMeshDataFactory meshDataFactory)
            : base(atlasResources, lightCalcService, sunLightService, meshDataFactory)
        {
        }

        protected override void BuildShape(ShapeTarget t, int faces)
        {
            var size = t.Block.GetSize(t.Meta);
            var centred = new Vector3(0.5f - size.x / 2, 0f, 0.5f - size.z / 2);
            BuildBox(t, t.Block.GetOffset(t.Meta), size, 0, Vector3.zero, faces, AllFaces, null, centred);
        }
    }
}
