/*
 * Spawns crash particles at a point for a block, its metadata byte and a light level.
 */
using Planet.Model.Map.Block;
using UnityEngine;

namespace Planet.View.SFX
{
    public interface IBlockCrashSfxView
    {
        void ShowCrashParticles(Vector3 pos, Block targetBlock, byte metaData, float particlesLight);
    }
}
