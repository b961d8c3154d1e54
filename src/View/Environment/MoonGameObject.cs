using Planet.Tools;
using Uniject;
using Uniject.Impl;
using UnityEngine;

namespace Planet.View.Environment {
	/// <summary>
	/// Exposes the moon object at its fixed scene path, letting callers scale it, show or hide it,
	/// and reach its renderer.
	/// </summary>
	public class MoonGameObject : TestableComponent, IMoonGameObject {
		[Specify]
		readonly MeshRenderer _meshRenderer;

		public MoonGameObject([Specify(Path = "Sky/Moon/Moon")] TestableGameObject obj) : base(obj) {
		}

		public MeshRenderer MeshRenderer {
			get { return _meshRenderer; }
		}

		/// <summary>
		/// Scaling is applied to the object's own transform.
		/// </summary>
		public Vector3 LocalScale {
			get { return Obj.Transform.LocalScale; }
			set { Obj.Transform.LocalScale = value; }
		}

		public void SetActive(bool state) {
			Obj.SetActive(state);
		}
	}
}
