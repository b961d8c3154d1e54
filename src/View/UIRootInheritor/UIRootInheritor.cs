/*
 * UI root that exposes its transform and finds the first child camera on first read, then caches
 * it; while no camera is found, each read searches again.
 */
using UnityEngine;

namespace Planet.View.UIRootInheritor
{
	public class UIRootInheritor : UIRoot, IUIRootInheritor
	{
		private Camera _camera;

		public Transform Transform
		{
			get { return transform; }
		}
		
		public Camera Camera
		{
			get { return _camera ?? (_camera = GetComponentInChildren<Camera>()); }
		}
	}
}
