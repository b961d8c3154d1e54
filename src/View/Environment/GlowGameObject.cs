/*
 * Controls the glow object found at the sun's scene path, switching it on or off and tinting its
 * material instance.
 */
using Planet.Tools;
using Uniject;
using Uniject.Impl;
using UnityEngine;

namespace Planet.View.Environment {
	class GlowGameObject : TestableComponent, IGlowGameObject {
		[Specify]
		private readonly MeshRenderer _meshRenderer;

		public GlowGameObject([Specify(Path = "Sky/Sun/Sun/Glow")] TestableGameObject obj) : base(obj) {
		}

		public void SetActive(bool state) {
			Obj.SetActive(state);
		}

		public void SetColor(Color32 color) {
			_meshRenderer.material.color = color;
		}
	}
}
