/*
 * Finds where a ray first hits a block within a reach distance and which face it hit. Intersection
 * scans every cell in the axis-aligned box between the ray's start and end points. Each
 * destroyable block there is tested as a box sized and offset by its metadata, and the nearest hit
 * distance is kept. Raycast turns the hit point into a block position by nudging 0.01 along the
 * ray. In outside mode it then steps across the face found by GetBlockSide to the neighbouring
 * cell. GetBlockSide compares the hit point, taken relative to the block's collision box, with
 * that box's faces.
 */
using System;
using Planet.Enums;
using Planet.Model.Map;
using Planet.Model.Map.Block;
using Planet.Model.Options;
using Planet.Service.Map;
using UnityEngine;
using Vector3i = Planet.Tools.Map.Vector3i;

namespace Planet.Tools
{
	public class RayBoxCollisionService : IRayBoxCollisionService
	{
		private readonly IBlockSet _blockSet;
		private readonly ISetupProtocolSettings _setupProtocolSettings;
		private readonly IMap _map;

		public RayBoxCollisionService(IMap map, IBlockSet blockSet, ISetupProtocolSettings setupProtocolSettings)
		{
			_map = map;
			_blockSet = blockSet;
			_setupProtocolSettings = setupProtocolSettings;
		}

		public Vector3? Intersection(Ray ray, float distance, bool lockY = false)
		{
			Vector3 _queryFrom = ray.origin;
			Vector3 _queryTo = ray.origin + ray.direction*distance;

			int fromX = MathU.FloorToInt(_queryFrom.x);
			int fromY = MathU.FloorToInt(_queryFrom.y);
			int fromZ = MathU.FloorToInt(_queryFrom.z);
			int toX = MathU.FloorToInt(_queryTo.x);
			int toY = MathU.FloorToInt(_queryTo.y);
			int toZ = MathU.FloorToInt(_queryTo.z);

			if (lockY)
			{
				// With lockY only the starting row of cells is scanned, whatever the ray's
				// vertical direction.
				toY = fromY;
			}

			// Swap values
			if (fromX > toX)
			{
				var temp = fromX;
				fromX = toX;
				toX = temp;
			}

			if (fromY > toY)
			{
				var temp = fromY;
				fromY = toY;
				toY = temp;
			}

			if (fromZ > toZ)
			{
				var temp = fromZ;
				fromZ = toZ;
				toZ = temp;
			}

			var finalDst = distance;
			// For a ray from (0.5, 1.5, 0.5) along +X with distance 3, cells x 0..3 at y 1 and z 0
			// are tested.
			for (var z = fromZ; z <= toZ; z++)
			{
				for (var y = fromY; y <= toY; y++)
				{
					for (var x = fromX; x <= toX; x++)
					{
						var blockType = _map.GetBlockData(x, y, z);

						if (!blockType.IsDestroyable)
						{
							continue;
						}

						// the size according to the block's metadata
						var blockSize = GetBlockSize(blockType, new Vector3i(x, y, z));
						// The box starts at the cell's corner and is moved by the block's
						// collision offset, so it spans corner+offset to corner+offset+size.
						var dst = RayBoxIntersection(ray, new Vector3(x, y, z) + blockSize/2
							+ GetBlockCollisionCenterOffset(blockType, new Vector3i(x, y, z)), blockSize);
						finalDst = MathU.Min(finalDst, dst);
					}
				}
			}

			// An unchanged distance means no hit, so a hit lying exactly at the reach limit is
			// also treated as a miss.
			if (!MathU.Approximately(finalDst, distance))
			{
				return ray.origin + ray.direction*finalDst;
			}

			return null;
		}

		private float RayBoxIntersection(Ray ray, Vector3 center, Vector3 size)
		{
			var aabb = new Bounds(center, size);
			// A zero direction yields distance 0, which Intersection treats as a hit at the ray
			// origin unless the reach is itself about 0.
			if (ray.direction == Vector3.zero)
				return 0;

			float distance;
			var hit = aabb.IntersectRay(ray, out distance);
			return hit
				? distance // There has been a hit
				: float.MaxValue; // There was no hit
		}

		public Vector3i? Raycast(bool inside, Ray worldRay)
		{
			return Raycast(inside, worldRay, _setupProtocolSettings.InteractionDistance);
		}

		public Vector3i? Raycast(bool inside, Ray worldRay, float interactionDistance)
		{
			var intersectionPos = Intersection(worldRay, interactionDistance);

			if (intersectionPos != null)
			{
				Vector3 pos = intersectionPos.Value;
				// The 0.01 nudge moves the point off the face and into the block that was hit.
				var blockPos = Vector3i.Unity2MapPosition(pos + worldRay.direction * 0.01f);
				if (!inside)
				{
					var blockSide = GetBlockSide(pos, blockPos);
					blockPos += (Vector3i) blockSide;
				}
				return blockPos;
			}
			return null;
		}

		public void Raycast(Ray worldRay, out Vector3i? blockPos, out Vector3i? outBlockPos, out Vector3? intersectionPos)
		{	
			// Both block outputs stay null when nothing is hit; intersectionPos is then null as
			// well.
			blockPos = null;
			outBlockPos = null;

			intersectionPos = Intersection(worldRay, _setupProtocolSettings.InteractionDistance);

			if (intersectionPos != null)
			{
				Vector3 pos = intersectionPos.Value;
                blockPos = Vector3i.Unity2MapPosition(pos + (worldRay.direction*0.01f));
				var blockSide = GetBlockSide(pos, blockPos.Value); 
				outBlockPos = blockPos.Value + (Vector3i) blockSide;
            }
		}

		public CardinalDirections GetBlockSide(Vector3 intersectionPos, Vector3i targetPos)
		{
            var blockData = _map.GetBlockData(targetPos);
		    Vector3 blockSize = GetBlockSize(blockData, targetPos);
		    Vector3 collisionOffset = GetBlockCollisionCenterOffset(blockData, targetPos);

            var blockPos = intersectionPos - targetPos - collisionOffset; // block that we hit
			// Rounding to 4 digits absorbs float error so a point on a face compares equal to 0 or
			// the size.
			blockPos = RoundVec(blockPos, 4);

            // Faces are checked in X, then Y, then Z order, so on an edge the first match wins.
            // For a unit block, local (1, 1, 0.5) gives East, and a point on no face gives None.
            if (MathU.Approximately(blockPos.x, blockSize.x)) return CardinalDirections.East;
			if (MathU.Approximately(blockPos.x, 0f)) return CardinalDirections.West;
            if (MathU.Approximately(blockPos.y, blockSize.y)) return CardinalDirections.Top;
			if (MathU.Approximately(blockPos.y, 0f)) return CardinalDirections.Bottom;
			if (MathU.Approximately(blockPos.z, blockSize.z)) return CardinalDirections.North;
			if (MathU.Approximately(blockPos.z, 0f)) return CardinalDirections.South;
			return CardinalDirections.None;
		}

		public CardinalDirections GetBlockSide(Ray worldRay)
		{
		    Vector3? intersectionPos = Intersection(worldRay, _setupProtocolSettings.InteractionDistance);
            Vector3i? pos = Raycast(true, worldRay);
			// Returns None when the ray hits nothing within the interaction distance.
			if (pos == null || intersectionPos == null)
			{
				return CardinalDirections.None;			
			}
			pos = Vector3i.Unity2MapPosition(pos.Value);
			return GetBlockSide(intersectionPos.Value, (Vector3i)pos);
		}

		private Vector3 GetBlockCollisionCenterOffset(BlockData blockData, Vector3i position)
		{
            Block block = _blockSet[(int)blockData.Id];
            // An id with no block entry gives a zero offset.
            return block != null ? block.GetCollisionOffset(blockData.Metadata, _map, position) : Vector3.zero;
        }

        private Vector3 GetBlockSize(BlockData blockData, Vector3i position)
        {
            Block block = _blockSet[(int) blockData.Id];
            // An id with no block entry gives a zero size.
            return block != null ? block.GetSize(blockData.Metadata, _map, position) : Vector3.zero;
        }

		private static Vector3 RoundVec(Vector3 vec, int digits)
		{
			vec.x = (float) Math.Round(vec.x, digits);
			vec.y = (float) Math.Round(vec.y, digits);
			vec.z = (float) Math.Round(vec.z, digits);
			return vec;
		}
	}
}
