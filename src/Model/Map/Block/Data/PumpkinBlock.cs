/*
 * Directional pumpkin block whose faces are first turned by TransformFace with the given
 * direction. The constructor flag picks a carved front texture; without it, the front reuses the
 * side texture.
 */
using Planet.Enums;
using Planet.Model.Atlas;
using Planet.Model.Map.Block;
using Planet.Model.Map.Block.Material;
using UnityEngine;

namespace Planet.Model.Map.Block.Data
{
	public class PumpkinBlock : DirectionalBlock
	{
		private readonly bool _blockType;
		private Rect _pumpkinFace;
		private Rect _pumpkinTop;
		private Rect _pumpkinSide;

		public PumpkinBlock(byte id, bool blockType)
			: base(id, BlockMaterial.Pumpkin)
		{
			_blockType = blockType;
		}

		public override Rect GetFace(CubeFace face, CardinalDirections dir = CardinalDirections.North, byte metaData = 0)
		{
			face = TransformFace(face, dir);
			// After the turn, Front gets the face rect and Top gets the top rect; every other
			// face, bottom included, gets the side rect.
			return face == CubeFace.Front ? _pumpkinFace : face == CubeFace.Top ? _pumpkinTop : _pumpkinSide;
		}

		public override void RegisterTexture(IAtlasResources atlasResources)
		{
			_pumpkinFace = atlasResources.GetTextureRect(_blockType ? "pumpkin_jack" : "pumpkin_side");
			_pumpkinTop = atlasResources.GetTextureRect("pumpkin_top");
			_pumpkinSide = atlasResources.GetTextureRect("pumpkin_side");
		}
	}
}
