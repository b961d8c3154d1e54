/*
 * Rock block with six variants, each given a stone-like texture and a localized name picked by
 * metadata index. Metadata of 6 or more falls back to index 0 for both texture and name. Names are
 * kept in a static array that UpdateLocalization fills, so they are null before it runs.
 */
using Planet.Enums;
using Planet.Model.Atlas;
using Planet.Model.Map.Block;
using Planet.Model.Map.Block.Material;
using UnityEngine;

namespace Planet.Model.Map.Block.Data
{
	public class SilverFishBlock : Block
	{
		public SilverFishBlock(byte id)
			: base(id, BlockMaterial.Rock)
		{

		}

		private static readonly string[] BlockTypes = new[]
		{
			LangResources.Blocks.StoneMonsterEgg, LangResources.Blocks.CobblestoneMonsterEgg, LangResources.Blocks.StoneBrickMonsterEgg,
			LangResources.Blocks.MossyStoneBrickMonsterEgg, LangResources.Blocks.CrackedStoneBrickMonsterEgg, LangResources.Blocks.ChiseledStoneBrickMonsterEgg
		};

		private static readonly string[] BlockNames = new string[BlockTypes.Length];

		/// <summary>
		/// Order must line up with BlockTypes and RegisterTexture, index 0 to 5.
		/// </summary>
		private readonly Rect[] _textures = new Rect[6];

		public override int SubBlocksCount
		{
			get { return 6; }
		}

		public override Rect GetFace(CubeFace face, CardinalDirections dir = CardinalDirections.North, byte metaData = 0)
		{
			// For a given variant, every face uses the same texture.
			return _textures.Length > metaData ? _textures[metaData] : _textures[0];
		}

		public override string GetName(byte metaData = 0)
		{
			return BlockTypes.Length > metaData ? BlockNames[metaData] : BlockNames[0];
		}

		public override string GetDisplayName(byte metaData = 0)
		{
			return GetName(metaData);
		}

		public override void RegisterTexture(IAtlasResources atlasResources)
		{
			_textures[0] = atlasResources.GetTextureRect("stone");
			_textures[1] = atlasResources.GetTextureRect("cobble");
			_textures[2] = atlasResources.GetTextureRect("stone_brick");
			_textures[3] = atlasResources.GetTextureRect("mossystone_brick");
			_textures[4] = atlasResources.GetTextureRect("crackedstone_brick");
			_textures[5] = atlasResources.GetTextureRect("chiseledstone_brick");
		}

		public override void UpdateLocalization()
		{
			for (int i = 0; i < BlockTypes.Length; i++)
			{
				BlockNames[i] = LangResources.Get(BlockTypes[i], "Blocks");
			}
		}
	}
}
