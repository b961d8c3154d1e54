/*
 * Abstract base for transparent, non-cube blocks that show a single face rect set from outside
 * through SetFace; direction is always reported as North.
 */
using Planet.Enums;
using Planet.Model.Map.Block.Builder;
using Planet.Model.Map.Block.Material;
using UnityEngine;

namespace Planet.Model.Map.Block.Data
{
	public abstract class GridBlock: Block
	{
		private Rect _face;
		
		protected GridBlock(byte id, BlockMaterial material)
			: base(id, material)
		{
			IsCube = false;
			IsTransparent = true;
		}

		public override Rect GetPreviewFace(CubeFace face, byte metaData = 0)
		{
			// Goes through the int overload, so a subclass overriding it also changes the preview.
			return GetFace(0);
		}
		
		public override CardinalDirections GetDirection(int direction)
		{
			return CardinalDirections.North;
		}

		public void SetFace(Rect face)
		{
			_face = face;
		}		
		
		public virtual Rect GetFace(int metaData)
		{
			return _face;
		}

	}
}
