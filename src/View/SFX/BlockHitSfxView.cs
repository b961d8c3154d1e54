/*
 * Shows block-dig feedback. Each hit plays the block's hit sound and emits a few particles
 * textured with the block's crash face and tinted by its lighting. DigStart, or Select with state
 * true, stores the aim ray, and DigStop clears it. ItemOnHitTargetBlock does nothing unless a ray
 * is stored. When one is, the hit raycasts along it, looks up the block data and block definition,
 * and places and orients the particle emitter at the block's center before emitting.
 */
using Planet.Controller.Audio;
using Planet.Controller.Environment;
using Planet.Model.Map;
using Planet.Model.Map.Block;
using Planet.Service.Map;
using Planet.Tools;
using Planet.Tools.Map;
using Uniject;
using Uniject.Impl;
using UnityEngine;

namespace Planet.View.SFX {
    public class BlockHitSfxView : TestableComponent, IBlockHitSfxView {
        /// <summary>
        /// Used as both texture-scale axes, so each particle shows only a small patch of the atlas
        /// starting at the block's crash-face offset.
        /// </summary>
        private const float SmallParticle = 0.0125f;
        private readonly IAudioController _audioController;
        private readonly IBlockSet _blockSet;
        private readonly IEnvironmentController _environmentController;
        private readonly IMap _map;
        private readonly IRayBoxCollisionService _rayBoxCollisionService;
        /// <summary>
        /// A null value means no dig is active, and hits are ignored.
        /// </summary>
        private Ray? _lastHitRay;
        [Specify]
        private ParticleSystem _particleSystem;
        [Specify]
        private Renderer _renderer;

        public BlockHitSfxView([Resource("Prefabs/Map/BlockHit")] TestableGameObject obj, IMap map,
            IRayBoxCollisionService rayBoxCollisionService, IEnvironmentController environmentController,
            IBlockSet blockSet, IAudioController audioController) : base(obj) {
            _environmentController = environmentController;
            _blockSet = blockSet;
            _audioController = audioController;
            _map = map;
            _rayBoxCollisionService = rayBoxCollisionService;
        }

        public void DigStart(Ray worldRay) {
            _lastHitRay = worldRay;
        }

        /// <summary>
        /// Clearing the ray makes later hit callbacks no-ops until a new ray is stored.
        /// </summary>
        public void DigStop(Ray? ray) {
            _lastHitRay = null;
            _particleSystem.Stop();
        }

        public void ItemOnHitTargetBlock(Vector3 lookAt) {
            if (_lastHitRay != null) {
                var blockCoord = _rayBoxCollisionService.Raycast(true, _lastHitRay.Value);
                // The ray reached no block, so there is neither sound nor particles.
                if (blockCoord == null) return;
                var blockData = _map.GetBlockData(blockCoord.Value);
                var block = _blockSet[(int) blockData.Id];
                if (blockData.IsEmpty || blockData.IsStub) return;
                _audioController.PlayHit(blockData.Id);
                var alphaBlockCoord = _rayBoxCollisionService.Raycast(false, _lastHitRay.Value);
                // Full brightness (white particles) is used when the second raycast returns no
                // coordinate.
                var particlesLight = 1f;
                // Transparent blocks read their illumination at the hit block itself. Other blocks
                // read it at the coordinate from the second raycast.
                if (alphaBlockCoord != null)
                    particlesLight = _environmentController.GetBlockIllumination(block.IsTransparent
                        ? blockCoord.Value
                        : alphaBlockCoord.Value);
                Logger.Log(Logger.LogComponents.Blocks,
                    "DigDirection: " + _lastHitRay.Value + "; alphaBlockCoord: " + alphaBlockCoord +
                    "; particlesLight: " + particlesLight);
                _renderer.material.mainTextureOffset = block.GetCrashParticleFace(blockData.Metadata);
                _renderer.material.mainTextureScale = new Vector2(SmallParticle, SmallParticle);
                Obj.Transform.LookAt(lookAt);
                // The map coordinate is converted to a Unity position and then shifted by the
                // block's metadata-dependent center offset.
                Obj.Transform.Position = Vector3i.Map2UnityPosition(blockCoord.Value) +
                                         block.GetCenterOffset(blockData.Metadata, _map, new Vector3i(0, 0, 0));
                // The light value becomes a gray tint. For example, 0.5 gives (0.5, 0.5, 0.5),
                // which darkens particles in shadow.
                _particleSystem.startColor = new Color(particlesLight, particlesLight, particlesLight);
                _particleSystem.Emit(3);
            }
        }

        public void Select(bool state, Ray worldRay) {
            // Passing false leaves any stored ray in place; only DigStop clears it.
            if (state) _lastHitRay = worldRay;
        }
    }
}
