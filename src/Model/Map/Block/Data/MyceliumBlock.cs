/*
 * Ground-material block with its own top texture; the sides and bottom share the side texture.
 * Both are loaded in RegisterTexture, which must run before GetFace can return them.
 */
using Planet.Enums;
using Planet.Model.Atlas;
using Planet.Model.Map.Block;
using Planet.Model.Map.Block.Material;
using UnityEngine;

namespace Planet.Model.Map.Block.Data
{
	public class MyceliumBlock : Block
	{
		private Rect _textureTop;
		private Rect _textureSide;

		public MyceliumBlock(byte id)
			: base(id, BlockMaterial.Ground)
		{

		}

		public override void RegisterTexture(IAtlasResources atlasResources)
		{
			_textureTop = atlasResources.GetTextureRect("mycelium_top");
			_textureSide = atlasResources.GetTextureRect("mycelium_side");
		}

		public override Rect GetFace(CubeFace face, CardinalDirections dir = CardinalDirections.North, byte metaData = 0)
		{
			return face == CubeFace.Top ? _textureTop : _textureSide;
		}
	}
}
