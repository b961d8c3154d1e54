/*
 * Two leaf classes: a base that marks its texture as transparent, and a leaf block whose four
 * kinds are picked by the low two bits of metadata. Names are kept in a static array that
 * UpdateLocalization fills.
 */
using Planet.Enums;
using Planet.Model.Atlas;
using Planet.Model.Map.Block;
using Planet.Model.Map.Block.Material;
using Planet.Tools;
using UnityEngine;

namespace Planet.Model.Map.Block.Data
{
	public class LeavesBaseBlock : Block
	{
		public LeavesBaseBlock(byte id, BlockMaterial material)
			: base(id, material)
		{
			IsTransparentTexture = true;
		}
	}

	public class LeavesBlock : LeavesBaseBlock
	{
		public LeavesBlock(byte id)
			: base(id, BlockMaterial.Leaves)
		{
			LightOpacity = 1;
			IsSolid = false;
		}

		private static readonly string[] LeavesTypes = new[]
		{
			LangResources.Blocks.OakLeaves, LangResources.Blocks.SpruceLeaves, LangResources.Blocks.BirchLeaves,
			LangResources.Blocks.JungleLeaves
		};

		private static readonly string[] LeavesNames = new string[LeavesTypes.Length];

		/// <summary>
		/// Index order must match LeavesTypes and RegisterTexture, 0 to 3.
		/// </summary>
		private readonly Rect[] _textures = new Rect[4];

		public override Rect GetFace(CubeFace face, CardinalDirections dir = CardinalDirections.North, byte metaData = 0)
		{
			// Only bits 0 and 1 select the kind, so metadata 5 and 1 pick the same texture.
			int meta = (metaData & 0x3);
			return _textures.Length > meta ? _textures[meta] : _textures[0];
		}

		public override int SubBlocksCount
		{
			get { return 4; }
		}

		public override string GetName(byte metaData = 0)
		{
			// Uses the same mask as GetFace, so the name always matches the texture.
			int meta = (metaData & 0x3);
			return LeavesTypes.Length > meta ? LeavesNames[meta] : LeavesNames[0];
		}

		public override string GetDisplayName(byte metaData = 0)
		{
			return GetName(metaData);
		}

		public override void RegisterTexture(IAtlasResources atlasResources)
		{
			_textures[0] = atlasResources.GetTextureRect("leaves");
			_textures[1] = atlasResources.GetTextureRect("leaves_spruce");
			_textures[2] = atlasResources.GetTextureRect("leaves_birch");
			_textures[3] = atlasResources.GetTextureRect("leaves_jungle");
		}

		public override void UpdateLocalization()
		{
			for (int i = 0; i < LeavesTypes.Length; i++)
			{
				LeavesNames[i] = LangResources.Get(LeavesTypes[i], "Blocks");
			}
		}
	}
}
