/*
 * Wraps one cloud instance created from the cloud prefab under the sky's cloud node, exposing its
 * mesh filter, renderer and local position for moving and tinting.
 */
using Planet.Tools;
using Uniject;
using Uniject.Impl;
using UnityEngine;

namespace Planet.View.Environment {
	public class CloudGameObject : TestableComponent, ICloudGameObject {
		[Specify]
		private readonly MeshFilter _meshFilter;
		[Specify]
		private readonly MeshRenderer _renderer;

		public CloudGameObject([Resource("Prefabs/Environment/Cloud", ScenePath = "Sky/Clouds")] TestableGameObject obj) : base(obj) {
		}

		public MeshFilter MeshFilter {
			get { return _meshFilter; }
		}

		public MeshRenderer Renderer {
			get { return _renderer; }
		}

		public Vector3 LocalPosition {
			get { return Obj.Transform.LocalPosition; }
			set { Obj.Transform.LocalPosition = value; }
		}

		/// <summary>
		/// In Unity, reading .mesh and .material gives instances owned by this object, so these are
		/// destroyed explicitly before the game object itself.
		/// </summary>
		public void Destroy() {
			UnityEngine.Object.Destroy(MeshFilter.mesh);
			UnityEngine.Object.Destroy(Renderer.material);
			Obj.Destroy();
		}

		public void Translate(float x, float y, float z) {
			LocalPosition += new Vector3(x, y, z);
		}

		public void SetColor(Color32 color) {
			// Using .material tints a per-cloud material instance, so other clouds are not
			// affected.
			_renderer.material.color = color;
		}
	}
}
