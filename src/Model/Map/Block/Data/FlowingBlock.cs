/*
 * Fluid variant that gives a lava particle at its surface unless it is water or an obstacle fills
 * the cell above.
 */
using System;
using Planet.Enums;
using Planet.Model.Map.Block.Material;
using Planet.Model.Particles;
using Planet.Tools;
using Planet.Tools.Map;

using UnityEngine;

namespace Planet.Model.Map.Block.Data
{
    public class FlowingBlock : FluidBlock
    {
        public FlowingBlock(byte id, BlockMaterial blockMaterial)
            : base(id, blockMaterial)
        {
        }

        public override ParticleProperty GetParticleProperty(IMap map, Vector3i pos)
        {
            if (IsWater)
            {
                return null;
            }
            BlockData abBd = map.GetBlockData(pos.X, pos.Y + 1, pos.Z);
            if (abBd.IsObstacle)
            {
                return null;
            }
            System.Random random = new System.Random();
            // random.Next(-5, 6) returns -5 to 5, so x and z jitter by up to 0.5 in steps of 0.1,
            // and the particle sits half a block up.
            var particlePos = new Vector3(pos.X + random.Next(-5, 6) * 0.1f, 
                pos.Y + 0.5f, pos.Z + random.Next(-5, 6) * 0.1f);
            return new ParticleProperty(particlePos, 0, ParticleType.Lava);
        }
    }
}
