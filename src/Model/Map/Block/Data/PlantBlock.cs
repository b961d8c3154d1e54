/*
 * Cross-shaped block that must stand on ground material and breaks once the block under it is
 * gone.
 */
using Planet.Enums;
using Planet.Model.Atlas;
using Planet.Model.Map.Block;
using Planet.Model.Map.Block.Material;
using Planet.Service.Map;
using Planet.Tools.Map;
using UnityEngine;

namespace Planet.Model.Map.Block.Data
{
	public class PlantBlock : CrossBlock
	{
		public PlantBlock(byte id, BlockMaterial material)
			: base(id, material)
		{
			
		}

		public override bool CanBePlaced(IMap map, CardinalDirections side, Vector3i hitPosition)
		{
			// Checks the cell below the placement target, reached by moving from the hit block
			// along side and then one step down.
			Vector3i groundPos = hitPosition + side + Vector3i.Down;
			Block ground = map.GetBlock(groundPos.X, groundPos.Y, groundPos.Z);
			
			if (ground == null || ground.Material != BlockMaterial.Ground)
				return false;

			return base.CanBePlaced(map, side, hitPosition);
		}

		public override void OnNeighborBlockChange(IBlocksProcessService blockProcessService, IMap map, Vector3i position, Vector3i direction)
		{
			// Here position is the block under the plant, so only changes reported upward matter.
			if (direction != Vector3i.Up)
				return;

			var below = map.GetBlock(position.X, position.Y, position.Z);
			if (below == null)
				BreakBlock(map, blockProcessService, position + Vector3i.Up);
		}
	}
}
