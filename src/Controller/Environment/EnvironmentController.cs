/*
 * Sets up the sky, clouds, sun, moon and stars and the render fog for the environment the camera
 * is in. The environment is air, water or lava, decided by the id of the block at the camera.
 * Enable creates the sub-controllers and must run before the Light setter, UpdateSettings, or any
 * tick that uses them. Light intensity comes from the sun-light service's level offset and
 * recolours the sky background, clouds and fog. Option values are cached, so UpdateSettings only
 * reapplies the ones that changed.
 */
using System;
using Planet.Enums.Environment;
using Planet.Model.Environment;
using Planet.Model.Map;
using Planet.Model.Map.Block;
using Planet.Model.Options;
using Planet.Service.Environment;
using Planet.Service.Map;
using Planet.Tools;
using Planet.Tools.Map;
using Uniject.Impl;
using UnityEngine;
using Uniject;

namespace Planet.Controller.Environment
{
	public class EnvironmentController : TestableComponent, IEnvironmentController
	{
		private static readonly Color BackgroundBaseColor = new Color32(183, 212, 236, 255);

		private static readonly Color InWaterBaseColor = new Color32(107, 158, 158, 255);

		private static readonly Color InLavaBaseColor = new Color32(185, 50, 50, 255);

		/// <summary>
		/// These arrays are indexed by the integer value of EnvironmentType, so their order has to
		/// follow that enum.
		/// </summary>
		private static readonly Color[] BackgroundColors = { BackgroundBaseColor, InWaterBaseColor, InLavaBaseColor };

		private static readonly Color CloudsBaseColor = Color.white;

		private static readonly Color CloudsInWaterColor = new Color32(98, 161, 161, 255);

		private static readonly Color[] CloudsColors = { CloudsBaseColor, CloudsInWaterColor, InLavaBaseColor };

		private readonly IEnvironmentControllersFactory _environmentControllersFactory;
		private readonly ILightCalculationService _lightCalculationService;
		private readonly IMap _map;
		private readonly IOptions _options;
		private readonly IRender _render;
		private readonly ISunLightService _sunLightService;
		private readonly ITimeController _timeController;
		private ICloudsController _cloudsController;
		private EnvironmentType _currentEnvironment = EnvironmentType.Unknown;
		private bool _currentCloudsEnableValue;
		private float _currentDarkAreaBrightness;
		private bool _currentDisableNightValue;
		private float _light = 1f;
		private IMoonController _moonController;
		private ISkyCameraController _skyCameraController;
		private IStarsController _starsController;
		private ISunController _sunController;

		public EnvironmentController([Resource("Prefabs/Environment/Sky")] TestableGameObject obj, ISunLightService sunLightService, ILightCalculationService lightCalculationService, 
			IEnvironmentControllersFactory environmentControllersFactory, IOptions options, IRender render, ITimeController timeController, IMap map)
			: base(obj)
		{
			_sunLightService = sunLightService;
			_environmentControllersFactory = environmentControllersFactory;
			_options = options;
			_render = render;
			_timeController = timeController;
			_map = map;
			_lightCalculationService = lightCalculationService;

			// Sun-light level changes recompute Light and raise LightLevelChanged.
			_sunLightService.LightLevelChanged += SunLightServiceLightLevelChanged;

			_currentCloudsEnableValue = _options.EnableClouds;
			_currentDarkAreaBrightness = _options.DarkAreaBrightness;
			_currentDisableNightValue = _options.DisableNight;
			_lightCalculationService.SetLightCoef(_currentDarkAreaBrightness);

			// The sky object stays inactive until Enable.
			Obj.SetActive(false);
		}

		#region IEnvironmentController Members

		public event Action LightLevelChanged;
		public float Light
		{
			get
			{
				return _light;
			}
			set
			{
				_light = value;
				// Each assignment recolours the background, clouds and fog for the current
				// environment, so the sub-controllers must already exist.
				_skyCameraController.BackgroundColor = GetBackgroundColor(_currentEnvironment);
				_cloudsController.Color = GetCloudsColor(_currentEnvironment);
				_render.FogColor = GetFogColor(_currentEnvironment);
			}
		}

		public void ChangeEnvironmentByBlockId(byte blockId, bool force = false)
		{
			EnvironmentType environment = GetEnvironment(blockId);

			// With force false, an unchanged environment is skipped. Force reapplies fog and
			// colours anyway.
			if (!force && environment == _currentEnvironment)
				return;
			SetEnvironment(environment);
		}

		public void ChangeEnvironmentByTransform(ITransform cameraTransform)
		{
			ChangeEnvironmentByBlockId(_map.GetBlockData((Vector3i)cameraTransform.Position).Id);
		}

		public void Disable()
		{
			Obj.SetActive(false);
			_render.Fog = false;

			// These null checks allow Disable to run before Enable, because the sub-controllers
			// are only created there.
			if (_skyCameraController != null)
				_skyCameraController.SetActive(false);

			if (_cloudsController != null)
				_cloudsController.SetActive(false);

			if (_sunController != null)
				_sunController.SetActive(false);

			if (_starsController != null)
				_starsController.SetActive(false);

			if (_moonController != null)
				_moonController.SetActive(false);

			_sunLightService.Disable();

			if (_timeController != null)
				_timeController.Tick -= TimeControllerOnTick;
		}

		public void Enable(ITransform cameraTransform)
		{
			_currentCloudsEnableValue = _options.EnableClouds;
			_currentDarkAreaBrightness = _options.DarkAreaBrightness;
			_currentDisableNightValue = _options.DisableNight;

			Obj.SetActive(true);

			// Every Enable call asks the factory for new sub-controllers.
			_skyCameraController = _environmentControllersFactory.CreateSkyCameraController();
			_skyCameraController.SetFollowCamera(cameraTransform);
			_skyCameraController.SetActive(true);

			_cloudsController = _environmentControllersFactory.CreateCloudsController();
			_cloudsController.SetActive(_options.EnableClouds);

			_sunController = _environmentControllersFactory.CreateSunController();
			_sunController.SetActive(!_options.DisableNight);

			_starsController = _environmentControllersFactory.CreateStarsController();
			_starsController.SetActive(!_options.DisableNight);

			_moonController = _environmentControllersFactory.CreateMoonController();
			_moonController.SetActive(!_options.DisableNight);

			// Resetting to Unknown makes sure the next environment check never matches it, so
			// SetEnvironment always runs once.
			_currentEnvironment = EnvironmentType.Unknown;

			_timeController.Tick += TimeControllerOnTick;
			ChangeEnvironmentByTransform(cameraTransform);

			// The day cycle only runs when night is allowed, and Light is then computed from its
			// current offset.
			if (!_options.DisableNight)
				_sunLightService.Enable();

			Light = _lightCalculationService.GetLightIntensityByOffset(_sunLightService.CurrentLightLevelOffset);
		}

		public byte GetAlphaBlockLightLevel(Vector3i position)
		{
			byte light = 15;
			// A sky-visible block with no offset is at full level 15. Otherwise opaque blocks
			// return byte.MaxValue, which callers treat as no reading. Transparent blocks get the
			// highest of 0, sky light plus offset, and block light. Example: sky 12, offset -4,
			// block 9 gives max(0, 8, 9) = 9.
			if (_sunLightService.CurrentLightLevelOffset != 0 || !_lightCalculationService.CanBlockSeeTheSky(position))
			{
				BlockData blockData = _map.GetBlockData(position);
				if (!blockData.IsTransparent)
					return byte.MaxValue;
				light = (byte)MathU.Max(new int[] { 0, blockData.SkyLight + _sunLightService.CurrentLightLevelOffset, blockData.BlockLight });
			}
			return light;
		}

		public float GetBlockIllumination(Vector3i blockPosition)
		{
			BlockData blockData = _map.GetBlockData(blockPosition);
			// This is the same level formula without the opacity check, used as an index into
			// LightCoef. The 0 floor keeps a negative sky light plus offset from producing a
			// negative index.
			return LightCalculationService.LightCoef[MathU.Max(new int[]
			{
				0,
				blockData.SkyLight + _sunLightService.CurrentLightLevelOffset,
				blockData.BlockLight
			})];
		}

		public float GetLightIntensityByLightLevel(byte lightLevel)
		{
			return _lightCalculationService.GetLightIntensityByLightLevel(lightLevel);
		}

		public void Init(long ticks)
		{
			_timeController.Init(ticks);
		}

		public Color LightLevelToColor(byte lightLevel)
		{
			float light = _lightCalculationService.GetLightIntensityByLightLevel(lightLevel);
			return new Color(light, light, light, 1);
		}

		public void UpdateSettings()
		{
			if (_currentCloudsEnableValue != _options.EnableClouds)
			{
				_cloudsController.SetActive(_options.EnableClouds);
				if (_options.EnableClouds)
					_cloudsController.Color = GetCloudsColor(_currentEnvironment);
				_currentCloudsEnableValue = _options.EnableClouds;
			}

			// Brightness is a float, so changes under 0.001 are ignored. A larger change rebuilds
			// the light coefficients and recomputes Light.
			if (MathU.Abs(_currentDarkAreaBrightness - _options.DarkAreaBrightness) > 0.001f)
			{
				_lightCalculationService.SetLightCoef(_options.DarkAreaBrightness);
				_currentDarkAreaBrightness = _options.DarkAreaBrightness;
				SunLightServiceLightLevelChanged();
			}

			if (_currentDisableNightValue != _options.DisableNight)
			{
				_moonController.SetActive(!_options.DisableNight);
				_starsController.SetActive(!_options.DisableNight);
				_sunController.SetActive(!_options.DisableNight);
				// Turning night off stops the day cycle, and turning it back on restarts it.
				// Either way Light is recomputed and the event is raised.
				if (_options.DisableNight)
					_sunLightService.Disable();
				else 
                    _sunLightService.Enable();

				SunLightServiceLightLevelChanged();
				_currentDisableNightValue = _options.DisableNight;
			}
		}

		#endregion

		private Color GetBackgroundColor(EnvironmentType env)
		{
			Color c = BackgroundColors[(int)env] * Light;
			c.a = 1;
			return c;
		}
		private Color32 GetCloudsColor(EnvironmentType env)
		{
			Color c = CloudsColors[(int)env] * Light;
			c.a = 1;
			return c;
		}
		private EnvironmentType GetEnvironment(byte blockId)
		{
			switch (blockId)
			{
				// Ids 8 and 9 map to water and ids 10 and 11 to lava. Every other id counts as
				// air.
				case 8:
				case 9:
				{
					return EnvironmentType.Water;
				}
				case 10:
				case 11:
				{
					return EnvironmentType.Lava;
				}
			}
			return EnvironmentType.Air;
		}
		private Color32 GetFogColor(EnvironmentType env)
		{
			Color c = BackgroundColors[(int)env] * Light;
			c.a = 1;
			return c;
		}

		protected virtual void OnLightLevelChanged()
		{
			// The delegate is copied to a local so that an unsubscribe between the null check and
			// the call cannot cause a null invocation.
			Action lightLevelChanged = LightLevelChanged;
			if (lightLevelChanged != null)
				lightLevelChanged();
		}

		private void SetEnvironment(EnvironmentType environmentType)
		{
			// Fog and background are recoloured before the switch. Unknown reaches the default and
			// throws, but GetEnvironment never returns it.
			_render.FogColor = GetFogColor(environmentType);
			_skyCameraController.BackgroundColor = GetBackgroundColor(environmentType);

			switch (environmentType)
			{
				case EnvironmentType.Air:
				{
					_render.Fog = true;
					_render.FogEndDistance = _options.FogDistance;
					// In air, fog begins at 90% of the configured distance. For example, a
					// distance of 100 starts the fog at 90.
					_render.FogStartDistance = _render.FogEndDistance * 0.9f;
					_cloudsController.IsVisible = true;
					_starsController.IsVisible = true;
					_moonController.IsVisible = true;
					_sunController.IsVisible = true;
					_cloudsController.Color = GetCloudsColor(environmentType);
				}
					break;
				case EnvironmentType.Water:
				{
					_render.Fog = true;
					// Water shortens visibility to 30% of the fog distance and hides all sky
					// objects. Lava cuts visibility to a fixed 2 units.
					_render.FogEndDistance = _options.FogDistance * 0.3f;
					_render.FogStartDistance = 0;
					_cloudsController.IsVisible = false;
					_starsController.IsVisible = false;
					_moonController.IsVisible = false;
					_sunController.IsVisible = false;
					_cloudsController.Color = GetBackgroundColor(environmentType);
				}
					break;
				case EnvironmentType.Lava:
				{
					_render.Fog = true;
					_render.FogEndDistance = 2;
					_render.FogStartDistance = 0;
					_cloudsController.IsVisible = false;
					_starsController.IsVisible = false;
					_moonController.IsVisible = false;
					_sunController.IsVisible = false;
					_cloudsController.Color = GetBackgroundColor(environmentType);
				}
					break;
				default:
					throw new ArgumentOutOfRangeException("environmentType");
			}

			_currentEnvironment = environmentType;
			Logger.Log(Logger.LogComponents.Environment, "Set environment " + environmentType);
		}

		private void SunLightServiceLightLevelChanged()
		{
			Light = _lightCalculationService.GetLightIntensityByOffset(_sunLightService.CurrentLightLevelOffset);
			OnLightLevelChanged();
		}
		private void TimeControllerOnTick()
		{
			// When night is disabled, -1 is passed, which SetCloudColor treats as using plain
			// colours with no sun glow.
			_cloudsController.SetCloudColor(_currentDisableNightValue ? -1f : _sunController.Ratio, (Vector3i)_sunController.LocalPosition, _sunController.IsSunRise);
		}
	}
}
