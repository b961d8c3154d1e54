using Planet.Enums;
using Planet.Model.Atlas;
using Planet.Service.Environment;
using Planet.Service.Map;
using UnityEngine;

namespace Planet.Model.Map.Block.Builder
{
    /// <summary>
    /// Builds a log as a cube. LogBlock.GetFace puts the rings on the ends of its axis; here the
    /// bark of the faces along a lying log (axis bits 4 = X, 8 = Z) is turned to run with it.
    /// </summary>
    public class LogBuilder : ShapeBuilder, ILogBuilder
    {
        public LogBuilder(IAtlasResources atlasResources, ILightCalculationService lightCalcService, ISunLightService sunLightService, IMeshDataFactory meshDataFactory)
            : base(atlasResources, lightCalcService, sunLightService, meshDataFactory)
        {
        }

        protected override void BuildShape(ShapeTarget t, int faces)
        {
            var axis = t.Meta & 12;
            for (var i = 0; i < Faces.Length; i++)
            {
                if ((faces & (1 << i)) == 0)
                    continue;
                var face = Faces[i];
                var sideways = face == CubeFace.Right || face == CubeFace.Left;
                var along = axis == 4 ? !sideways : axis == 8 && sideways;
                AddQuad(t, t.Block.Vertices[i], t.Block.GetFace(face, CardinalDirections.North, t.Meta), face, along ? 1 : 0);
            }
        }
    }
}
