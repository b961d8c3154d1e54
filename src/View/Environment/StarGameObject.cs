using Planet.Tools;
using Uniject;
using Uniject.Impl;
using UnityEngine;

namespace Planet.View.Environment {
	/// <summary>
	/// Wraps one star created from the star prefab under the sky's star node. Position goes through
	/// the root transform, while scale goes through the child named "Star".
	/// </summary>
	public class StarGameObject : TestableComponent, IStarGameObject {
		[Specify("Star")]
		private readonly MeshFilter _meshFilter;
		[Specify("Star")]
		private readonly Transform _star;

		public StarGameObject([Resource("Prefabs/Environment/Star", ScenePath = "Sky/Stars")] TestableGameObject obj) : base(obj) {
		}

		public MeshFilter MeshFilter {
			get { return _meshFilter; }
		}

		public void Destroy() {
			Obj.Destroy();
		}

		public ITransform Transform {
			get { return Obj.Transform; }
		}

		/// <summary>
		/// Only the child transform is scaled, so resizing a star leaves the root's placement
		/// untouched.
		/// </summary>
		public Vector3 LocalScale {
			get { return _star.localScale; }
			set { _star.localScale = value; }
		}
	}
}
