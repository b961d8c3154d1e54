using Planet.Enums;
using Planet.Model.Atlas;
using Planet.Service.Environment;
using Planet.Service.Map;
using UnityEngine;

namespace Planet.Model.Map.Block.Builder
{
    /// <summary>
    /// Builds the door's 1/8-thick slab. The closed slab stands on the side its facing (bits 0-1)
    /// names; an open door (bit 0x04) is turned a further quarter, and a closed door joined to a
    /// neighbour (bit 0x10) a half, so that DoorBlock.GetOffset brings it back into the cell.
    /// </summary>
    public class DoorBuilder : ShapeBuilder, IDoorBuilder
    {
        private static readonly Vector3 CellCentre = new Vector3(0.5f, 0f, 0.5f);

        public DoorBuilder(IAtlasResources atlasResources, ILightCalculationService lightCalcService, ISunLightService sunLightService, IMeshDataFactory meshDataFactory)
            : base(atlasResources, lightCalcService, sunLightService, meshDataFactory)
        {
        }

        protected override void BuildShape(ShapeTarget t, int faces)
        {
            var meta = t.Meta;
            var turns = ((meta & 0x03) + 3 + ((meta & 0x04) != 0 ? 1 : (meta & 0x10) != 0 ? 2 : 0)) & 3;
            // GetSize gives the slab as it lies in the world; unturn it to the north-facing slab.
            var size = t.Block.GetSize(meta);
            if ((turns & 1) == 1)
                size = new Vector3(size.z, size.y, size.x);
            // GetOffset is the move after a turn about the cell's corner; BuildBox turns about
            // the centre, which is that move for every offset in the cell.
            var shift = t.Block.GetOffset(meta) - CellCentre + Quaternion.Euler(0f, 90f * turns, 0f) * CellCentre;
            BuildBox(t, Vector3.zero, size, turns, shift, faces, AllFaces, null, null, t.Block.GetDirection(meta));
        }
    }
}
