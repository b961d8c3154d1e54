/*
 * Plays the block-break effect. A short burst of particles takes its texture from the broken
 * block's crash face and is tinted grey by the given light level. Stub blocks produce no
 * particles.
 */
using Planet.Controller;
using Planet.Enums;
using Planet.Model;
using Planet.Model.Map.Block;
using Uniject.Impl;
using UnityEngine;

namespace Planet.View.SFX
{
	public class BlockCrashSfxView : Uniject.TestableComponent, IBlockCrashSfxView
	{
		[Uniject.Impl.Specify("")]
		ParticleSystem _particleSystem;
		
		[Uniject.Impl.Specify("")]
		Renderer _renderer;

		public BlockCrashSfxView([Resource("Prefabs/Map/BlockCrash")] Uniject.TestableGameObject obj) : base(obj) {}

		private const float LargeParticle = 0.0225f;
 
		public void ShowCrashParticles(Vector3 pos, Block targetBlock, byte metaData, float particlesLight)
		{
		    if (targetBlock.IsStub)
				return;

			_renderer.material.mainTextureOffset = targetBlock.GetCrashParticleFace(metaData);

			// Each particle shows only a small window of the block texture, starting at the offset
			// set just above.
			_renderer.material.mainTextureScale = new Vector2(LargeParticle, LargeParticle);
			// The same light value goes into all three channels, so the tint is a shade of grey.
			_particleSystem.startColor = new Color(particlesLight, particlesLight, particlesLight);
			// Clearing first removes particles from an earlier break before the new burst is
			// emitted at the new position.
			_particleSystem.Clear();
			Obj.Transform.Position = pos;
			_particleSystem.Emit(7);
		}
	}
}
