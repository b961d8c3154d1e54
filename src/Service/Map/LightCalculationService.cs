/*
 * Recomputes light after one block changes and spreads the change outward, for sun or block light.
 * UpdateLight first runs PreFillQueue, which compares the block's saved light with a value
 * recomputed from its neighbours. A drop starts a removal pass that zeroes light that came from
 * the block and queues remaining sources, while a rise queues the block directly. ProcessQueue
 * then drains the post queue, writes new values, marks chunklets dirty and queues neighbours that
 * can now be brighter. Both queues are built over the same _queueData array, and sunlight is full
 * wherever the height map says the block sees the sky.
 */
using System;
using Ninject;
using Planet.Enums;
using Planet.Model.Map;
using Planet.Service.Options;
using Planet.Tools;
using Planet.Tools.Light;
using Planet.Tools.Map;
using UnityEngine;
using Vector3i = Planet.Tools.Map.Vector3i;

namespace Planet.Service.Map
{
	public class LightCalculationService : ILightCalculationService
	{
		public const byte MaxLight = 15;
		public const byte MinLight = 0;
		public const float MinLightLevelFrom = 0.845f;
		public const float MinLightLevelStep = 0.007f;
		public const float MinLightLevelTo = 0.88f;
		public const byte AlphaBlockLightSolidCase = 255;

		/// <summary>
		/// Maps a light level 0..15 to a render intensity. The array is static, so SetLightCoef
		/// changes it for every instance.
		/// </summary>
		public static readonly float[] LightCoef =
		{
			0.175f, 0.23f, 0.285f, 0.34f, 0.395f, 0.45f, 0.505f, 0.56f, 0.615f, 0.67f, 0.725f, 0.78f, 0.835f,
			0.89f, 0.945f, 1f
		};

		private IMap _map;

		private readonly LightCalculationQueue _preQueue;
		private readonly LightCalculationQueue _postQueue;
		private readonly int[] _queueData = new int[4991];

		public LightCalculationService()
		{
            _preQueue = new LightCalculationQueue(_queueData);
            _postQueue = new LightCalculationQueue(_queueData);
        }

		public void Initialize(IMap map)
		{
			_map = map;
		}

		public float GetLightIntensityByOffset(int lightLevelOffset)
		{
			// The offset is taken from full light, so offset -3 gives index 12 (0.835), and any
			// positive offset clamps to index 15 (1).
			return LightCoef[MathU.Clamp(MaxLight + lightLevelOffset, 0, LightCoef.Length - 1)];
		}

	    public float GetLightIntensityByLightLevel(int lightLevel)
	    {
	        return LightCoef[MathU.Clamp(lightLevel, 0, LightCoef.Length - 1)];
	    }

		public void SetLightCoef(float darkAreaBrightness)
        {
		    // Walks downward so each entry scales the one above it, which has already been
		    // updated, giving LightCoef[i] = b^(15-i) with index 15 left at 1; for b = 0.9, index
		    // 14 becomes 0.9 and index 13 becomes 0.81.
		    for (var i = 14; i >= 0; i--)
		    {
		        LightCoef[i] = LightCoef[i + 1]*darkAreaBrightness;
		    }
		}

		public void UpdateLight(LightType lightType, int x, int y, int z)
        {
			PreFillQueue(lightType, x, y, z);
		    ProcessQueue(lightType, x, y, z);
		}

		private void PreFillQueue(LightType lightType, int x, int y, int z)
		{
			_preQueue.Init(x, y, z);
			_postQueue.Init(x, y, z);

			var savedLight = _map.GetSavedLight(lightType, x, y, z);
			var opacity = _map.GetBlockLightOpacity(x, y, z);
			var newLight = ComputeLightValue(lightType, x, y, z, opacity);

			// Nothing is queued when the recomputed value already matches, so ProcessQueue then
			// finds an empty post queue.
			if (newLight != savedLight)
			{
				_preQueue.Add(x, y, z, savedLight);

				if (newLight < savedLight)
				{
					// A darker block runs the removal pass immediately; that pass fills _postQueue
					// with the light sources that must refill the cleared area.
					AddPossibleInheritors(lightType);
				}
				else
				{
					// A brighter block only needs to be re-evaluated and spread, so it enters the
					// post queue directly.
					_postQueue.Add(x, y, z, 0);
				}
			}
		}
		
		private void ProcessQueue(LightType lightType, int x, int y, int z)
		{
			while (_postQueue.Next())
			{
				var blockX = _postQueue.GetX();
				var blockY = _postQueue.GetY();
				var blockZ = _postQueue.GetZ();
				var positionChange = new Vector3i(blockX, blockY, blockZ);
				var oldLight = _map.GetSavedLight(lightType, blockX, blockY, blockZ);
				// Opacity is raised to at least 1 so every step away from a source costs at least
				// one level and spreading always ends.
				var blockOpacity = Math.Max(1, _map.GetBlockLightOpacity(blockX, blockY, blockZ));
				var newLight = ComputeLightValue(lightType, blockX, blockY, blockZ, blockOpacity);
				var positionCenter = new Vector3i(x, y, z);

				// A queued block that computes to full light is written only when it is the
				// changed block itself.
				if (newLight != oldLight && (newLight != MaxLight || positionChange.Equals(positionCenter)))
				{
					_map.SetLightValue(lightType, blockX, blockY, blockZ, newLight);
					SetLightDirty(blockX, blockY, blockZ);

					// Spreading only happens when light rose and stays within 15 Manhattan steps
					// of the changed block. A neighbour is queued only if it would gain: with
					// newLight 10, neighbour opacity 1 and saved 7, it is queued with 9.
					if (newLight > oldLight && Vector3i.ManhattanDistance(positionChange, positionCenter) <= MaxLight)
					{
						for (var dir = 0; dir < Vector3i.Directions.Length; dir++)
						{
							var directionPosition = positionChange + Vector3i.Directions[dir];
							var directionLight = _map.GetSavedLight(lightType, directionPosition.X, directionPosition.Y,
								directionPosition.Z);
							var directionOpacity = Math.Max(1, 
								_map.GetBlockLightOpacity(directionPosition.X, directionPosition.Y, directionPosition.Z));
							var light = newLight - directionOpacity;

							if (directionLight < light)
							{
								_postQueue.Add(directionPosition.X, directionPosition.Y, directionPosition.Z, light);
							}
						}
					}
				}
			}
		}

		private void AddPossibleInheritors(LightType lightType)
		{
			while (_preQueue.Next())
			{
				var blockX = _preQueue.GetX();
				var blockY = _preQueue.GetY();
				var blockZ = _preQueue.GetZ();
				var position = new Vector3i(blockX, blockY, blockZ);
				var removeLightValue = _preQueue.GetLight();

				// Each block in the removal queue is cleared and then rebuilt from any brighter
				// neighbours found below.
				_map.SetLightValue(lightType, blockX, blockY, blockZ, 0);
				SetLightDirty(blockX, blockY, blockZ);

				var opacity = _map.GetBlockLightOpacity(blockX, blockY, blockZ);
				// glow starts as the block's own emission (none for sun) and collects the best
				// light that surviving neighbours can feed back in.
				var glow = lightType == LightType.Sun
					? 0
					: _map.GetBlockGlowValue(blockX, blockY, blockZ);

				for (int i = 0; i < Vector3i.Directions.Length; i++)
				{
					var directionPosition = position + Vector3i.Directions[i];
					if (!_preQueue.Contains(directionPosition.X, directionPosition.Y, directionPosition.Z))
					{
						var directionLight = _map.GetSavedLight(lightType, directionPosition.X, directionPosition.Y,
							directionPosition.Z);

						if (directionLight > 0)
						{
							var directionOpacity = Math.Max(1,
								_map.GetBlockLightOpacity(directionPosition.X, directionPosition.Y, directionPosition.Z));
							var lightToRemove = removeLightValue - directionOpacity;
							// A neighbour exactly one opacity step below the removed value was lit
							// by this block, so it joins the removal. For example, removed 8 with
							// neighbour opacity 1 and neighbour light 7 means the neighbour is
							// removed. A neighbour at 9 is an independent source, and its light
							// minus this block's raw opacity becomes a refill candidate.
							if (directionLight == lightToRemove)
							{
								_preQueue.Add(directionPosition.X, directionPosition.Y, directionPosition.Z,
									lightToRemove);
							}
							else
							{
								glow = Math.Max(directionLight - opacity, glow);
							}
						}
					}
				}

				// Blocks that can be relit go to the post queue, and ProcessQueue recomputes their
				// final value from the updated neighbours.
				if (glow > 0)
				{
					_postQueue.Add(blockX, blockY, blockZ, glow);
				}
			}
		}

		private int ComputeLightValue(LightType lightType, int x, int y, int z, int opacity)
		{
			var position = new Vector3i(x, y, z);

			// Sunlight is always full at or above the height map column top, whatever the opacity.
			if (lightType == LightType.Sun && CanBlockSeeTheSky(position))
			{
				return MaxLight;
			}

			opacity = Math.Max(1, opacity);
			var glow = lightType == LightType.Sun
				? MinLight
				: _map.GetBlockGlowValue(x, y, z);

			// The result is the larger of the block's own glow and the brightest neighbour minus
			// this block's opacity. Neighbours at 12 and 9 with opacity 1 give 11, and the result
			// never falls below the starting glow.
			for (int i = 0; i < Vector3i.Directions.Length; i++)
			{
				var directionPosition = position + Vector3i.Directions[i];
			    int neighborLight = _map.GetSavedLight(lightType, directionPosition.X, directionPosition.Y, directionPosition.Z) - opacity;
				if (neighborLight > glow)
				{
					glow = neighborLight;
				}
			}

			return glow;
		}

		public bool CanBlockSeeTheSky(Vector3i pos)
		{
			return GetHeightFromHeightMap(pos) <= pos.Y;
		}

		private short GetHeightFromHeightMap(Vector3i worldPos)
		{
			var chunkPosition = Chunk.ToChunkPosition(worldPos);
			if (!_map.IsCorrectChunkPosition(chunkPosition))
			{
				// Positions in invalid chunks report height 256, so there they see the sky only at
				// Y of 256 or more.
				return 256;
			}

			var localPos = Chunk.ToLocalPosition(worldPos);
			var chunk = _map.GetChunk(chunkPosition);
			return chunk.HeightMap[localPos.X][localPos.Z];
		}

		/// <summary>
		/// Flags the chunklet holding the block so its lighting is picked up again later.
		/// </summary>
		private void SetLightDirty(int blockX, int blockY, int blockZ)
		{
			var chunklet = _map.GetChunkletData(Chunklet.ToChunkletPosition(blockX, blockY, blockZ));
			chunklet.SetLightDirty();
		}
	}
}
