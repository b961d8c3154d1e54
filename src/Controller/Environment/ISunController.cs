/*
 * Sun contract exposing its rise state, a ratio and local position, plus visibility switches.
 */
using UnityEngine;

namespace Planet.Controller.Environment
{
	public interface ISunController
	{
		bool IsSunRise { get; }
		float Ratio { get; }
		void SetActive(bool state);
		bool IsVisible { get; set; }
		Vector3 LocalPosition { get; }
	}
}
