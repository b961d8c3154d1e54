/*
 * Describes a directional rock furnace that acts as a container and comes in an active or an
 * inactive form, fixed at construction. That flag decides which front texture RegisterTexture
 * loads and whether GetParticleProperty emits anything at all. Faces are resolved by first turning
 * the requested face through TransformFace with the given direction, then choosing between the
 * front, top and side rects.
 */
using Planet.Enums;
using Planet.Model.Atlas;
using Planet.Model.Map.Block;
using Planet.Model.Map.Block.Data.Buildings;
using Planet.Model.Map.Block.Material;
using Planet.Model.Particles;
using Planet.Service.Map;
using Planet.Tools.Map;
using UnityEngine;

namespace Planet.Model.Map.Block.Data
{
	public class FurnaceBlock: DirectionalBlock, ITileEntityProvider
	{
		/// <summary>
		/// Fixed at construction; only the active form gets the lit front texture and emits
		/// particles.
		/// </summary>
		private readonly bool _isActive;
		private Rect _furnaceSide;
		private Rect _furnaceFront;
		private Rect _furnaceTop;

		public FurnaceBlock(byte id, bool isActive) 
			: base(id, BlockMaterial.Rock)
		{
			_isActive = isActive;
			BlockContainer = true;
		}

		public override bool CanBePlaced(IMap map, CardinalDirections side, Vector3i hitPosition)
		{
			// Rejects placement when the block that was hit is itself a furnace.
			bool canBePlaced = map.GetBlock(hitPosition.X, hitPosition.Y, hitPosition.Z) is FurnaceBlock == false;
			return base.CanBePlaced(map, side, hitPosition) && side != CardinalDirections.Bottom && canBePlaced;
		}

		public override bool OnBlockActivated(IMap map, IBlocksProcessService blocksProcessService, Vector3i position, BlockData blockData)
		{
			return false;
		}

		public override ParticleProperty GetParticleProperty(IMap map, Vector3i pos)
		{
			// Inactive furnaces emit nothing, so callers must handle a null result.
			if (!_isActive)
				return null;
			
			var position = new Vector3();

			int direction = 0;

			byte current = map.GetBlockData(pos.X, pos.Y, pos.Z).Metadata;
			var x = (float)pos.X;
			var y = pos.Y - 0.16f;
			var z = (float)pos.Z;

			// Metadata 4 and 5 place the emitter 0.55 along x and turn it 90; metadata 2 and 3
			// place it 0.55 along z with direction 0. Any other value leaves the position at the
			// origin and the direction at 0.
			switch (current)
			{
				case 4:
					position.Set(x - 0.55f, y, z);
					direction = 90;
					break;
				case 5:
					position.Set(x + 0.55f, y, z);
					direction = 90;
					break;
				case 2:
					position.Set(x, y, z + 0.55f);
					break;
				case 3:
					position.Set(x, y, z - 0.55f);
					break;
			}

			return new ParticleProperty(position, direction, ParticleType.Furnace);
		}

		public override Rect GetFace(CubeFace face, CardinalDirections dir = CardinalDirections.North, byte metaData = 0)
		{
			face = TransformFace(face, dir);

			return face == CubeFace.Front ? _furnaceFront : 
				face == CubeFace.Top ? _furnaceTop : _furnaceSide;
		}

		/// <summary>
		/// Must run before GetFace is used, or the three rects keep their default value.
		/// </summary>
		public override void RegisterTexture(IAtlasResources atlasResources)
		{
			_furnaceSide = atlasResources.GetTextureRect("furnace_side");
			_furnaceFront = atlasResources.GetTextureRect(_isActive ? "furnace_front_active" : "furnace_front");
			_furnaceTop = atlasResources.GetTextureRect("furnace_top");
		}
	}
}
