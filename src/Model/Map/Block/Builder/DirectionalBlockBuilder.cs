using Planet.Enums;
using Planet.Model.Atlas;
using Planet.Service.Environment;
using Planet.Service.Map;
using UnityEngine;

namespace Planet.Model.Map.Block.Builder
{
    /// <summary>
    /// Builds a cube whose textures follow the facing in its metadata (furnace, pumpkin,
    /// dispenser): each face asks the block with the block's direction, which BlockBuilder does not
    /// pass.
    /// </summary>
    public class DirectionalBlockBuilder : ShapeBuilder, IDirectionalBlockBuilder
    {
        public DirectionalBlockBuilder(IAtlasResources atlasResources, ILightCalculationService lightCalcService, ISunLightService sunLightService, IMeshDataFactory meshDataFactory)
            : base(atlasResources, lightCalcService, sunLightService, meshDataFactory)
        {
        }

        protected override void BuildShape(ShapeTarget t, int faces)
        {
            var direction = t.Block.GetDirection(t.Meta);
            for (var i = 0; i < Faces.Length; i++)
            {
                if ((faces & (1 << i)) != 0)
                    AddQuad(t, t.Block.Vertices[i], t.Block.GetFace(Faces[i], direction, t.Meta), Faces[i]);
            }
        }
    }
}
