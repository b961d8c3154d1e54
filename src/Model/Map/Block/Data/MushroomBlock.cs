/*
 * Plant block sized by id: id 40 gets the smaller size, any other id the larger one, and the
 * footprint is centred on x and z.
 */
using Planet.Model.Map.Block;
using Planet.Model.Map.Block.Material;
using UnityEngine;

namespace Planet.Model.Map.Block.Data
{
	public class MushroomBlock : PlantBlock
	{
		public MushroomBlock(byte id)
			: base(id, BlockMaterial.Plants)
		{

		}

		private static readonly Vector3 RedMushroomSize = new Vector3(0.4f, 0.45f, 0.4f);
		private static readonly Vector3 RedMushroomHalfSize = RedMushroomSize / 2;

		private static readonly Vector3 BrownMushroomSize = new Vector3(0.6f, 0.6f, 0.6f);
		private static readonly Vector3 BrownMushroomHalfSize = BrownMushroomSize / 2;

		public override Vector3 GetSize(byte metaData)
		{
			return Id == 40 ? RedMushroomSize : BrownMushroomSize;
		}

		public override Vector3 GetOffset(byte metaData)
		{
			// For example, the 0.4 wide size has a half of 0.2 and so sits 0.3 in from each edge;
			// the 0.6 size sits at 0.2.
			return Id == 40 ? 
				new Vector3(0.5f - RedMushroomHalfSize.x, 0, 0.5f - RedMushroomHalfSize.z) : 
				new Vector3(0.5f - BrownMushroomHalfSize.x, 0, 0.5f - BrownMushroomHalfSize.z);
		}
	}
}
