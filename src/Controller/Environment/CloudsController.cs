/*
 * Manages a ring of procedurally placed cloud objects under the sky object. The constructor builds
 * up to MaxClouds clouds at random positions. Update drifts them along x and replaces any cloud
 * past the sky edge with a new one at the opposite edge. Each cloud is stored with a size factor
 * that darkens its colour when clouds are visible. SetCloudColor tints clouds near the sun with a
 * sunrise or sunset glow.
 */
using System;
using System.Collections.Generic;

using Planet.Model.Environment;
using Planet.Tools;
using Planet.Tools.Map;
using Planet.View.Environment;
using Uniject;
using Uniject.Impl;
using UnityEngine;

using Random = UnityEngine.Random;

namespace Planet.Controller.Environment
{
	public class CloudsController : TestableComponent, ICloudsController
	{
		private const float CloudsSpeed = 0.5f;
		private const float Density = 0.5f;
		private const int MaxClouds = 20;
		private const int SkySize = 100;
		private const int MinCloudSize = 10;
		private const int MaxCloudSize = 30;

		private static readonly Color32 GlowOrangeColor = new Color32(255, 165, 55, 255);

		private static readonly Color32 GlowRedColor = new Color32(190, 000, 000, 255);

		private readonly IEnvironmentGameObjectFactory _environmentGameObjectFactory;
		/// <summary>
		/// Each entry pairs a cloud object with its size factor from 0 upward, which GetCloudColor
		/// uses as the darkening weight.
		/// </summary>
		private readonly List<Couple<ICloudGameObject, float>> _clouds = new List<Couple<ICloudGameObject, float>>(MaxClouds);
		private Color _color = Color.white;
		private bool _isActive;
		private bool _isVisible;

		public CloudsController([Specify(Path = "Sky/Clouds")] TestableGameObject obj, IEnvironmentGameObjectFactory environmentGameObjectFactory)
			: base(obj)
		{
			_environmentGameObjectFactory = environmentGameObjectFactory;
			InitClouds();
		}

		#region ICloudsController Members

		public void SetActive(bool state)
		{
			_isActive = state;
			Obj.SetActive(state);
		}

		#endregion

		#region ICloudsController Members

		public Color Color
		{
			get
			{
				return _color;
			}
			set
			{
				_color = value;
				// While the controller is inactive, only the stored colour changes. Clouds pick it
				// up the next time IsVisible is set or a tint is applied.
				if (!_isActive)
					return;
				for (int i = 0; i < _clouds.Count; i++)
					_clouds[i].First.SetColor(GetCloudColor(_clouds[i].Second));
			}
		}

		public bool IsVisible
		{
			get
			{
				return _isVisible;
			}
			set
			{
				_isVisible = value;
				for (int i = 0; i < _clouds.Count; i++)
					_clouds[i].First.SetColor(GetCloudColor(_clouds[i].Second));
			}
		}

		#endregion

		private void InitClouds()
		{
			for (int i = 0; i < MaxClouds; i++)
				BuildCloud(new Vector2(NGUITools.RandomRange(-SkySize, SkySize), NGUITools.RandomRange(-SkySize, SkySize)));
		}
		private void BuildCloud(Vector2 position)
		{
			// Positions must lie within plus or minus 100 on both axes. That range is the same as
			// SkySize, and the initial and respawn positions stay inside it.
			if (position.x > 100.0f || position.x < -100.0f || position.y > 100.0f || position.y < -100.0f)
				throw new ArgumentOutOfRangeException("position", "Position out of the sky");
			int size = NGUITools.RandomRange(MinCloudSize, MaxCloudSize);
			ICloudGameObject instance = _environmentGameObjectFactory.GetCloud(size, Density);
			// When the factory returns no cloud, nothing is added, so the list can hold fewer than
			// MaxClouds entries.
			if (instance == null)
				return;
			// Example: a cloud of size 20 gives (20 - 10) / 20 = 0.5.
			float secondary = (size - MinCloudSize) / (float)(MaxClouds);
			Color col = GetCloudColor(secondary);
			instance.SetColor(col);
			instance.LocalPosition = new Vector3(position.x, Random.value * 10, position.y);
			_clouds.Add(new Couple<ICloudGameObject, float> { First = instance, Second = secondary });
		}
		private Color GetCloudColor(float size)
		{
			if (IsVisible)
			{
				// The darkening grows with the brightness of the base colour, up to 0.15 for
				// white. The size factor then picks a point between the plain colour and the
				// darkened one. For example, white with factor 0.5 is darkened by 0.075.
				float darkening = MathU.Lerp(0, 0.15f, Color.grayscale);
				return Color.Lerp(Color, Color - new Color(darkening, darkening, darkening, 0), size);
			}
			return Color;
		}
		public override void Update()
		{
			for (int i = 0; i < _clouds.Count; i++)
			{
				ICloudGameObject cloud = _clouds[i].First;
				// Clouds drift at half a unit per second along +x. A cloud that passes SkySize is
				// destroyed and rebuilt at x = -SkySize with a random z.
				cloud.Translate(CloudsSpeed * Time.smoothDeltaTime, 0, 0);
				if (cloud.LocalPosition.x > SkySize)
				{
					_clouds.RemoveAt(i);
					cloud.Destroy();
					BuildCloud(new Vector2(-SkySize, NGUITools.RandomRange(-SkySize, SkySize)));
				}
			}
		}

		public void SetCloudColor(float ratio, Vector3i sunPosition, bool isSunRise)
		{
			for (int i = 0; i < _clouds.Count; i++)
			{
				ICloudGameObject cloud = _clouds[i].First;
				// A negative ratio means no day cycle, and the cloud shows its normal colour.
				if (ratio < 0)
					cloud.SetColor(GetCloudColor(_clouds[i].Second));
				else
				{
					float distSqr = Vector3i.DistanceSquared((Vector3i)cloud.LocalPosition, sunPosition);
					// Only clouds within 100 units of the sun (distance squared below 10000) and
					// more than 30 units from the centre in x are tinted. Other clouds keep
					// whatever colour they had.
					if (distSqr < 10000.0f)
					{
						if (MathU.Abs(cloud.LocalPosition.x) > 30.0f)
						{
							// Sunrise blends from red to orange as the ratio passes 0.5, and
							// sunset blends the other way. Color32.Lerp clamps, so ratios up to
							// 0.5 give the first colour.
							var glow = Color32.Lerp(isSunRise ? GlowRedColor : GlowOrangeColor, isSunRise ? GlowOrangeColor : GlowRedColor, ratio * 2 - 1);

							// Glow alpha rises over the first tenth of the ratio and falls again
							// above 0.9.
							byte alpha = (byte)MathU.Lerp(0, 175, ratio * 10);
							if (ratio > 0.9f)
								alpha = (byte)MathU.Lerp(175, 0, ratio * 10 - 9);

							glow.a = alpha;
							// The tint fades with distance: a cloud at the sun shows the full
							// glow, and one near 100 units shows almost its normal colour.
							cloud.SetColor(Color32.Lerp(glow, GetCloudColor(_clouds[i].Second), distSqr / 10000));
						}
					}
				}
			}
		}
	}
}
