/*
 * Melon block with pumpkin material, one texture on top and a shared side texture on every other
 * face, bottom included.
 */
using Planet.Enums;
using Planet.Model.Atlas;
using Planet.Model.Map.Block;
using Planet.Model.Map.Block.Material;
using UnityEngine;

namespace Planet.Model.Map.Block.Data
{
	public class MelonBlock : Block
	{
		private Rect _melonSide;
		private Rect _melonTop;

		public MelonBlock(byte id)
			: base(id, BlockMaterial.Pumpkin)
		{
		}

		/// <summary>
		/// Must run before GetFace, or both rects keep their default value.
		/// </summary>
		public override void RegisterTexture(IAtlasResources atlasResources)
		{
			_melonSide = atlasResources.GetTextureRect("melon_side");
			_melonTop = atlasResources.GetTextureRect("melon_top");
		}

		public override Rect GetFace(CubeFace face, CardinalDirections dir = CardinalDirections.North, byte metaData = 0)
		{
			return face == CubeFace.Top ? _melonTop : _melonSide;
		}
	}
}
