/*
 * Environment contract for lighting and camera-dependent changes. It maps byte light levels to
 * colour and intensity, reads block illumination, and switches the environment by block id or
 * camera transform. Enable takes the camera transform, and LightLevelChanged signals lighting
 * updates.
 */
using System;
using Planet.Tools.Map;
using Uniject;
using UnityEngine;

namespace Planet.Controller.Environment
{
	public interface IEnvironmentController
	{
		event Action LightLevelChanged;
		/// <summary>
		/// force defaults to false; callers pass true to request the change explicitly.
		/// </summary>
		void ChangeEnvironmentByBlockId(byte blockId, bool force = false);
		void ChangeEnvironmentByTransform(ITransform cameraTransform);
		void Disable();
		void Enable(ITransform cameraTransform);
		byte GetAlphaBlockLightLevel(Vector3i position);
		float GetBlockIllumination(Vector3i blockPosition);
		float GetLightIntensityByLightLevel(byte lightLevel);
		void Init(long ticks);
		Color LightLevelToColor(byte lightLevel);
		void UpdateSettings();
	}
}
