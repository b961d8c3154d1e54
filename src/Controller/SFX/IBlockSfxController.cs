/*
 * Block sound and particle effects driven by dig, select and hit calls. DigStop's Ray is optional
 * and defaults to null.
 */
using Planet.Model.Map.Block;
using UnityEngine;

namespace Planet.Controller.SFX {
    public interface IBlockSfxController {
        void DigStart(Ray worldRay);
		void DigStop(Ray? ray = null);
		void ItemOnHitTargetBlock(Vector3 eyePosition);
		void Select(bool state, Ray worldRay);
		void ShowCrashParticles(Vector3 pos, Block targetBlock, byte metaData, float particlesLight);
	}
}
