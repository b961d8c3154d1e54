/*
 * Wooden container block with one rect on top and another on every other face, both loaded by name
 * in RegisterTexture.
 */
using Planet.Enums;
using Planet.Model.Atlas;
using Planet.Model.Map.Block;
using Planet.Model.Map.Block.Material;
using UnityEngine;

namespace Planet.Model.Map.Block.Data
{
	public class JukeBoxBlock : ContainerBlock
	{
		private Rect _jukeboxSide;
		private Rect _jukeboxTop;

		public JukeBoxBlock(byte id)
			: base(id, BlockMaterial.Wood)
		{
		}

		public override Rect GetFace(CubeFace face, CardinalDirections dir = CardinalDirections.North, byte metaData = 0)
		{
			return face == CubeFace.Top ? _jukeboxTop : _jukeboxSide;
		}

		public override void RegisterTexture(IAtlasResources atlasResources)
		{
			// The side faces use the music block texture.
			_jukeboxSide = atlasResources.GetTextureRect("music_block");
			_jukeboxTop = atlasResources.GetTextureRect("jukebox_top");
		}
	}
}
