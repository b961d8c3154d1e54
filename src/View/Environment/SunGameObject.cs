using Planet.Tools;
using Uniject;
using Uniject.Impl;
using UnityEngine;

namespace Planet.View.Environment {
	/// <summary>
	/// Exposes the sun object at its fixed scene path for showing or hiding it, scaling it and
	/// tinting its material instance.
	/// </summary>
	public class SunGameObject : TestableComponent, ISunGameObject {
		[Specify]
		private readonly MeshRenderer _meshRenderer;

		public SunGameObject([Specify(Path = "Sky/Sun/Sun")] TestableGameObject obj) : base(obj) {
		}

		public MeshRenderer MeshRenderer {
			get { return _meshRenderer; }
		}

		public void SetActive(bool state) {
			Obj.SetActive(state);
		}

		public Vector3 LocalScale {
			get { return Obj.Transform.LocalScale; }
			set { Obj.Transform.LocalScale = value; }
		}

		public void SetColor(Color32 color) {
			// Using .material tints this sun's own material instance.
			_meshRenderer.material.color = color;
		}
	}
}
