/*
 * Keeps no state of its own: each call is handed unchanged to one of the two views passed in at
 * construction, so the order of calls, such as a DigStop after a DigStart, is left to the callers
 * and the views.
 */
using Planet.Model.Map.Block;
using Planet.View.SFX;
using UnityEngine;

namespace Planet.Controller.SFX
{
    /// <summary>
    /// One entry point for the block effects: selection, digging and hit effects go to the hit
    /// view, break debris to the crash view.
    /// </summary>
    public class BlockSfxController : IBlockSfxController
    {
        private readonly IBlockCrashSfxView _blockCrashSfxView;
        private readonly IBlockHitSfxView _blockHitSfxView;

        public BlockSfxController(IBlockHitSfxView blockHitSfxView, IBlockCrashSfxView blockCrashSfxView)
        {
            _blockHitSfxView = blockHitSfxView;
            _blockCrashSfxView = blockCrashSfxView;
        }

        public void DigStart(Ray worldRay)
        {
            _blockHitSfxView.DigStart(worldRay);
        }

        /// <summary>
        /// A call without a ray passes null on to the hit view as it is.
        /// </summary>
        public void DigStop(Ray? ray = null)
        {
            _blockHitSfxView.DigStop(ray);
        }

        public void ItemOnHitTargetBlock(Vector3 eyePosition)
        {
            _blockHitSfxView.ItemOnHitTargetBlock(eyePosition);
        }

        public void Select(bool state, Ray worldRay)
        {
            _blockHitSfxView.Select(state, worldRay);
        }

        /// <summary>
        /// Position, metadata and light reach the crash view untouched.
        /// </summary>
        public void ShowCrashParticles(Vector3 pos, Block targetBlock, byte metaData, float particlesLight)
        {
            _blockCrashSfxView.ShowCrashParticles(pos, targetBlock, metaData, particlesLight);
        }
    }
}
