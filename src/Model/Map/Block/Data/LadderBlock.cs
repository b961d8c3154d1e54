/*
 * Describes a thin, wall-mounted ladder whose facing is stored as metadata 2 to 5. GetMetaData
 * writes that value and GetDirection reads it back; size, offsets and the support check all follow
 * from the resulting direction. Only the front and the two narrow sides are drawn, while top and
 * bottom are always hidden.
 */
using Planet.Enums;
using Planet.Model.Atlas;
using Planet.Model.Map.Block;
using Planet.Model.Map.Block.Material;
using Planet.Service.Map;
using Planet.Tools;
using Planet.Tools.Map;
using UnityEngine;

namespace Planet.Model.Map.Block.Data
{
	public class LadderBlock : AsymmetricBlock
	{
		private Rect _sideTexture;

		public LadderBlock(byte id)
			: base(id, BlockMaterial.Ladder)
		{
			IsCube = false;
		}

		protected override Vector3 DefaultSize
		{
			get { return new Vector3(1f, 1f, 0.125f); }
		}

		public override Vector3 BaseBuildToolOffset
		{
			get { return new Vector3(-0.2f, -0.5f); }
		}

		public override Rect GetPreviewFace(CubeFace face, byte metaData = 0)
		{
			return base.GetPreviewFace(CubeFace.Front, metaData);
		}

		public override Vector3 GetSize(byte metaData)
		{
			// East and West ladders are thin along x, all others along z; in both cases the slab
			// is 0.125 thick.
			var direction = GetDirection(metaData);
			// left or right
			if (direction == CardinalDirections.East || direction == CardinalDirections.West)
				return new Vector3(0.125f, 1f, 1);

			// back or front
			return new Vector3(1f, 1f, 0.125f);
		}

		public override bool CanBePlaced(IMap map, CardinalDirections side, Vector3i hitPosition)
		{
			// Only the side faces of a block can hold a ladder.
			bool canBePlaced = side != CardinalDirections.Bottom && side != CardinalDirections.Top;
			Block currentBlock = map.GetBlock(hitPosition.X, hitPosition.Y, hitPosition.Z);
			// Missing, transparent or leaf blocks cannot hold it, and neither can block ids 60 and
			// 44.
			bool blockIsSolid = !(currentBlock == null || currentBlock.IsTransparent || currentBlock.Material == BlockMaterial.Leaves || currentBlock.Id == 60 || currentBlock.Id == 44);

			return  canBePlaced && blockIsSolid && base.CanBePlaced(map, side, hitPosition);
		}

		public override CardinalDirections GetDirection(int direction)
		{
			// Unknown values, including 0, read as North.
			switch (direction)
			{
				case 2:
					return CardinalDirections.North;
				case 3:
					return CardinalDirections.South;
				case 4:
					return CardinalDirections.East;
				case 5:
					return CardinalDirections.West;
			}
			return CardinalDirections.North;
		}

		public override Vector3 GetCollisionOffset(byte metaData)
		{
			return GetCursorOffset(metaData);
		}

		public override Vector3 GetCursorOffset(byte metaData)
		{
			// Cursor and collision share these offsets. East shifts 0.875 on x and North 0.875 on
			// z, so the 0.125 slab ends at 1.
			CardinalDirections direction = GetDirection(metaData);

			switch (direction)
			{
				case CardinalDirections.East:
					return new Vector3(0.875f, 0f , 0f);
				case CardinalDirections.West:
					return new Vector3(0f, 0f , 0f);
				case CardinalDirections.South:
					return new Vector3(0f, 0f , 0f);
				case CardinalDirections.North:
					return new Vector3(0f, 0f, 0.875f);
			}
			return base.GetCursorOffset(metaData);
		}

		public override Vector3 GetOffset(byte metaData)
		{
			// The render offsets differ from the cursor ones; East and South also shift a full
			// unit on the other axis.
			CardinalDirections direction = GetDirection(metaData);

			switch (direction)
			{
				case CardinalDirections.East:
					return new Vector3(0.874f, 0f , 1f);
				case CardinalDirections.West:
					return new Vector3(0.126f, 0f , 0f);
				case CardinalDirections.South:
					return new Vector3(1f, 0f , 0.126f);
				case CardinalDirections.North:
					return new Vector3(0f, 0f, 0.874f);
			}
			return base.GetOffset(metaData);
		}

		public override bool IsPlacedRelativePlayer()
		{
			return false;
		}

		public override Rect GetFace(CubeFace face, CardinalDirections dir = CardinalDirections.North,
			byte metaData = 0)
		{
			if (face == CubeFace.Top || face == CubeFace.Bottom)
				return new Rect();

			if (face == CubeFace.Left || face == CubeFace.Right)
				return _sideTexture;

			return base.GetFace(CubeFace.Front, dir, metaData);
		}

		public override void RegisterTexture(IAtlasResources atlasResources)
		{
			base.RegisterTexture(atlasResources);
			// The side strip is the main texture scaled to 0.125 wide, which matches the slab
			// thickness.
			_sideTexture = atlasResources.GetTextureRect(TextureName).Scale(0.125f, 1f);
		}

		public override byte GetVisibleFaces(BlockData blockData, Vector3i worldPos, IMap map, CubeFace? onlyFace = null)
		{
			byte result = base.GetVisibleFaces(blockData, worldPos, map, onlyFace);
			// Whatever the base class found, the narrow sides are always drawn and top and bottom
			// never are.
			result |= (byte) (CubeFaces.Left | CubeFaces.Right);
			result &= (byte) ~CubeFaces.Bottom;
			result &= (byte) ~CubeFaces.Top;
			return result;
		}

		public override Vector3i GetAlphaCoords(CubeFace face)
		{
			return Vector3i.Zero;
		}

		public override BlockMetaData GetMetaData(CardinalDirections direction, IMap map, Vector3i cursorPos)
		{
			var result = new BlockMetaData();

			// The stored value faces the opposite way: placing toward West stores 4, which
			// GetDirection reads as East. Directions not listed leave 0, which reads as North.
			switch (direction)
			{
				case CardinalDirections.West:
					result.DataLo = 4;
					break;
				case CardinalDirections.East:
					result.DataLo = 5;
					break;
				case CardinalDirections.North:
					result.DataLo = 3;
					break;
				case CardinalDirections.South:					
					result.DataLo = 2;
					break;
			}

			return result;
		}

		public override void OnNeighborBlockChange(IBlocksProcessService blockProcessService, IMap map, Vector3i position, Vector3i direction)
		{
			// Changes above or below never detach the ladder.
			if (direction == Vector3i.Up || direction == Vector3i.Down)
				return;

			// Moves to the neighbouring cell before reading metadata; the support check and the
			// break both use this shifted position.
			position += direction;
			byte data = map.GetBlockData(position).Metadata;
			Vector3i nearPosition = position + GetDirection(data);
			// The ladder stays only while some block exists one step along its stored direction.
			bool canStay = map.GetBlock(nearPosition.X, nearPosition.Y, nearPosition.Z) != null;

			if (!canStay)
				BreakBlock(map, blockProcessService, position);
		}
	}	
}
