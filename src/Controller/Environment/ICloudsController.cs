/*
 * Cloud visibility and colour contract; SetCloudColor takes a ratio, the sun's block position and
 * whether the sun is rising.
 */
using Planet.Tools.Map;
using UnityEngine;

namespace Planet.Controller.Environment
{
	public interface ICloudsController
	{
		bool IsVisible { get; set; }
		Color Color { get; set; }

		void SetActive(bool state);

		void SetCloudColor(float ratio, Vector3i sunPosition, bool isSunRise);
	}
}
